namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The severity of a log message; a more severe message has a smaller value, so callers
    /// compare with &lt;= to mean "at least this severe".
    /// </summary>
    public enum LogMessageSeverity
    {
        /// <summary>
        /// No severity; as a filter it lets nothing through.
        /// </summary>
        None = 0,

        /// <summary>
        /// A failure the program cannot continue after.
        /// </summary>
        Critical = 1,

        /// <summary>
        /// A failure of an operation.
        /// </summary>
        Error = 2,

        /// <summary>
        /// Something unexpected that the program recovered from.
        /// </summary>
        Warning = 4,

        /// <summary>
        /// A notable step of normal operation.
        /// </summary>
        Information = 8,

        /// <summary>
        /// Detail for diagnosis.
        /// </summary>
        Verbose = 16,

        /// <summary>
        /// As a filter, every severity; larger than all others so that every message passes a &lt;= test.
        /// </summary>
        Any = Critical | Error | Warning | Information | Verbose
    }
}
