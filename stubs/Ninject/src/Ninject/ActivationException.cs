// Stand-in for the Ninject dependency-injection container: the error of a failed resolution.

using System;
using System.Runtime.Serialization;

namespace Ninject
{
    /// <summary>Raised when a service cannot be resolved or activated.</summary>
    [Serializable]
    public class ActivationException : Exception
    {
        /// <summary>Creates the exception with its message.</summary>
        public ActivationException(string message)
            : base(message)
        {
        }

        /// <summary>Creates the exception with its message and cause.</summary>
        public ActivationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Restores a serialised exception.</summary>
        protected ActivationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
