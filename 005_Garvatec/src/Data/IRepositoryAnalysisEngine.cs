using System;

namespace Garvatec.Data
{
    /// <summary>
    /// Implemented by engines that analyze the sessions of a repository.
    /// </summary>
    public interface IRepositoryAnalysisEngine
    {
        /// <summary>
        /// Raised as analysis progresses.
        /// </summary>
        event RepositoryAnalysisProgressEventHandler AnalysisProgress;

        /// <summary>
        /// The interval between background checks for sessions to analyze.
        /// </summary>
        TimeSpan BackgroundCheckInterval { get; set; }

        /// <summary>
        /// Starts the engine.
        /// </summary>
        void Start();

        /// <summary>
        /// Checks for sessions waiting for analysis.
        /// </summary>
        void CheckForSessions();

        /// <summary>
        /// The current state of the engine.
        /// </summary>
        RepositoryAnalysisEngineState State { get; }
    }
}
