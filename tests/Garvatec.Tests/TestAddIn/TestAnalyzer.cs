using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Tests.TestAddIn
{
    /// <summary>
    /// A session analyzer that records the sessions it was given.
    /// </summary>
    public class TestAnalyzer : ISessionAnalyzer
    {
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
        /// Records the session.
        /// </summary>
        public void Process(ISession session)
        {
            Calls.Record("analyzed:" + session.Id);
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
