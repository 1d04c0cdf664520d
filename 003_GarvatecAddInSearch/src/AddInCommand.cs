using System;

using Garvatec.Analyst.AddIn;
using Garvatec.AddIn.Search.Properties;

namespace Garvatec.AddIn.Search
{
  /// <summary>
  /// Analyst AddIn implementation for integrated log message searching
  /// </summary>
  public class AddInCommand : IAddInCommand
  {
    private IAddInContext m_Context;
    private LogMessageSearchController m_Controller;
    private LogMessageSearchDialog m_SearchDialog;

    /// <summary>
    /// Called when the extension is being unloaded, can perform some cleanup.  Classes implementing this interface must derive from Object.
    /// </summary>
    public void Dispose()
    {
      // The reused dialog is only disposed here, on unload; the field is cleared so a later Search
      // would build a fresh one.
      if (m_SearchDialog != null)
      {
        m_SearchDialog.Dispose();
        m_SearchDialog = null;
      }
    }

    /// <summary>
    /// Called by the parent application directly after the extension assembly is loaded, provides a link back to the call environment.
    /// </summary>
    /// <param name="context">The configuration context for the extension being configured right now</param>
    public void Initialize(IAddInContext context)
    {
      m_Context = context;
      // The cast assumes the host hands back this add-in's own controller type; any other type
      // throws InvalidCastException here during load.
      m_Controller = (LogMessageSearchController)m_Context.Controller;
    }

    /// <summary>
    /// Called by the parent application whenever configuration changes, allows the configuration to be reloaded without reloading the entire extension assembly.
    /// </summary>
    public void ConfigurationChanged()
    {
    }  
    
    /// <summary>
    /// Called by the hosting environment to instruct the assembly to register any commands it wants to.
    /// </summary>
    /// <param name="controller">The UI context for registration</param>
    public void RegisterCommands(IUserInterfaceContext controller)
    {
      //register the main search command
      controller.RegisterCommand("Search", true, "Find Log Messages...", "Search the entire contents of log messages", null, Resources.search);

      //register a configuration dialog
      controller.RegisterCommand("Configure", true, "Configure Integration...", "View and edit the Log Search configuration", "config", null);
    }  
    
    /// <summary>
    /// Called by the hosting assembly to inform this assembly that commands are about to be processed.
    /// </summary>
    /// <param name="controller">The UI context for registration</param>
    public void BeforeCommandsDisplay(IUserInterfaceContext controller)
    {
      //don't need to do anything.
    }
    
    /// <summary>
    /// Called by the hosting assembly to request that this assembly process the specified command in whatever way it sees appropriate.
    /// </summary>
    /// <param name="controller">The UI context for command processing - useful for displaying to the user.</param>
    /// <param name="commandName">The name of the command to be processed.  This is the case-insensitive CommandID that was passed when registering.</param>
    public void Process(IUserInterfaceContext controller, string commandName)
    {
      // The match is case-sensitive, so only the exact IDs registered in RegisterCommands reach an
      // action; any other name is silently ignored.
      switch (commandName)
      {
        case "Configure":
          // Configuration editing is delegated to the host context rather than handled by a dialog
          // of this add-in.
          m_Context.EditConfiguration();
          break;
        case "Search":
          ActionSearchMessages();
          break;
      }
    }

    /// <summary>
    /// Handle the command to search log messages
    /// </summary>
    private void ActionSearchMessages()
    {
      // The dialog is created and initialized once, on first use, then reused for every later
      // search, so state entered by the user carries over between searches.
      if (m_SearchDialog == null)
      {
        m_SearchDialog = new LogMessageSearchDialog();
        m_SearchDialog.Initialize(m_Context);
      }

      // Shown modally, so Process does not return until the user closes the dialog.
      m_SearchDialog.ShowDialog();
    }

  }
}
