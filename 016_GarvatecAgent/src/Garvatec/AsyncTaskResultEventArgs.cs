using System;

namespace Garvatec
{
    /// <summary>
    /// The result of an asynchronous task: its outcome, a message for the user and the exception that ended it, if any.
    /// </summary>
    public class AsyncTaskResultEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a result without a message.
        /// </summary>
        public AsyncTaskResultEventArgs(AsyncTaskResult result)
            : this(result, null, null)
        {
        }

        /// <summary>
        /// Creates a result with a message.
        /// </summary>
        public AsyncTaskResultEventArgs(AsyncTaskResult result, string message)
            : this(result, message, null)
        {
        }

        /// <summary>
        /// Creates a result with a message and the exception that ended the task.
        /// </summary>
        public AsyncTaskResultEventArgs(AsyncTaskResult result, string message, Exception exception)
        {
            Result = result;
            Message = message;
            Exception = exception;
        }

        /// <summary>
        /// The outcome.
        /// </summary>
        public AsyncTaskResult Result { get; private set; }

        /// <summary>
        /// The message for the user (may be null).
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// The exception that ended the task (may be null).
        /// </summary>
        public Exception Exception { get; private set; }
    }
}
