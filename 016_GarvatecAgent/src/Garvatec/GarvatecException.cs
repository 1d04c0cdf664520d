using System;
using System.Runtime.Serialization;

namespace Garvatec
{
    /// <summary>
    /// The base of the exceptions the product raises for its own failures.
    /// </summary>
    [Serializable]
    public class GarvatecException : Exception
    {
        /// <summary>
        /// Creates an exception with the default message.
        /// </summary>
        public GarvatecException()
        {
        }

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

        /// <summary>
        /// Recreates an exception that was serialized, e.g. to cross an application domain.
        /// </summary>
        protected GarvatecException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
