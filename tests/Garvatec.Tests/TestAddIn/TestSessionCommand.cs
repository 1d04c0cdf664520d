using System.Collections.Generic;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Tests.TestAddIn
{
    /// <summary>
    /// A command over selected sessions.
    /// </summary>
    public class TestSessionCommand : ISessionCommand
    {
        /// <summary>
        /// The name the command registers.
        /// </summary>
        public const string Name = "TestSession";

        /// <summary>
        /// Nothing to keep.
        /// </summary>
        public void Initialize(IRepositoryAddInContext context)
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
            controller.RegisterCommand(Name, false, "Test sessions", "A test session command", null, null);
        }

        /// <summary>
        /// Enabled when sessions are selected.
        /// </summary>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller, IList<ISessionSummary> sessionSummaries)
        {
            controller.UpdateCommand(Name, sessionSummaries.Count > 0);
        }

        /// <summary>
        /// Records the call.
        /// </summary>
        public void Process(IUserInterfaceContext controller, string commandName, IList<ISessionSummary> sessionSummaries)
        {
            Calls.Record("session:" + commandName + ":" + sessionSummaries.Count);
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
