using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using VistaDB.Provider;

namespace Garvatec.Server.Data.Entity.Internal
{
    /// <summary>
    /// Runs a command built by SQLite's Entity Framework services on a VistaDB connection: the
    /// repository database's connection and transaction are taken as they are, and the SQLite
    /// command runs on the SQLite connection and transaction they hold when it executes.
    /// </summary>
    internal sealed class EngineCommand : DbCommand
    {
        private readonly SQLiteCommand m_InnerCommand;
        private VistaDBConnection m_Connection;
        private VistaDBTransaction m_Transaction;

        /// <summary>
        /// Wraps a command made by SQLite's command definition.
        /// </summary>
        public EngineCommand(SQLiteCommand innerCommand)
        {
            m_InnerCommand = innerCommand;
        }

        public override string CommandText
        {
            get { return m_InnerCommand.CommandText; }
            set { m_InnerCommand.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return m_InnerCommand.CommandTimeout; }
            set { m_InnerCommand.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return m_InnerCommand.CommandType; }
            set { m_InnerCommand.CommandType = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return false; }
            set { }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return m_InnerCommand.UpdatedRowSource; }
            set { m_InnerCommand.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set { m_Connection = (VistaDBConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_InnerCommand.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return m_Transaction; }
            set { m_Transaction = (VistaDBTransaction)value; }
        }

        public override void Cancel()
        {
            m_InnerCommand.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            Bind();
            return m_InnerCommand.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            Bind();
            return m_InnerCommand.ExecuteScalar();
        }

        public override void Prepare()
        {
            Bind();
            m_InnerCommand.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return m_InnerCommand.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Bind();
            return m_InnerCommand.ExecuteReader(behavior);
        }

        /// <summary>
        /// The VistaDB connection holds its SQLite connection only while open, so the SQLite command
        /// is bound at the moment it runs.
        /// </summary>
        private void Bind()
        {
            m_InnerCommand.Connection = (m_Connection == null) ? null : m_Connection.Engine;
            m_InnerCommand.Transaction = (m_Transaction == null) ? null : m_Transaction.Engine;
        }
    }
}
