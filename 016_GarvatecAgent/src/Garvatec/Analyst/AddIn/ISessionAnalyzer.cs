using System;

using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// An add-in's analysis, run over each session the host analyses.
    /// </summary>
    public interface ISessionAnalyzer : IDisposable
    {
        /// <summary>
        /// Called once after the analyzer is created.
        /// </summary>
        void Initialize(IRepositoryAddInContext context);

        /// <summary>
        /// Called after the add-in's configuration changed.
        /// </summary>
        void ConfigurationChanged();

        /// <summary>
        /// Analyses one session.
        /// </summary>
        void Process(ISession session);
    }
}
