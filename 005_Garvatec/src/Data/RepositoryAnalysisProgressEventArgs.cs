using System;

namespace Garvatec.Data
{
    /// <summary>
    /// An event arguments class for tracking status of the repository analysis engine
    /// </summary>
    public class RepositoryAnalysisProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs a new instance of this event arguments class
        /// </summary>
        /// <param name="state">The state of the analysis engine</param>
        /// <param name="sessionsRemaining">The number of sessions queued for analysis</param>
        public RepositoryAnalysisProgressEventArgs(RepositoryAnalysisEngineState state, int sessionsRemaining)
        {
            // Both values are fixed at construction, so each event carries a snapshot; a handler
            // that needs the latest count must wait for the next event rather than re-read this
            // one.
            State = state;
            SessionsRemaining = sessionsRemaining;
        }

        /// <summary>
        /// Accessor returns the current state of the analysis engine
        /// </summary>
        public RepositoryAnalysisEngineState State { get; private set; }

        /// <summary>
        /// Accessor returns the number of sessions queued for analysis remaining in the process.
        /// </summary>
        public int SessionsRemaining { get; private set; }
    }
}
