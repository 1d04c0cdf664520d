namespace Garvatec.Server.Client
{
    /// <summary>
    /// How sessions are synchronized
    /// </summary>
    public enum SessionSynchronizationMode
    {
        /// <summary>
        /// Sessions are synchronized on request
        /// </summary>
        Manual,
        /// <summary>
        /// Only session summaries are synchronized
        /// </summary>
        SummaryOnly,
        /// <summary>
        /// Sessions are synchronized automatically
        /// </summary>
        Automatic
    }
}
