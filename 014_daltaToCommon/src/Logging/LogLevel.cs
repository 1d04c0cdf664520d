namespace daltaTo.Common.Logging
{
    /// <summary>
    /// The levels a log writes at, lowest first: a log writes the levels at or above the one it
    /// is set to, so All writes everything.
    /// </summary>
    public enum LogLevel
    {
        All,
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
