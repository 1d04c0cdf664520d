// Stand-in for the VistaDB provider: the error raised while running SQL text or a stored
// procedure.

using System;

namespace VistaDB.Diagnostic
{
    /// <summary>
    /// An error raised while running a SQL statement or stored procedure.
    /// </summary>
    [Serializable]
    public class VistaDBSQLException : VistaDBException
    {
        /// <summary>
        /// Creates a SQL error with its number and message.
        /// </summary>
        public VistaDBSQLException(int errorId, string message, Exception innerException)
            : base(errorId, message, innerException)
        {
        }
    }
}
