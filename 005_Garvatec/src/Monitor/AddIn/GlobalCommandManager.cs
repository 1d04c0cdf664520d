/*
 * Connects global command add ins to the shared command table kept by ExtensionCommandManager.
 * UpdateCommands and OnInitialize walk every GlobalCommandExtension the AddInManager reports. Each
 * extension gets its own CommandState, and its calls back through that state become
 * RegisterCommand and UpdateCommand calls on this manager for that extension. Process sends one
 * chosen command back to the extension that owns it. Lookups and edits of Commands happen under
 * the inherited Lock, and a failure in one add in is logged so the loop goes on to the next.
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
    /// Manages user interface commands added by add ins
    /// </summary>
    public class GlobalCommandManager : ExtensionCommandManager<GlobalCommand>
    {
        /// <summary>
        /// Binds one extension to this manager so the add in only sees IUserInterfaceContext and
        /// never names itself. Every register or update call it makes is charged to m_Extension.
        /// Being nested, it can reach this manager's private RegisterCommand and UpdateCommand
        /// overloads.
        /// </summary>
        private class CommandState : IUserInterfaceContext
        {
            private readonly GlobalCommandManager m_CommandManager;
            private readonly GlobalCommandExtension m_Extension;

            internal CommandState(GlobalCommandManager commandManager, GlobalCommandExtension extension)
            {
                m_CommandManager = commandManager;
                m_Extension = extension;
            }

            /// <summary>
            /// The short overload passes null for group and icon, so commands registered this way
            /// have neither.
            /// </summary>
            public void RegisterCommand(string name, bool isUserInteractive, string label, string toolTip)
            {
                m_CommandManager.RegisterCommand(m_Extension, name, isUserInteractive, label, toolTip, null, null);
            }

            public void RegisterCommand(string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon)
            {
                m_CommandManager.RegisterCommand(m_Extension, name, isUserInteractive, label, toolTip, group, icon);
            }

            /// <summary>
            /// Only changes the enabled flag. The label and tooltip set at registration stay as
            /// they are.
            /// </summary>
            public void UpdateCommand(string name, bool isEnabled)
            {
                m_CommandManager.UpdateCommand(m_Extension, name, isEnabled);
            }

            public void UpdateCommand(string name, string label, string toolTip, bool isEnabled)
            {
                m_CommandManager.UpdateCommand(m_Extension, name, label, toolTip, isEnabled);
            }
        }

        /// <summary>
        /// Creates a new instance of the command manager
        /// </summary>
        public GlobalCommandManager(AddInManager addInManager) : base(addInManager)
        {
            //nothing extra to do here.
        }

        /// <summary>
        /// Triggers discovery of new commands and notification of the add ins to update commands before they are displayed to the user.
        /// </summary>
        public void UpdateCommands()
        {
            EnsureInitialized();
            IList<GlobalCommandExtension> globalCommands = AddInManager.GetGlobalCommands();

            // Add ins called inside this lock often call back into UpdateCommand on the same
            // thread, which takes Lock again. C# Monitor locks are re-entrant, so this does not
            // deadlock.
            lock (Lock)
            {
                //pass these extensions to all our extensibility points.
                foreach (GlobalCommandExtension possibleCommand in globalCommands)
                {
                    // A new state per extension per pass, so calls made during this extension's
                    // callback are charged to it and not to the one before.
                    CommandState state = new CommandState(this, possibleCommand);

                    // Each add in has its own try block. If an add in asks UpdateCommand for a
                    // name it never registered, the InvalidOperationException ends that add in's
                    // updates here. The remaining add ins still run.
                    try
                    {
                        possibleCommand.BeforeCommandsDisplay(state);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to update commands for a session command add in",
                                           "While updating commands an exception was thrown.  Some or all commands may not be updated for this add in.\r\nAdd In: {0}\r\nException: {1}",
                                               possibleCommand.Name, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Triggers processing of the targeted command.
        /// </summary>
        public void Process(GlobalCommand command)
        {
            // A null command is rejected before command.Extension is read, which would otherwise
            // fail with a less clear NullReferenceException.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Process does not take Lock. Any UpdateCommand the add in makes while processing
            // takes Lock on its own.
            CommandState state = new CommandState(this, command.Extension);

            try
            {
                command.Extension.Process(state, command.Name);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to update commands for a session command add in",
                                                      "While updating commands an exception was thrown.  Some or all commands may not be updated for this add in.\r\nAdd In: {0}\r\nException: {1}",
                                                          command.Name, ex.Message);
            }
        }

        /// <summary>
        /// The empty-name check also throws ArgumentNullException, not ArgumentException. So an
        /// empty string and null report the same way.
        /// </summary>
        private void RegisterCommand(GlobalCommandExtension addIn, string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            GlobalCommand newCommand = new GlobalCommand(addIn, name, isUserInteractive, label, toolTip, group, icon);

            // The inherited RegisterCommand adds the built command. Whatever it does with a
            // duplicate name is what the add in sees.
            RegisterCommand(newCommand);
        }

        /// <summary>
        /// The command is found by name for this extension only. No label or tooltip checks apply
        /// because neither is changed.
        /// </summary>
        private void UpdateCommand(GlobalCommandExtension addIn, string name, bool isEnabled)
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
                string fullName = GlobalCommand.GetFullName(addIn, name);

                GlobalCommand targetCommand;
                // A name never registered by this extension is an error and not a silent no-op.
                // Add ins must register in RegisterCommands before updating.
                if (!Commands.TryGetValue(fullName, out targetCommand))
                {
                    throw new InvalidOperationException("There is no command registered with the name " + name);
                }

                targetCommand.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// The label must be non-empty, but toolTip is not checked, so null or empty clears the
        /// tooltip.
        /// </summary>
        private void UpdateCommand(GlobalCommandExtension addIn, string name, string label, string toolTip, bool isEnabled)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(label))
            {
                throw new ArgumentNullException("label");
            }

            lock (Lock)
            {
                string fullName = GlobalCommand.GetFullName(addIn, name);

                GlobalCommand targetCommand;
                if (!Commands.TryGetValue(fullName, out targetCommand))
                {
                    throw new InvalidOperationException("There is no command registered with the name " + name);
                }

                // All three fields are set inside the same lock, so no other locked reader sees a
                // half-updated command.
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
            lock (Lock)
            {
                //pass these extensions to all our extensibility points.
                IList<GlobalCommandExtension> globalCommands = AddInManager.GetGlobalCommands();

                // Registration follows the same pattern as UpdateCommands, but here the whole
                // walk, including reading the extension list, runs under Lock.
                foreach (GlobalCommandExtension possibleCommand in globalCommands)
                {
                    CommandState state = new CommandState(this, possibleCommand);

                    try
                    {
                        // Calls through the state from here end in RegisterCommand for this
                        // extension. An exception skips the rest of this add in's registrations,
                        // and the loop goes on.
                        possibleCommand.RegisterCommands(state);
                    }
                    catch (Exception ex)
                    {
                        //don't let an exception here terminate our run
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to register commands for a global command add in",
                                                               "While registering commands an exception was thrown.  Some or all commands may not be registered for this add in.\r\nAdd In: {0}\r\nException: {1}",
                                                               possibleCommand.Name, ex.Message);
                    }
                }
            }
        }
    }
}
