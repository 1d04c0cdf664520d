using Garvatec.Analyst.AddIn;

namespace Garvatec.Tests.TestAddIn
{
    /// <summary>
    /// A global command.
    /// </summary>
    public class TestCommand : IAddInCommand
    {
        /// <summary>
        /// The name the command registers.
        /// </summary>
        public const string Name = "TestGlobal";

        /// <summary>
        /// Nothing to keep.
        /// </summary>
        public void Initialize(IAddInContext context)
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
            controller.RegisterCommand(Name, false, "Test", "A test command", null, null);
        }

        /// <summary>
        /// Always enabled.
        /// </summary>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller)
        {
            controller.UpdateCommand(Name, true);
        }

        /// <summary>
        /// Records the call.
        /// </summary>
        public void Process(IUserInterfaceContext controller, string commandName)
        {
            Calls.Record("global:" + commandName);
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
