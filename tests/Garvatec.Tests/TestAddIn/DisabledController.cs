using System;

using Garvatec.Analyst.AddIn;

namespace Garvatec.Tests.TestAddIn
{
    /// <summary>
    /// An add-in the tests leave disabled; initializing it fails the test run.
    /// </summary>
    [GarvatecAddIn("Disabled")]
    public class DisabledController : IAddInController
    {
        /// <summary>
        /// Must never be called for a disabled add-in.
        /// </summary>
        public void Initialize(IAddInContext context, IAddInControllerContext controllerContext)
        {
            throw new InvalidOperationException("A disabled add-in was initialized.");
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
