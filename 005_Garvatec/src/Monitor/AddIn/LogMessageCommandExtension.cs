using System;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Wraps a single logmessage command add in
    /// </summary>
    public class LogMessageCommandExtension : LoadedExtension<ILogMessageCommand>
    {
        /// <summary>
        /// Passed to each newly created extension instance during initialization.
        /// </summary>
        private readonly SessionAddIn m_SessionAddIn;

        /// <summary>
        /// Default constructor
        /// </summary>
        public LogMessageCommandExtension(RegisteredExtensionType<ILogMessageCommand> registeredType, SessionAddIn sessionAddIn)
            : base(registeredType)
        {
            m_SessionAddIn = sessionAddIn;
        }

        /// <summary>
        /// Notification that the passed controller wants the add in to register it's commands
        /// </summary>
        public void RegisterCommands(IUserInterfaceContext controller)
        {
            // Read once into a local so the null check and the call use the same instance.
            ILogMessageCommand extension = Extension;
            // When no extension instance is available the call is silently skipped rather than
            // failing.
            if (extension != null)
            {
                extension.RegisterCommands(controller);
            }
        }

        /// <summary>
        /// Notification that the passed controller is about to display commands, indicates commands should be updated based on the current state.
        /// </summary>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller, ILogMessage[] messages)
        {
            ILogMessageCommand extension = Extension;
            if (extension != null)
            {
                // The messages array is passed through unchanged, so the extension sees exactly
                // the selection the caller supplied.
                extension.BeforeCommandsDisplay(controller, messages);
            }
        }

        /// <summary>
        /// Notification that a command has been triggered
        /// </summary>
        public void Process(IUserInterfaceContext controller, string commandName, ILogMessage[] messages)
        {
            ILogMessageCommand extension = Extension;
            if (extension != null)
            {
                // Same null-skip as registration: a missing instance means the command simply does
                // nothing.
                extension.Process(controller, commandName, messages);
            }
        }

        /// <summary>
        /// Called to initialize a newly created extension instance
        /// </summary>
        protected override void OnInitialize(ILogMessageCommand newExtension)
        {
            // Every new instance receives the session add in before any command callback reaches
            // it.
            newExtension.Initialize(m_SessionAddIn);
        }

        /// <summary>
        /// Subscribes to the configuration changed notification.
        /// </summary>
        protected override void OnConfigurationChanged(object sender, System.EventArgs args)
        {
            try
            {
                // Extension is not checked for null here, so a missing instance surfaces as an
                // exception and lands in the catch below.
                Extension.ConfigurationChanged();
            }
            catch (Exception ex)
            {
                // Failures are logged as errors and not rethrown, so a configuration change still
                // reaches other listeners.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update",
                                                              "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}",
                                                              "Session Analyzer", this.Name, ex.Message);
            }
        }
    }

}
