using System;
using System.Collections.Generic;
using Garvatec.Analyst;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A session command extension, used in Loupe UI projects to provide non-UI code that interacts with the UI to provide
    /// operations that can be performed on sessions from the Session navigator panel.
    /// </summary>
    public class SessionCommandExtension : LoadedExtension<ISessionCommand>
    {
        private readonly RepositoryAddIn m_RepositoryAddIn; //the addin this is part of.

        /// <summary>
        /// Create a new object to represent a session command extension
        /// </summary>
        /// <param name="registeredType"> </param>
        /// <param name="repositoryAddIn"></param>
        public SessionCommandExtension(RegisteredExtensionType<ISessionCommand> registeredType, RepositoryAddIn repositoryAddIn)
            : base(registeredType)
        {
            m_RepositoryAddIn = repositoryAddIn;
        }

        /// <summary>
        /// Tell the session command extension to register any commands it needs to have displayed in the UI.  Invokes the extension.
        /// </summary>
        /// <param name="controller"></param>
        public void RegisterCommands(IUserInterfaceContext controller)
        {
            // Each call reads Extension once and does nothing when it is null.
            ISessionCommand extension = Extension;
            if (extension != null)
            {
                extension.RegisterCommands(controller);
            }
        }

        /// <summary>
        /// Tell the session command extension to set the enabled state of its commands.  Invokes the extension.  Does not fire any events that would enable UI refresh.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="sessionSummaries"></param>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller, IList<ISessionSummary> sessionSummaries)
        {
            // Only lets the add-in set its commands' enabled state; no UI refresh event is raised
            // from here.
            ISessionCommand extension = Extension;
            if (extension != null)
            {
                extension.BeforeCommandsDisplay(controller, sessionSummaries);
            }
        }

        /// <summary>
        /// Process a command for one or more sessions.  Invokes the extension.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="commandName"></param>
        /// <param name="sessionSummaries"></param>
        public void Process(IUserInterfaceContext controller, string commandName, IList<ISessionSummary> sessionSummaries)
        {
            // Exceptions from the add-in propagate to the caller; SessionCommandManager catches
            // and logs them.
            ISessionCommand extension = Extension;
            if (extension != null)
            {
                extension.Process(controller, commandName, sessionSummaries);
            }

        }

        /// <inheritdoc />
        protected override void OnInitialize(ISessionCommand newExtension)
        {
            // Gives the command extension its owning add-in before any RegisterCommands or Process
            // call.
            newExtension.Initialize(m_RepositoryAddIn);
        }

        /// <inheritdoc />
        protected override void OnConfigurationChanged(object sender, EventArgs args)
        {
            // Logging instead of rethrowing keeps a faulty add-in from breaking the notification
            // sent to the host.
            try
            {
                Extension.ConfigurationChanged();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update", "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Session Command", Name, ex.Message);
            }
        }
    }
}
