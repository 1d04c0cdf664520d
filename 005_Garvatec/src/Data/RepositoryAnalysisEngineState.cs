namespace Garvatec.Data
{
    /// <summary>
    /// The state of a repository analysis engine.
    /// </summary>
    public enum RepositoryAnalysisEngineState
    {
        /// <summary>
        /// The engine is not running.
        /// </summary>
        Stopped,
        /// <summary>
        /// The engine is analyzing sessions.
        /// </summary>
        Processing,
        /// <summary>
        /// The engine is waiting for its next check.
        /// </summary>
        Sleeping
    }
}
