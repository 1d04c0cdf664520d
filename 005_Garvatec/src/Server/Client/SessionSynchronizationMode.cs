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
        Automatic,
        /// <summary>
        /// Sessions are synchronized on request (the name the desktop uses for Manual)
        /// </summary>
        None = Manual,
        /// <summary>
        /// Only session summaries are synchronized (the name the options use for SummaryOnly)
        /// </summary>
        Upload = SummaryOnly,
        /// <summary>
        /// Sessions are synchronized automatically (the name the desktop uses for Automatic)
        /// </summary>
        Full = Automatic
    }
}
