/*
 * Turns the commands of session command add-ins into one shared command set. Each extension comes
 * from the repository add-in manager and gets a SessionCommandState bound to it, and that state
 * sends the add-in's register and update calls back into the private methods here. Commands are
 * stored under a full name that joins the extension name and the command name, so two add-ins can
 * use the same short name. UpdateCommands calls EnsureInitialized before asking each extension to
 * set its command state for the selected sessions, and Process runs one command. Exceptions thrown
 * by add-ins are logged as warnings and never reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Garvatec.Analyst;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Manages commands for a set of session command extensions
    /// </summary>
    public class SessionCommandManager : ExtensionCommandManager<SessionCommand>
    {
        /// <summary>
        /// Create a command manager for the session commands of the provided repository add in manager
        /// </summary>
        /// <param name="repositoryAddInManager"></param>
        public SessionCommandManager(RepositoryAddInManager repositoryAddInManager)
            : base(repositoryAddInManager.AddInManager)
        {
             m_RepositoryAddInManager = repositoryAddInManager;
        }

        /// <summary>
        /// tell all the commands to update themselves.
        /// </summary>
        /// <param name="sessionSummaries"> </param>
        public void UpdateCommands(IList<ISessionSummary> sessionSummaries)
        {
            // A null list is rejected, but an empty list is passed through so add-ins can disable
            // commands when nothing is selected.
            if (sessionSummaries == null)
            {
                throw new ArgumentNullException("sessionSummaries");
            }

            EnsureInitialized();    //initialize only on demand.

            IList<SessionCommandExtension> extensions = m_RepositoryAddInManager.GetSessionCommands();

            SessionCommandState state;

            // The lock is held while every add-in runs BeforeCommandsDisplay. Add-ins call back
            // into UpdateCommand, which takes the same lock again on the same thread, and C# locks
            // allow that.
            lock (Lock)
            {
                foreach (SessionCommandExtension extension in extensions)
                {
                    // A fresh state for each extension binds that extension's identity, so its
                    // updates resolve only to keys under its own name.
                    state = new SessionCommandState(this, extension);

                    try
                    {
                        extension.BeforeCommandsDisplay(state, sessionSummaries);
                    }
                    catch (Exception ex)
                    {
                        // One failing add-in is logged and skipped so the others still get
                        // updated. Its commands keep whatever state they had before.
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to update commands for a session command add in", "While updating commands an exception was thrown.  Some or all commands may not be updated for this add in.\r\nAdd In: {0}\r\nException: {1}", extension.Name, ex.Message);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Run the command for the sessions.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="sessionSummaries"></param>
        public void Process(SessionCommand command, IList<ISessionSummary> sessionSummaries)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (sessionSummaries == null)
            {
                throw new ArgumentNullException("sessionSummaries");
            }

            // The state is bound to the command's owning extension, so the add-in can update its
            // own commands while the command runs.
            var state = new SessionCommandState(this, command.Extension);

            //the addin runs the command... we don't call rebuild.
            try
            {
                command.Extension.Process(state, command.Name, sessionSummaries);
            }
            catch (Exception ex)
            {
                // The failure is only logged, so the caller cannot tell that the command did not
                // complete.
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to update commands for a session command add in", "While updating commands an exception was thrown.  Some or all commands may not be updated for this add in.\r\nAdd In: {0}\r\nException: {1}", command.Name, ex.Message);
            }
        }

        /// <summary>
        /// The SessionCommand constructor builds the stored key with GetFullName. For example,
        /// extension "Export" and command "Zip" are stored as "Export~Zip".
        /// </summary>
        private void RegisterCommand(SessionCommandExtension addIn, string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }

            // An empty name also raises ArgumentNullException, so empty and null are treated as
            // the same error.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }


            var command = new SessionCommand(addIn, name, isUserInteractive, label, toolTip, group, icon);
            RegisterCommand(command); 
        }

        private void UpdateCommand(SessionCommandExtension addIn, string name, bool isEnabled)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            //we store commands with different keys than what they're registered as.
            string key = SessionCommand.GetFullName(addIn, name);

            SessionCommand command;

            lock (Lock)
            {
                // The lookup uses the full key. An unregistered name throws
                // InvalidOperationException, which travels back through the add-in to the catch in
                // UpdateCommands and is logged there.
                if (Commands.TryGetValue(key, out command) == false)
                {
                    //they haven't registered a command... that's an error.
                    throw new InvalidOperationException("There is no command registered with the name " + name);
                }

                command.Enabled = isEnabled;
            }
        }

        private void UpdateCommand(SessionCommandExtension addIn, string name, string label, string toolTip, bool isEnabled)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // Only the label is required here. The tool tip may be null or empty and is stored as
            // given.
            if (string.IsNullOrEmpty(label))
            {
                throw new ArgumentNullException("label");
            }

            //we store commands with different keys than what they're registered as.
            string key = SessionCommand.GetFullName(addIn, name);

            SessionCommand command;

            lock (Lock)
            {
                if (Commands.TryGetValue(key, out command) == false)
                {
                    //they haven't registered a command... that's an error.
                    throw new InvalidOperationException("There is no command registered with the name " + name);
                }

                command.Label = label;
                command.ToolTip = toolTip;
                command.Enabled = isEnabled;
            }
        }

        /// <inheritdoc />
        protected override void OnInitialize()
        {
            //for each of our command handlers, we need to get them to register any commands they have
            IList<SessionCommandExtension> extensions = m_RepositoryAddInManager.GetSessionCommands();

            SessionCommandState state;

            // Unlike UpdateCommands, this loop does not take Lock itself. Registration happens
            // through the base class's RegisterCommand.
            foreach (SessionCommandExtension extension in extensions)
            {
                //create a context for the add in to work with.
                state = new SessionCommandState(this, extension);

                try
                {
                    extension.RegisterCommands(state);
                }
                catch (Exception ex)
                {
                    // A failing add-in may have registered some of its commands before it threw,
                    // and those stay registered.
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to register commands for a session command add in", "While registering commands an exception was thrown.  Some or all commands may not be registered for this add in.\r\nAdd In: {0}\r\nException: {1}", extension.Name, ex.Message);
                    continue;
                }
            }
        }

        private readonly RepositoryAddInManager m_RepositoryAddInManager;

        #region Private Classes

        /// <summary>
        /// This is the IUserInterfaceContext handed to add-ins. Each instance is tied to one
        /// extension, so every call it makes is scoped to that extension's key prefix.
        /// </summary>
        private class SessionCommandState : IUserInterfaceContext
        {
            private readonly SessionCommandManager m_CommandManager;
            private readonly SessionCommandExtension m_Extension;

            internal SessionCommandState(SessionCommandManager commandManager, SessionCommandExtension extension)
            {
                m_CommandManager = commandManager;
                m_Extension = extension;
            }

            /// <inheritdoc />
            public void RegisterCommand(string name, bool isUserInteractive, string label, string toolTip)
            {
                // The short overload registers the command with no group and no icon.
                m_CommandManager.RegisterCommand(m_Extension, name, isUserInteractive, label, toolTip, null, null);
            }

            /// <inheritdoc />
            public void RegisterCommand(string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon)
            {
                m_CommandManager.RegisterCommand(m_Extension, name, isUserInteractive, label, toolTip, group, icon);
            }

            /// <inheritdoc />
            public void UpdateCommand(string name, bool isEnabled)
            {
                m_CommandManager.UpdateCommand(m_Extension, name, isEnabled);
            }

            /// <inheritdoc />
            public void UpdateCommand(string name, string label, string toolTip, bool isEnabled)
            {
                m_CommandManager.UpdateCommand(m_Extension, name, label, toolTip, isEnabled);
            }
        }

        #endregion Private Classes
    }
}
