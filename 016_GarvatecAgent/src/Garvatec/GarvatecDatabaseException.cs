using System;

namespace Garvatec
{
    /// <summary>
    /// Raised when a database the product keeps (an index or a repository) fails an operation.
    /// </summary>
    [Serializable]
    public class GarvatecDatabaseException : GarvatecException
    {
        private readonly int m_ErrorNumber;

        /// <summary>
        /// Creates an exception with the message given.
        /// </summary>
        public GarvatecDatabaseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an exception with the message given, wrapping the exception that caused it.
        /// </summary>
        public GarvatecDatabaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Creates an exception carrying the database engine's own error number.
        /// </summary>
        public GarvatecDatabaseException(int errorNumber, string message, Exception innerException)
            : base(message, innerException)
        {
            m_ErrorNumber = errorNumber;
        }

        /// <summary>
        /// Includes the engine's error number, which is what a reader of the log needs to look the failure up.
        /// </summary>
        public override string ToString()
        {
            return m_ErrorNumber == 0 ? base.ToString() : "Database error " + m_ErrorNumber + ": " + base.ToString();
        }
    }
}
