/*
 * Connects log message command add ins to the command table of ExtensionCommandManager for the
 * currently selected log messages. The add ins come from a SessionAddInManager, not from the
 * global add in list. UpdateCommands gives each extension the message array so it can enable or
 * relabel its commands. Process gives the array to the one extension that owns the chosen command.
 * Each extension talks back through its own LogMessageCommandState, which routes to the private
 * register and update methods here. Commands are found by the full name
 * LogMessageCommand.GetFullName builds, such as "Export~Copy" for an extension named Export and
 * command Copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Manages user interface commands added by log message add ins via the new RTM add in services.
    /// </summary>
    public class LogMessageCommandManager : ExtensionCommandManager<LogMessageCommand>
    {
        /// <summary>
        /// Ties one LogMessageCommandExtension to this manager. An add in calling RegisterCommand
        /// or UpdateCommand on this context acts only on commands keyed under its own extension
        /// name.
        /// </summary>
        private class LogMessageCommandState : IUserInterfaceContext
        {
            private readonly LogMessageCommandManager m_CommandManager;
            private readonly LogMessageCommandExtension m_AddIn;

            internal LogMessageCommandState(LogMessageCommandManager commandManager, LogMessageCommandExtension addIn)
            {
                m_CommandManager = commandManager;
                m_AddIn = addIn;
            }

            /// <summary>
            /// Passes null group and icon, so such commands have neither.
            /// </summary>
            public void RegisterCommand(string name, bool isUserInteractive, string label, string toolTip)
            {
                m_CommandManager.RegisterCommand(m_AddIn, name, isUserInteractive, label, toolTip, null, null);
            }

            public void RegisterCommand(string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon)
            {
                m_CommandManager.RegisterCommand(m_AddIn, name, isUserInteractive, label, toolTip, group, icon);
            }

            public void UpdateCommand(string name, bool isEnabled)
            {
                m_CommandManager.UpdateCommand(m_AddIn, name, isEnabled);
            }

            public void UpdateCommand(string name, string label, string toolTip, bool isEnabled)
            {
                m_CommandManager.UpdateCommand(m_AddIn, name, label, toolTip, isEnabled);
            }
        }

        /// <summary>
        /// The source of the extension list read by UpdateCommands and OnInitialize. The base class
        /// gets only the AddInManager reached through it.
        /// </summary>
        private readonly SessionAddInManager m_SessionAddInManager;

        /// <summary>
        /// Creates a new instance of the command manager
        /// </summary>
        public LogMessageCommandManager(SessionAddInManager addInManager) : base(addInManager.RepositoryAddInManager.AddInManager)
        {
            // A null argument fails with NullReferenceException while building the base
            // constructor argument, before this line runs.
            m_SessionAddInManager = addInManager;
        }

        /// <summary>
        /// Triggers discovery of new commands and notification of the add ins to update commands before they are displayed to the user.
        /// </summary>
        public void UpdateCommands(ILogMessage[] messages)
        {
            EnsureInitialized();
            IList<LogMessageCommandExtension> sessionCommands = m_SessionAddInManager.GetLogMessageCommands();

            // Add ins called here often call UpdateCommand on the same thread, which takes Lock
            // again. Monitor locks are re-entrant, so this is allowed.
            lock (Lock)
            {
                //pass these extensions to all our extensibility points.
                foreach (LogMessageCommandExtension possibleCommand in sessionCommands)
                {
                    // A fresh state per extension, so each add in's updates go to its own
                    // commands.
                    LogMessageCommandState state = new LogMessageCommandState(this, possibleCommand);
                    
                    try
                    {
                        // The same message array is passed to every add in. An add in that changes
                        // its contents changes what later add ins see in this pass.
                        possibleCommand.BeforeCommandsDisplay(state, messages);

                    }
                    catch (Exception ex)
                    {
                        // Logging per add in keeps one failing extension from stopping updates for
                        // the rest.
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to update commands for a log message command add in",
                                           "While updating commands an exception was thrown.  Some or all commands may not be updated for this add in.\r\nAdd In: {0}\r\nException: {1}",
                                               possibleCommand.Name, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Triggers processing of the targeted command.
        /// </summary>
        public void Process(LogMessageCommand command, ILogMessage[] messages)
        {
            // Rejects null before command.Extension is dereferenced.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            LogMessageCommandState state = new LogMessageCommandState(this, command.Extension);

            try
            {
                // Only the owning extension is called, with the short name it registered and not
                // the "~" full name. The call is not under Lock.
                command.Extension.Process(state, command.Name, messages);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to update commands for a log message command add in",
                                                      "While updating commands an exception was thrown.  Some or all commands may not be updated for this add in.\r\nAdd In: {0}\r\nException: {1}",
                                                          command.Name, ex.Message);
            }
        }

        private void RegisterCommand(LogMessageCommandExtension addIn, string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }

            // Empty names are reported as ArgumentNullException, just like null.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // The constructor reads extension.Registration.GlobalAddIn and sets the command's full
            // name from GetFullName(addIn, name).
            LogMessageCommand newCommand = new LogMessageCommand(addIn, name, isUserInteractive, label, toolTip, group, icon);

            RegisterCommand(newCommand);
        }

        /// <summary>
        /// Changes only Enabled. Label and tooltip stay as registered.
        /// </summary>
        private void UpdateCommand(LogMessageCommandExtension addIn, string name, bool isEnabled)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            lock (Lock)
            {
                // Rebuilds the key the same way the constructor did. For example, extension Export
                // and name Copy give "Export~Copy". Two extensions may register the same short
                // name because their prefixes differ.
                string fullName = LogMessageCommand.GetFullName(addIn, name);

                LogMessageCommand targetCommand;
                // An unknown name throws. Inside UpdateCommands the catch logs it and ends that
                // add in's pass.
                if (!Commands.TryGetValue(fullName, out targetCommand))
                {
                    throw new InvalidOperationException("There is no command registered with the name " + name);
                }

                targetCommand.Enabled = isEnabled;
            }
        }

        private void UpdateCommand(LogMessageCommandExtension addIn, string name, string label, string toolTip, bool isEnabled)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // Label must be non-empty. toolTip has no check and may clear the tooltip.
            if (string.IsNullOrEmpty(label))
            {
                throw new ArgumentNullException("label");
            }

            lock (Lock)
            {
                string fullName = LogMessageCommand.GetFullName(addIn, name);

                LogMessageCommand targetCommand;
                if (!Commands.TryGetValue(fullName, out targetCommand))
                {
                    throw new InvalidOperationException("There is no command registered with the name " + name);
                }

                // All three fields change under one lock, so other locked readers never see them
                // half applied.
                targetCommand.Label = label;
                targetCommand.ToolTip = toolTip;
                targetCommand.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// Indicates that this manager should perform any initialization work before registering all commands and triggering discovery.
        /// </summary>
        protected override void OnInitialize()
        {
            //passes all extensions to all our extensibility points, for registering --
            IList<LogMessageCommandExtension> sessionCommands = m_SessionAddInManager.GetLogMessageCommands();

            // Unlike UpdateCommands, this walk takes no lock of its own. Each RegisterCommand call
            // goes to the inherited registration method.
            foreach (LogMessageCommandExtension possibleCommand in sessionCommands)
            {
                LogMessageCommandState state = new LogMessageCommandState(this, possibleCommand);

                try
                {
                    // An exception stops the rest of this add in's registrations. It is logged,
                    // and the next extension is still asked.
                    possibleCommand.RegisterCommands(state);

                }
                catch (Exception ex)
                {
                    //don't let an exception here terminate our run
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to register commands for a log message command add in",
                                                           "While registering commands an exception was thrown.  Some or all commands may not be registered for this add in.\r\nAdd In: {0}\r\nException: {1}",
                                                           possibleCommand.Name, ex.Message);
                }
            }
        }
    }
}
