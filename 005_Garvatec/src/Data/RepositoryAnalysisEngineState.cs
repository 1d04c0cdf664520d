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
        Sleeping,
        /// <summary>
        /// The engine is not running (the name the desktop uses for Stopped).
        /// </summary>
        Inactive = Stopped,
        /// <summary>
        /// The engine is analyzing sessions (the name the desktop uses for Processing).
        /// </summary>
        Active = Processing,
        /// <summary>
        /// The engine is waiting for its next check (the name the desktop uses for Sleeping).
        /// </summary>
        Idle = Sleeping
    }
}
