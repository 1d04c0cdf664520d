/*
 * Wraps a connection created by a DatabaseProviderBase so Entity Framework sees
 * GarvatecProviderFactory as its provider factory, while state, database details, transactions and
 * commands all come from the inner connection. Open takes an interprocess lock from the provider
 * before opening the inner connection, and Close disposes that lock before closing it. A failed
 * open disposes the lock at once. The static constructor registers the Garvatec configuration
 * before any instance is created.
 */
using System.Data;
using System.Data.Common;
using Garvatec.Data;

namespace Garvatec.Server.Data.Entity.Internal
{
    internal class GarvatecConnection : DbConnection
    {
        private readonly DatabaseProviderBase databaseProvider;
        private readonly DbConnection connection;
        /// <summary>
        /// Set by Open and disposed by Close or by a failed Open; it is null before the first Open,
        /// and a using block on null does nothing.
        /// </summary>
        private InterprocessLock lockReuse;

        static GarvatecConnection()
        {
            // Entity Framework must know the Garvatec.Data provider before the first model is loaded.
            GarvatecDbConfiguration.Use();
        }

        public GarvatecConnection(DatabaseProviderBase databaseProvider)
        {
            this.databaseProvider = databaseProvider;
            connection = this.databaseProvider.CreateConnection();

            // Entity Framework follows the store connection's state through this event.
            connection.StateChange += (sender, e) => OnStateChange(e);
        }

        public string ProviderName
        {
            get { return databaseProvider.ProviderName; }
        }

        public DbConnection WrappedConnection
        {
            get { return connection; }
        }

        /// <summary>
        /// Entity Framework resolves provider services through this factory rather than through the
        /// inner connection's.
        /// </summary>
        protected override DbProviderFactory DbProviderFactory
        {
            get { return GarvatecProviderFactory.Instance; }
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return connection.BeginTransaction();
        }

        public override void Close()
        {
            // The empty using block disposes the lock taken by Open, releasing it before the inner
            // connection closes.
            using (lockReuse) {  }

            connection.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            connection.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            // The lock is taken first, so the inner connection only opens while this instance
            // holds it.
            lockReuse = databaseProvider.GetLock();

            try
            {
                connection.Open();
            }
            catch
            {
                // Release the lock and clear the field, so a later Close finds nothing to dispose,
                // then rethrow the original exception.
                using (lockReuse) {  }
                lockReuse = null;
                throw;
            }
        }

        public override string ConnectionString
        {
            get { return connection.ConnectionString; }
            set { connection.ConnectionString = value; }
        }

        public override string Database
        {
            get { return connection.Database; }
        }

        public override ConnectionState State
        {
            get { return connection.State; }
        }

        public override string DataSource
        {
            get { return connection.DataSource; }
        }

        public override string ServerVersion
        {
            get { return connection.ServerVersion; }
        }

        protected override DbCommand CreateDbCommand()
        {
            return connection.CreateCommand();
        }
    }
}
