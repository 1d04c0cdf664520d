// Stand-in for the VistaDB provider: a transaction on a connection, carried by SQLite's.

using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace VistaDB.Provider
{
    /// <summary>
    /// A transaction on a <see cref="VistaDBConnection"/>.
    /// </summary>
    public class VistaDBTransaction : DbTransaction
    {
        private readonly VistaDBConnection m_Connection;
        private readonly SQLiteTransaction m_Engine;

        internal VistaDBTransaction(VistaDBConnection connection, SQLiteTransaction engine)
        {
            m_Connection = connection;
            m_Engine = engine;
        }

        /// <summary>The SQLite transaction underneath, for SQLite's own commands on the connection.</summary>
        public SQLiteTransaction Engine
        {
            get { return m_Engine; }
        }

        /// <inheritdoc />
        public override IsolationLevel IsolationLevel
        {
            get { return m_Engine.IsolationLevel; }
        }

        /// <inheritdoc />
        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
        }

        /// <inheritdoc />
        public override void Commit()
        {
            m_Engine.Commit();
        }

        /// <inheritdoc />
        public override void Rollback()
        {
            m_Engine.Rollback();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Engine.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
