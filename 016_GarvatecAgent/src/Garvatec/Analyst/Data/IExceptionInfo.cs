namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// An exception as a session file keeps it, with the chain of its inner exceptions.
    /// </summary>
    public interface IExceptionInfo
    {
        /// <summary>The full name of the exception's type.</summary>
        string TypeName { get; }

        /// <summary>The exception's message.</summary>
        string Message { get; }

        /// <summary>The exception's source.</summary>
        string Source { get; }

        /// <summary>The exception's stack trace.</summary>
        string StackTrace { get; }

        /// <summary>The exception that caused this one, or null.</summary>
        IExceptionInfo InnerException { get; }
    }
}
