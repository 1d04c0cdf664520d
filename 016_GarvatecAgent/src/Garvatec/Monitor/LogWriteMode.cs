namespace Garvatec.Monitor
{
    /// <summary>
    /// How long a call that logs a message waits for it to be written.
    /// </summary>
    public enum LogWriteMode
    {
        /// <summary>
        /// The message is handed to the background writer and the call returns at once.
        /// </summary>
        Queued = 0,

        /// <summary>
        /// The call returns only once the message is in the session file on disk.
        /// </summary>
        WaitForCommit = 1
    }
}
