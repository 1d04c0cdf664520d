namespace Garvatec
{
    /// <summary>
    /// The outcome of an asynchronous task. Callers name the same outcome in several ways, so the synonyms share
    /// one value: Success, Successful, Succeeded and Completed; Failure and Failed.
    /// </summary>
    public enum AsyncTaskResult
    {
        /// <summary>The task did what it was asked.</summary>
        Success = 0,

        /// <summary>Same as <see cref="Success"/>.</summary>
        Successful = Success,

        /// <summary>Same as <see cref="Success"/>.</summary>
        Succeeded = Success,

        /// <summary>Same as <see cref="Success"/>.</summary>
        Completed = Success,

        /// <summary>The task ended with information for the user.</summary>
        Info = 1,

        /// <summary>The task ended with a warning.</summary>
        Warning = 2,

        /// <summary>The task could not be done.</summary>
        Failure = 3,

        /// <summary>Same as <see cref="Failure"/>.</summary>
        Failed = Failure,

        /// <summary>The task met an error.</summary>
        Error = 4,

        /// <summary>The task was cancelled.</summary>
        Cancelled = 5,

        /// <summary>There was nothing to do.</summary>
        NoOperation = 6,

        /// <summary>The task should be tried again.</summary>
        Retry = 7
    }
}
