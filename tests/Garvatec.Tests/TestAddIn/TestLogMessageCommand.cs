using System.Collections.Generic;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Tests.TestAddIn
{
    /// <summary>
    /// A command over selected log messages.
    /// </summary>
    public class TestLogMessageCommand : ILogMessageCommand
    {
        /// <summary>
        /// The name the command registers.
        /// </summary>
        public const string Name = "TestMessages";

        /// <summary>
        /// Nothing to keep.
        /// </summary>
        public void Initialize(ISessionAddInContext context)
        {
        }

        /// <summary>
        /// Nothing is cached.
        /// </summary>
        public void ConfigurationChanged()
        {
        }

        /// <summary>
        /// Registers the command.
        /// </summary>
        public void RegisterCommands(IUserInterfaceContext controller)
        {
            controller.RegisterCommand(Name, false, "Test messages", "A test log message command", null, null);
        }

        /// <summary>
        /// Enabled when messages are selected.
        /// </summary>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller, IList<ILogMessage> messages)
        {
            controller.UpdateCommand(Name, messages.Count > 0);
        }

        /// <summary>
        /// Records the call.
        /// </summary>
        public void Process(IUserInterfaceContext controller, string commandName, IList<ILogMessage> messages)
        {
            Calls.Record("messages:" + commandName + ":" + messages.Count);
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
