// Stand-in for the VistaDB provider: the error raised by the engine, carrying the engine's
// error number (here the SQLite result code, or the stand-in's own numbers below 0).

using System;
using System.Data.Common;

namespace VistaDB.Diagnostic
{
    /// <summary>
    /// An error raised by the database engine.
    /// </summary>
    [Serializable]
    public class VistaDBException : DbException
    {
        private readonly int m_ErrorId;

        /// <summary>
        /// Creates an engine error with its number and message.
        /// </summary>
        public VistaDBException(int errorId, string message, Exception innerException)
            : base(message, innerException)
        {
            m_ErrorId = errorId;
        }

        /// <summary>
        /// The engine's number for this error.
        /// </summary>
        public int ErrorId
        {
            get { return m_ErrorId; }
        }

        /// <inheritdoc />
        public override int ErrorCode
        {
            get { return m_ErrorId; }
        }
    }
}
