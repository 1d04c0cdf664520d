using System;

namespace Garvatec
{
    /// <summary>
    /// Raised when a licence cannot be read, checked or stored.
    /// </summary>
    [Serializable]
    public class GarvatecLicenseException : GarvatecException
    {
        /// <summary>
        /// Creates an exception with the message given.
        /// </summary>
        public GarvatecLicenseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an exception with the message given, wrapping the exception that caused it.
        /// </summary>
        public GarvatecLicenseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
