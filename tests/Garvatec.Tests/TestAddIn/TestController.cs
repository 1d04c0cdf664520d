using Garvatec.Analyst.AddIn;

namespace Garvatec.Tests.TestAddIn
{
    /// <summary>
    /// The add-in's controller: registers one extension of each kind the tests look for.
    /// </summary>
    [GarvatecAddIn("Test", Description = "Registers a global, a session and a log-message command and a session analyzer.",
        UserConfiguration = typeof(TestUserConfig))]
    public class TestController : IAddInController
    {
        /// <summary>
        /// Registers the extensions.
        /// </summary>
        public void Initialize(IAddInContext context, IAddInControllerContext controllerContext)
        {
            controllerContext.RegisterCommand(typeof(TestCommand));
            controllerContext.RegisterSessionCommand(typeof(TestSessionCommand));
            controllerContext.RegisterLogMessageCommand(typeof(TestLogMessageCommand));
            controllerContext.RegisterSessionAnalyzer(typeof(TestAnalyzer));
        }

        /// <summary>
        /// Nothing is cached.
        /// </summary>
        public void ConfigurationChanged()
        {
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
