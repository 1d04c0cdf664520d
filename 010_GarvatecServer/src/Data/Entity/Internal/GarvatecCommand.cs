using System.Data;
using System.Data.Common;

namespace Garvatec.Server.Data.Entity.Internal
{
    /// <summary>
    /// Wraps a provider command so that Connection exposes a GarvatecConnection while the inner
    /// command runs on that connection's wrapped provider connection.
    /// </summary>
    internal class GarvatecCommand : DbCommand
    {
        private readonly DbCommand innerCommand;
        private DbConnection connection;

        public GarvatecCommand(DbCommand innerCommand)
        {
            this.innerCommand = innerCommand;
        }

        public override string CommandText
        {
            get { return innerCommand.CommandText; }
            set { innerCommand.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return innerCommand.CommandTimeout; }
            set { innerCommand.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return innerCommand.CommandType; }
            set { innerCommand.CommandType = value; }
        }

        public override bool DesignTimeVisible
        {
            // Always reports false, and assignments are ignored.
            get { return false; }
            set { }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return innerCommand.UpdatedRowSource; }
            set { innerCommand.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                // Only a GarvatecConnection is accepted. Any other connection, or null, clears
                // both fields, so the inner command never runs on a connection that did not come
                // through the wrapper.
                var garvatecConnection = value as GarvatecConnection;
                if (garvatecConnection != null)
                {
                    connection = garvatecConnection;
                    innerCommand.Connection = garvatecConnection.WrappedConnection;
                }
                else
                {
                    connection = null;
                    innerCommand.Connection = null;
                }
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return innerCommand.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            // Passed through unchanged, so it must be a transaction from the wrapped connection.
            // GarvatecConnection.BeginDbTransaction returns exactly such a transaction.
            get { return innerCommand.Transaction; }
            set { innerCommand.Transaction = value; }
        }

        public override void Cancel()
        {
            innerCommand.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            return innerCommand.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return innerCommand.ExecuteScalar();
        }

        public override void Prepare()
        {
            innerCommand.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return innerCommand.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return innerCommand.ExecuteReader(behavior);
        }
    }
}
