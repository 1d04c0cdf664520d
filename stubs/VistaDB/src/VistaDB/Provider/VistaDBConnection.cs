// Stand-in for the VistaDB provider: a connection to a database file, held open through a SQLite
// connection to the same file. The file must exist; pooling follows the connection string.

using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using VistaDB.Diagnostic;

namespace VistaDB.Provider
{
    /// <summary>
    /// A connection to a database file.
    /// </summary>
    public class VistaDBConnection : DbConnection
    {
        private string m_ConnectionString;
        private string m_DataSource;
        private bool m_Pooling;
        private VistaDBDatabaseOpenMode m_OpenMode = VistaDBDatabaseOpenMode.ExclusiveReadWrite;
        private SQLiteConnection m_Engine;

        /// <summary>
        /// Creates a closed connection with no connection string.
        /// </summary>
        public VistaDBConnection()
        {
        }

        /// <summary>
        /// Creates a closed connection for the connection string (Data Source, Open Mode, Pooling).
        /// </summary>
        public VistaDBConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <inheritdoc />
        public override string ConnectionString
        {
            get
            {
                return m_ConnectionString;
            }

            set
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = value ?? string.Empty };
                object setting;
                m_DataSource = builder.TryGetValue("Data Source", out setting) ? (string)setting : null;
                m_Pooling = builder.TryGetValue("Pooling", out setting) && bool.Parse((string)setting);
                m_OpenMode = builder.TryGetValue("Open Mode", out setting)
                    ? (VistaDBDatabaseOpenMode)Enum.Parse(typeof(VistaDBDatabaseOpenMode), (string)setting, true)
                    : VistaDBDatabaseOpenMode.ExclusiveReadWrite;
                m_ConnectionString = value;
            }
        }

        /// <summary>The path of the database file.</summary>
        public override string Database
        {
            get { return m_DataSource; }
        }

        /// <inheritdoc />
        public override string DataSource
        {
            get { return m_DataSource; }
        }

        /// <summary>The version of the engine underneath.</summary>
        public override string ServerVersion
        {
            get { return "SQLite " + SQLiteConnection.SQLiteVersion; }
        }

        /// <inheritdoc />
        public override ConnectionState State
        {
            get { return (m_Engine == null) ? ConnectionState.Closed : m_Engine.State; }
        }

        /// <summary>How the connection string asks for the file to be opened.</summary>
        public VistaDBDatabaseOpenMode OpenMode
        {
            get { return m_OpenMode; }
        }

        /// <summary>True if the database lives in isolated storage; files on disk only here.</summary>
        public bool IsolatedStorage
        {
            get { return false; }
        }

        /// <summary>The SQLite connection while open, for callers that run SQLite's own commands on it.</summary>
        public SQLiteConnection Engine
        {
            get { return m_Engine; }
        }

        /// <summary>
        /// Releases the pooled handles that share this connection's string, so the file is let go.
        /// </summary>
        public static void ClearPool(VistaDBConnection connection)
        {
            using (var engine = new SQLiteConnection(connection.EngineConnectionString()))
            {
                SQLiteConnection.ClearPool(engine);
            }
        }

        /// <inheritdoc />
        public override void Open()
        {
            if (m_Engine != null && m_Engine.State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is already open.");
            }

            if (string.IsNullOrEmpty(m_DataSource))
            {
                throw new InvalidOperationException("The connection string names no Data Source.");
            }

            var engine = new SQLiteConnection(EngineConnectionString());
            try
            {
                engine.Open();

                // Another connection writing the file makes this one wait rather than fail at once.
                engine.BusyTimeout = 30000;

                // Reading the header now reports a damaged or foreign file at open, not at first use.
                using (var check = new SQLiteCommand("PRAGMA schema_version;", engine))
                {
                    check.ExecuteScalar();
                }
            }
            catch (SQLiteException ex)
            {
                engine.Dispose();
                throw new VistaDBException((int)ex.ResultCode, "Unable to open the database '" + m_DataSource + "': " + ex.Message, ex);
            }

            m_Engine = engine;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        /// <inheritdoc />
        public override void Close()
        {
            if (m_Engine == null)
            {
                return;
            }

            m_Engine.Dispose();
            m_Engine = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        /// <inheritdoc />
        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A connection stays with the database file it was made for.");
        }

        /// <inheritdoc />
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            RequireOpen();
            return new VistaDBTransaction(this, m_Engine.BeginTransaction());
        }

        /// <inheritdoc />
        protected override DbCommand CreateDbCommand()
        {
            return new VistaDBCommand(null, this);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Fails unless the connection is open.
        /// </summary>
        internal void RequireOpen()
        {
            if (State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
        }

        private string EngineConnectionString()
        {
            var builder = new SQLiteConnectionStringBuilder
            {
                DataSource = m_DataSource,
                FailIfMissing = true,
                Pooling = m_Pooling,
                BinaryGUID = true,
                ReadOnly = m_OpenMode == VistaDBDatabaseOpenMode.ExclusiveReadOnly || m_OpenMode == VistaDBDatabaseOpenMode.NonexclusiveReadOnly || m_OpenMode == VistaDBDatabaseOpenMode.SharedReadOnly
            };
            return builder.ToString();
        }
    }
}
