using Garvatec.Analyst.AddIn;
using Garvatec.AddIn.SolvaLix.Properties;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// AddIn command to open the Gemini site and to edit the integration configuration.
    /// </summary>
    public class AddInCommand : IAddInCommand
    {
        /// <summary>Configure command name/</summary>
        private const string ConfigureCommand = "Configure";
        /// <summary>Open site command name/</summary>
        private const string OpenSiteCommand = "GoToWeb";

        /// <summary>
        /// Both fields are set only by Initialize, so Process and BeforeCommandsDisplay must not
        /// run before it.
        /// </summary>
        private IAddInContext m_Context;
        private AddInController m_Controller;

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>Initializes the command.</summary>
        /// <param name="context">Instance of the AddIn attribute.</param>
        public void Initialize(IAddInContext context)
        {
            this.m_Context = context;
            // The cast assumes the context's controller is an AddInController;
            // BeforeCommandsDisplay and Process rely on it.
            this.m_Controller = (AddInController)m_Context.Controller;
        }

        /// <summary>Nothing to do because we require no reset when our configuration is changed.</summary>
        public void ConfigurationChanged()
        {
        }

        /// <summary>Register our commands.</summary>
        /// <param name="controller">Command handler to register against.</param>
        public void RegisterCommands(IUserInterfaceContext controller)
        {
            controller.RegisterCommand(OpenSiteCommand, true, "Open Gemini", "Display your Gemini site in a new web browser", "view", Resources.favicon);
            controller.RegisterCommand(ConfigureCommand, true, "Configure Integration...", "View and edit the Gemini integration configuration", "config", null);
        }

        /// <summary>Enable the open site command only when a site url is configured.</summary>
        /// <param name="controller">Command handler to register against.</param>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller)
        {
            // WebSiteOpen builds its address from CommonConfiguration.Url without checking it, so
            // the open-site command is disabled whenever there is no configuration or no url.
            if ((m_Controller.CommonConfiguration == null) || string.IsNullOrEmpty(m_Controller.CommonConfiguration.Url))
            {
                controller.UpdateCommand(OpenSiteCommand, false);
            }
            else
            {
                controller.UpdateCommand(OpenSiteCommand, true);
            }
        }

        /// <summary>
        /// Handle our registered commands.
        /// </summary>
        /// <param name="controller">Command handler instance.</param>
        /// <param name="commandName">The name of the command to be processed.</param>
        public void Process(IUserInterfaceContext controller, string commandName)
        {
            switch (commandName)
            {
                case ConfigureCommand:
                    m_Context.EditConfiguration();
                    break;
                case OpenSiteCommand:
                    // Passing null formats as an empty path, so the browser opens "<Url>/", the
                    // site root.
                    m_Controller.WebSiteOpen(null);
                    break;
            }
        }
    }
}
