using System;

namespace Garvatec
{
    /// <summary>
    /// The base of the exceptions the product raises for its own failures.
    /// </summary>
    [Serializable]
    public class GarvatecException : Exception
    {
        /// <summary>
        /// Creates an exception with the message given.
        /// </summary>
        public GarvatecException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an exception with the message given, wrapping the exception that caused it.
        /// </summary>
        public GarvatecException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
