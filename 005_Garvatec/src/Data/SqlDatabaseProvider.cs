#region Using

using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

#endregion

#pragma warning disable 108

namespace Garvatec.Data
{
    /// <summary>
    /// A repository that keeps its data in a SQL Server database.
    /// </summary>
    public class SqlDatabaseProvider : DatabaseProviderBase
    {
        private readonly string m_MaintenanceLockPath;
        private readonly string m_ConnectionString;
        private readonly SqlDatabaseProviderSettings m_ProviderSettings;
        /// <summary>
        /// Written inside the SyncObject lock in Open, and read inside the same lock by IsOpen.
        /// </summary>
        private volatile bool m_IsOpen;

        /// <summary>
        /// Construct a new repository for the specified SQL Server
        /// </summary>
        public SqlDatabaseProvider(DatabaseProviderSettingsBase providerSettings, bool loggingEnabled)
            : base(providerSettings, loggingEnabled)
        {
            // The settings must be SqlDatabaseProviderSettings. Any other settings type makes this
            // cast throw InvalidCastException and the provider is never constructed.
            m_ProviderSettings = (SqlDatabaseProviderSettings)providerSettings;
            m_ConnectionString = m_ProviderSettings.ConnectionString;

            // Enlist is turned off so connections from this string never join an ambient
            // System.Transactions transaction. PersistSecurityInfo keeps the credentials readable
            // in the ConnectionString of an opened connection.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(m_ConnectionString);
            builder.Enlist = false;
            builder.PersistSecurityInfo = true;

            // From here on every connection, including those in CreateConnection, uses the
            // rewritten string rather than the one from the settings.
            m_ConnectionString = builder.ConnectionString;

            // Both the batch lock and the maintenance lock are keyed on this one path, so they
            // contend with each other and with any other process that uses the same path.
            m_MaintenanceLockPath = PathManager.FindBestPath(PathType.Logs);
        }

        /// <summary>
        /// Returns the name of the provider.
        /// </summary>
        public override string ProviderName
        {
            get { return "System.Data.SqlClient;2008"; }
        }

        /// <summary>
        /// Returns true if this provider supports the "compact" operation.
        /// </summary>
        public override bool SupportsCompact
        {
            get { return true; }
        }

        /// <summary>
        /// Returns true if this provider supports the "backup"/"restore" operations.
        /// </summary>
        public override bool SupportsBackup
        {
            get { return true; }
        }

        /// <summary>
        /// Returns true if this provider supports locking via the GetLock and GetMaintenaceLock methods.
        /// </summary>
        /// <remarks>Providers that don't support locking should never yield a lock, but also shouldn't throw exceptions.</remarks>
        public override bool SupportsLock
        {
            get { return true; }
        }

        /// <summary>
        /// Peforms provider-specific validation that may make certain assumptions true for the life of the process running this provider.
        /// </summary>
        public override void Validate(ProgressMonitorStack progressMonitors)
        {
            // The monitor is declared with a single step. Both options below run within that one
            // step.
            using (var monitor = progressMonitors.NewMonitor(this, "Verifying Database", 1))
            {
                if (m_ProviderSettings.EnableReadCommittedSnapshot)
                {
                    // Both snapshot isolation and read-committed snapshot are asked for together.
                    // SnapshotConfigurationSet only issues an ALTER for an option whose current
                    // value differs.
                    SnapshotConfigurationSet(true, true);
                }

                if (m_ProviderSettings.EnableDependency)
                {
                    ServiceBrokerConfigurationSet(true);
                }
            }
        }

        /// <summary>
        /// Returns True if the database has been opened.  If false the database is probably busy.
        /// </summary>
        public override bool IsOpen
        {
            get
            {
                lock (SyncObject)
                    return m_IsOpen;
            }
        }

        /// <summary>
        /// Opens the database for use.
        /// </summary>
        /// <remarks>This will CREATE the repository if it doesn't already exist</remarks>
        public override void Open(IDatabaseFactory databaseFactory)
        {
            lock (SyncObject)
            {
                // This re-enters SyncObject from inside the same lock, which a C# lock allows. A
                // second call to Open after a successful one does nothing.
                if (IsOpen)
                    return;

                // This can create the database and set its options before any schema exists. The
                // table count below then comes back zero and the schema is built.
                EnsureDatabaseExists(m_ConnectionString);

                int tableCount = 0;

                // get all the tables in the database.  If not tables then we'll have to create the database from scratch
                using (DbConnection connection = CreateConnection())
                {
                    connection.Open();
                    using (DbCommand command = CreateCommand("Select @@VERSION", connection, CommandType.Text, false)) //get version information for the monitoring
                    {
                        using (DbDataReader reader = command.ExecuteReader())
                        {
                            // The provider counts as open only when the server returns a version
                            // row. If no row comes back, m_IsOpen stays false and neither the
                            // table count nor schema creation runs.
                            if (reader.HasRows && reader.Read())
                            {
                                string version = reader.GetString(0);
                                if (!Log.SilentMode)
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Database", "Opening " + m_ProviderSettings.DatabaseType + " database", "Database: '{0}'\r\nDatabase provider information: {1}", m_ProviderSettings, version);

                                m_IsOpen = true;
                            }
                        }
                    }

                    if (m_IsOpen)
                    {
                        // The tables are counted across the whole database, not only this
                        // repository's tables. A database that holds any table at all is treated
                        // as already having a schema.
                        using (DbCommand command = CreateCommand(@"SELECT COUNT(*) from sys.tables;", connection, CommandType.Text, false))
                        {
                            using (DbDataReader reader = command.ExecuteReader())
                            {
                                //the command should only return one row and one column
                                if (reader.HasRows && reader.Read())
                                {
                                    tableCount = reader.GetInt32(0);
                                }
                            }
                        }
                    }
                }

                // The factory creates the schema only for a database that is open and completely
                // empty. It runs under SyncObject, so two threads in this process cannot both
                // create it.
                if (m_IsOpen && tableCount == 0)
                {
                    databaseFactory.Create(this, m_ProviderSettings);
                }
            }
        }

        /// <summary>
        /// Acquires a provider-specific lock of non-specific breadth and scope.
        /// </summary>
        /// <param name="timeout">The amount of time in milliseconds to allow for acquiring the lock (-1 indicates it may take forever)</param>
        /// <returns>Null if the lock could not be acquired before the timeout</returns>
        /// <remarks>The lock will be automatically released when you Dispose() the returned object; you should always wrap the
        /// returned lock in a using block.  Please take care to lock the smallest amount of time needed, if you need more granularity
        /// please see the GetBatchLock() and GetMaintenanceLock(), which may still throw exceptions for other reasons</remarks>
        public override InterprocessLock GetLock(int timeout)
        {
            // No lock object is ever returned. Callers wrap the result in using blocks, and a
            // using block on null simply does nothing, so those callers still work.
            return null; //we can do everything SQL Server does, including guarantee ACID transactions and locking
        }

        /// <summary>
        /// Acquires a light lock generally used for data reading operations.
        /// </summary>
        /// <param name="timeout">The amount of time in milliseconds to allow for acquiring the lock (-1 indicates it may take forever)</param>
        /// <returns>Null if the lock could not be acquired before the timeout</returns>
        /// <remarks>The lock will be automatically released when you Dispose() the returned object; you should always wrap the
        /// returned lock in a using block.  Please take care to lock the smallest amount of time needed, if you need more granularity
        /// please see the GetBatchLock() and GetMaintenanceLock()</remarks>
        public override InterprocessLock GetBatchLock(int timeout)
        {
            // Unlike the documented contract, a failed batch lock throws RepositoryLockException
            // instead of returning null. Callers never see null.
            InterprocessLock batchLock = InterprocessLockManager.Lock(this, m_MaintenanceLockPath, "Batch", timeout);

            if (batchLock == null)
                throw new RepositoryLockException(m_MaintenanceLockPath, "Batch", timeout, "Unable to acquire batch lock.");

            return batchLock;
        }

        /// <summary>
        /// Acquires a heavy lock generally used for operations that need to restructure the database itself.
        /// </summary>
        /// <param name="timeout">The amount of time in milliseconds to allow for acquiring the lock (-1 indicates it may take forever)</param>
        /// <returns>Never returns null -- will throw an exception instead if the lock cannot be acquired before the timeout</returns>
        /// <remarks>The lock will be automatically released when you Dispose() the returned object; you should always wrap the
        /// returned lock in a using block.</remarks>
        public override InterprocessLock GetMaintenanceLock(int timeout)
        {
            return GetMaintenanceLock(timeout, null, null);
        }

        /// <summary>
        /// Acquires a heavy lock generally used for operations that need to restructure the database itself.
        /// </summary>
        /// <param name="timeout">The amount of time in milliseconds to allow for acquiring the lock</param>
        /// <param name="failureCaption">A caption to log as an error if we can't get the lock.  Null if you don't want to log a failure (in which case you'd better handle it)</param>
        /// <param name="failureDescription">The description to log with the caption as an error if we can't get the lock.</param>
        /// <returns>Never returns null -- will throw an exception instead if the lock cannot be acquired before the timeout</returns>
        /// <remarks>The lock will be automatically released when you Dispose() the returned object; you should always wrap the
        /// returned lock in a using block.</remarks>
        public InterprocessLock GetMaintenanceLock(int timeout, string failureCaption, string failureDescription)
        {
            // The lock name "Maintenance" differs from "Batch" but the path is the same, so the
            // two locks share one lock location.
            InterprocessLock maintenanceLock = InterprocessLockManager.Lock(this, m_MaintenanceLockPath, "Maintenance", timeout,
                                                       true);

            // Logging a warning needs both logging enabled and a non-empty caption. With a null
            // caption the failure is only reported by the exception below.
            if (maintenanceLock == null)
            {
                //Log a top level error and then throw an exception as well
                if (IsLoggingEnabled && !string.IsNullOrEmpty(failureCaption))
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Repository.Database", failureCaption, failureDescription);

                throw new RepositoryLockException(m_MaintenanceLockPath, "Maintenance", timeout, "Unable to acquire maintenance lock.");
            }

            return maintenanceLock;
        }

        #region Command/Adapter/Connection support

        /// <summary>
        /// Creates a DataAdapter for the specified query
        /// </summary>
        /// <param name="query">A collection of all the queries</param>
        /// <returns></returns>
        public override DataAdapter GetDataAdapter(string query)
        {
            // No connection is attached to the adapter here. FillDataTable gives the select
            // command a fresh connection before each fill.
            return new SqlDataAdapter(query, (string)null); //the SQL Connection string is ignored
        }

        /// <summary>
        /// Fills a dataset from an active DataAdapter
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="dataSet"></param>
        public override void FillDataTable(DataAdapter adapter, DataTable dataSet)
        {
            SqlDataAdapter sqlAdapter = (SqlDataAdapter)adapter;

            // GetLock always returns null here, so this using block adds no locking. It is kept so
            // the calling pattern matches the other providers.
            using (InterprocessLock dbLock = GetLock())
            {
                using (SqlConnection connection = (SqlConnection)CreateConnection())
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    // The connection belongs to this using block and is disposed after the fill,
                    // so the adapter's command is left holding a closed connection.
                    sqlAdapter.SelectCommand.Connection = connection;
                    sqlAdapter.Fill(dataSet);
                }
            }
        }

        /// <summary>
        /// Returns a new database connection object.
        /// </summary>
        public override DbConnection CreateConnection()
        {
            return new SqlConnection(m_ConnectionString);
        }

        /// <summary>
        /// Creates a database command object.
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="connection"></param>
        /// <param name="commandType"></param>
        /// <param name="preventTimeout">False to use the default command timeout, true to wait forever for the command to run.  USE WITH CAUTION</param>
        /// <returns></returns>
        public override DbCommand CreateCommand(string commandText, DbConnection connection,
                                                CommandType commandType = CommandType.StoredProcedure,
                                                bool preventTimeout = false)
        {
            // The connection must be a SqlConnection, or null. Any other DbConnection makes the
            // cast throw.
            return new SqlCommand(commandText, (SqlConnection)connection)
                {
                    CommandType = commandType,
                    CommandTimeout = preventTimeout ? 0 : m_ProviderSettings.QueryTimeout
                };
        }

        /// <summary>
        /// Adds a parameter to the DataAdapter using type neutral parameters.
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="name"></param>
        /// <param name="dbType"></param>
        /// <param name="direction"></param>
        /// <param name="size"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override DbParameter CreateParameter(DataAdapter adapter, string name, DbType dbType,
                                                    ParameterDirection direction, int? size = null,
                                                    object value = null)
        {
            // The adapter must be a SqlDataAdapter that already has a SelectCommand. The parameter
            // is added to that command.
            SqlDataAdapter sqlAdapter = (SqlDataAdapter)adapter;

            return CreateParameter(sqlAdapter.SelectCommand, name, dbType, direction, size, value);
        }

        /// <summary>
        /// Adds a parameter to the command using type neutral parameters.
        /// </summary>
        public override DbParameter CreateParameter(DbCommand command, string name, DbType dbType,
                                                    ParameterDirection direction, int? size = null,
                                                    object value = null)
        {
            SqlParameter sqlPameter = (SqlParameter)command.CreateParameter();
            sqlPameter.ParameterName = name;
            sqlPameter.DbType = dbType;
            sqlPameter.Direction = direction;
            // The value is assigned exactly as given; null is not converted to DBNull. Callers
            // that need SQL NULL as a result read DBNull back from output parameters.
            sqlPameter.Value = value;
            // Size is set only when given. Without it SqlClient infers the size from the value, or
            // uses the type default for output parameters.
            if (size.HasValue)
                sqlPameter.Size = size.Value;

            command.Parameters.Add(sqlPameter);
            return sqlPameter;
        }

        /// <summary>
        /// Creates a database data adapter
        /// </summary>
        /// <remarks>The adapter doesn't "own" the command, your code must still dispose it separately.</remarks>
        public override DbDataAdapter CreateDataAdapter(DbCommand command)
        {
            // The returned adapter shares the caller's command and its connection.
            return new SqlDataAdapter((SqlCommand)command);
        }

        #endregion

        #region Database utilities

        /// <summary>
        /// Converts an exception into a database type specific exception object.
        /// </summary>
        public override Exception CreateDatabaseException(Exception ex)
        {
            // SQL exceptions should have the SQL code which can be handy for debugging
            return new GarvatecDatabaseException(((SqlException)ex).Number, ex.Message, ex);
        }

        /// <summary>
        /// Called manually to compact the repository -- goes above and beyond any natural auto-compaction that may occur.
        /// </summary>
        public override bool Compact()
        {
            // The provider reports SupportsCompact and SupportsBackup as true, yet these
            // operations all return false without touching the database.
            return false;
        }

        /// <summary>
        /// Called manually to backup the repository
        /// </summary>
        /// <returns></returns>
        public override bool Backup()
        {
            return false;
        }

        /// <summary>
        /// Restores a backup of the repository
        /// </summary>
        /// <returns></returns>
        public override bool Restore()
        {
            return false;
        }

        /// <summary>
        /// Cleans out a backup created by the Backup() method.
        /// </summary>
        public override bool CleanupBackup()
        {
            return false;
        }

        /// <summary>
        /// When true denotes that the repository is in the middle of schema upgrade.
        /// </summary>
        /// <param name="inUpgradeMode">Value for the UpgradeMode</param>
        /// <remarks>The existance of a value for UpgradeMode indicates the ongoing upgrade operation.</remarks>
        public override void SetUpgradeMode(bool inUpgradeMode)
        {
            // Setting the mode to false writes null rather than deleting the attribute.
            // GetUpgradeMode treats a null or empty value as "not upgrading".
            string value = (inUpgradeMode ? "Upgrade in progress" : null);

            using (InterprocessLock dbLock = GetLock())
            {
                // The attribute is updated if it exists and added if it does not, so this works on
                // a database where it has never been written.
                if (RepositoryAttributeExists("Schema_Upgrade"))
                {
                    RepositoryAttributeUpdate("Schema_Upgrade", "Schema Upgrade In Progress", "Presence of a value for this attribute means the database is in the middle of a schema upgrade.", value, null, null);
                }
                else
                {
                    RepositoryAttributeAdd("Schema_Upgrade", "Schema Upgrade In Progress", "Presence of a value for this attribute means the database is in the middle of a schema upgrade.", value, null, null);
                }
            }
        }

        /// <summary>
        /// Returns the version number of the repository
        /// </summary>
        public override Version GetVersion()
        {
            Version version = null;

            try
            {
                string caption;
                string description;
                string value;
                int? numeric;
                DateTime? datetime;

                using (InterprocessLock dbLock = GetLock())
                {
                    //the version must be read by the upgrade scripts to determine whether the database must be upgraded
                    if (RepositoryAttributeExists("Version"))
                    {
                        RepositoryAttributeGet("Version", out caption, out description, out value, out numeric, out datetime);

                        // An empty or missing value leaves the version null. That falls back to
                        // 0.0 below.
                        if (!string.IsNullOrEmpty(value))
                        {
                            // System.Version throws on a malformed string, such as "1" with no
                            // minor part or "abc". The catch below logs this and 0.0 is returned.
                            version = new Version(value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (IsLoggingEnabled)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Unable to Determine Repository Version",
                              "There was an exception ({0}) while attempting to determine the version of the repository: {1}",
                              ex.GetType().FullName, ex.Message);
                }
            }

            // A result of 0.0 stands for "no version or unreadable". The upgrade logic sees that
            // as the lowest possible version. For example, a stored "3.2" returns 3.2, while a
            // stored "x" returns 0.0.
            return version ?? new Version(0, 0);
        }

        /// <summary>
        /// Sets the version number of the repository
        /// </summary>
        public override void SetVersion(Version newVersion)
        {
            using (InterprocessLock dbLock = GetLock())
            {
                //We'll even add update the version if it doesn't exist.  The root tables should be created well before this
                //method is called.  If the root tables are not created call this method added!
                if (RepositoryAttributeExists("Version"))
                {
                    RepositoryAttributeUpdate("Version", "Index Version",
                                              "The version number of the index database schema",
                                              newVersion.ToString(), null, null);
                }
                else
                {
                    RepositoryAttributeAdd("Version", "Index Version",
                                           "The version number of the index database schema",
                                           newVersion.ToString(), null, null);

                }
            }
        }

        /// <summary>
        /// Returns true if the repository is in the middle of schema upgrade.
        /// </summary>
        public override bool GetUpgradeMode()
        {
            bool inUpgradeMode = false;

            try
            {
                using (InterprocessLock dbLock = GetLock())
                {
                    if (RepositoryAttributeExists("Schema_Upgrade"))
                    {
                        string caption;
                        string description;
                        string value;
                        int? numeric;
                        DateTime? datetime;
                        RepositoryAttributeGet("Schema_Upgrade", out caption, out description, out value, out numeric, out datetime);

                        // Any non-empty value means an upgrade is in progress. The text of the
                        // value is never checked.
                        inUpgradeMode = (string.IsNullOrEmpty(value) == false);
                    }
                }
            }
            catch (Exception ex)
            {
                if (IsLoggingEnabled)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Database",
                              "Unable to get upgrade mode", "While attempting to verify the upgrade mode in the database an exception was thrown:\r\n{0}", ex.Message);
                }

                // We still want to throw an exception in this case so that the user gets a complete failure instead of ambiguity.
                // Without this we can end up in a very bad place (that generally requires a support call to fix) due to the failure.
                throw;
            }

            return inUpgradeMode;
        }

        #endregion

        /// <summary>
        /// Creates the database if it doesn't already exist
        /// </summary>
        public static void EnsureDatabaseExists(string connectionString)
        {
            string message;
            // The database is created for every status except Exists. For Inaccessible, the
            // connect to master below usually fails and throws.
            DatabaseStatus status = TestProviderSettings(connectionString, out message);
            if (status == DatabaseStatus.Exists)
            {
                return; // database already exists
            }

            SqlConnectionStringBuilder stringBuilder = new SqlConnectionStringBuilder(connectionString);

            // Need to pull out the name of the database.
            string databaseName = stringBuilder.InitialCatalog;

            // Need to connect to the master database instead of the database we'd like in order to create it.
            stringBuilder.InitialCatalog = "master";
            using (SqlConnection connection = new SqlConnection(stringBuilder.ConnectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new GarvatecDatabaseException("Unable to create new database due to insufficient access to the SQL Server or the server isn't accessible", ex);
                }

                // A closing bracket inside the name is doubled to keep the identifier delimited.
                // For example, "Log]s" becomes [Log]]s].
                string command = "CREATE DATABASE [" + databaseName.Replace("]", "]]") + "]";

                using (SqlCommand createCommand = new SqlCommand(command, connection))
                {
                    //note - we aren't using a stock command from the provider since we need to run against master which the
                    //provider doesn't support.
                    createCommand.ExecuteNonQuery();
                }
            }

            bool exists = false;
            // This polls about once a second for at most roughly 30 seconds, waiting until the new
            // database accepts connections. If the time runs out, the loop ends without error and
            // the Open below reports the failure.
            DateTimeOffset cancelTime = DateTimeOffset.UtcNow.AddSeconds(30);
            // The deadline is set in UTC and compared with local time. DateTimeOffset compares the
            // actual instants, so the different offsets do not matter.
            while (exists == false && DateTimeOffset.Now < cancelTime)
            {

                System.Threading.Thread.Sleep(1000);
                exists = (TestProviderSettings(connectionString, out message) == DatabaseStatus.Exists);
            }

            // Now we need to apply some settings which are a bit odd.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    // This is a bigger problem than can be fixed and get a successful connection, so communicating the problem to the user is a necessity.
                    throw new GarvatecDatabaseException("Unable to verify new database due to insufficient access to the SQL Server or the server isn't accessible.  It may have been created.", ex);
                }

                try
                {
                    using (SqlCommand configCommand = new SqlCommand())
                    {
                        configCommand.Connection = connection;

                        // The options run one at a time in this order. If one throws, the ones
                        // after it are skipped, and the catch only logs.
                        configCommand.CommandText = "ALTER DATABASE CURRENT SET COMPATIBILITY_LEVEL = 100";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET RECOVERY SIMPLE ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET ANSI_NULL_DEFAULT ON";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET ANSI_NULLS ON";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET ANSI_PADDING ON ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET ANSI_WARNINGS ON ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET ARITHABORT ON ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET AUTO_CLOSE OFF ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET AUTO_CREATE_STATISTICS ON ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET AUTO_SHRINK OFF ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET AUTO_UPDATE_STATISTICS ON ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET CONCAT_NULL_YIELDS_NULL ON ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET QUOTED_IDENTIFIER ON ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET ALLOW_SNAPSHOT_ISOLATION ON ";
                        configCommand.ExecuteNonQuery();

                        // READ_COMMITTED_SNAPSHOT needs the database free of other active
                        // connections. That is only likely here, right after creation, which is
                        // why it is set at this point.
                        configCommand.CommandText = "ALTER DATABASE CURRENT SET READ_COMMITTED_SNAPSHOT ON ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET MULTI_USER ";
                        configCommand.ExecuteNonQuery();

                        configCommand.CommandText = "ALTER DATABASE CURRENT SET READ_WRITE ";
                        configCommand.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    // This isn't a fatal problem because at worst everything will still work - some things might get slower, we might end up with
                    // some locking issues, etc, but at worst things work - they're just not optimized, and probably not customer-correctable.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Database",
                              "Unable to set one or more database options when creating database", "While setting the various database options an exception was thrown; one or all of the options may not be set.");
                }
            }
        }
        
        /// <summary>
        /// Tests the provider settings to ensure they identify a compatible database source and are not invalid.
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <param name="message">An optional informational message to display along with the status</param>
        /// <returns></returns>
        public static DatabaseStatus TestProviderSettings(string connectionString, out string message)
        {
            // The message stays null when the database opens directly.
            message = null;
            DatabaseStatus status = DatabaseStatus.Unknown;

            //first attempt to connect to the database as specified.
            try
            {
                // Success means the catalog in the string can be opened with these credentials.
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                }

                status = DatabaseStatus.Exists;
            }
            catch (SqlException ex)
            {
                try
                {
                    //see if we can connect to the server as specified, if so there is a chance we can create the database if it
                    //doesn't already exist.  If we can't connect to the server then it's indeterminate what the state is.
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                    // If the server accepts a connection to master, the failure is blamed on the
                    // target database being absent. That is an assumption, because a missing
                    // permission on an existing database looks the same here.
                    builder.InitialCatalog = "Master"; //attempt to connect to master instead as that should always exist
                    //if we can connect to master then we can assume the database didn't previously exist (on a local machine)
                    using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                    {
                        connection.Open();
                    }

                    message = "Database will be created";
                    status = DatabaseStatus.New;
                }
                catch (Exception)
                {
                    status = DatabaseStatus.Inaccessible;
                    // The message reports the original failure against the target database, not
                    // the failure against master.
                    message = ex.Message;
                }
            }
            catch (Exception ex)
            {
                //DB is inaccessible. Maybe because of wrong connection string
                //Could be security or creating new db too.
                //This is maybe because we are going to create a new HLog db..
                status = DatabaseStatus.Inaccessible;
                message = ex.Message;
            }

            return status;
        }

        /// <summary>
        /// Allows a specific provider to perform implementation cleanup at close time.
        /// </summary>
        protected override void OnClose()
        {
            //our engine doesn't know how to close the repository from outside - other engines may
            //But the SQL engine knows itself when you dispose, or the app exits
        }

        /// <summary>
        /// Allows a specific provider to perform implementation cleanup at shutdown time
        /// </summary>
        protected override void OnDispose()
        {
            //do nothing here - remote SQL servers don't need disposal
        }

        /// <summary>
        /// Returns a description of the provider specific connection object appropriate to the database type.
        /// </summary>
        /// <remarks>
        /// For databases where a description of the specific connection would be useful as part of the debug information
        /// this will be a serialized description of the connection object.  Most databases don't need to return anything.
        /// </remarks>
        protected override string GenerateConnectionDescription(DbConnection connection)
        {
            SqlConnection sqlconnection = (SqlConnection)connection;
            return String.Format("Connection:\r\nServer: {0}\r\nDatabase: {1}\r\nCurrent State: {2}\r\nServer Version: {3}\r\n", sqlconnection.DataSource, sqlconnection.Database, sqlconnection.State, sqlconnection.ServerVersion);
        }

        /// <summary>
        /// Core implementation of the command executing logic that does the real work (generally overridden by providers)
        /// </summary>
        protected override void ExecuteQueryCore(DbCommand command, DbDataAdapter adapter, DataSet dataset, bool inRetry)
        {
            try
            {
                //bootstrap & connect with the stored procedure a bit
                ResetCommand(command);

                adapter.Fill(dataset);

                // Every command run through this path must carry the o_bError, o_strErrorMessage
                // and o_intErrCode output parameters. The casts and indexers throw if they are
                // missing.
                bool commandError = (bool)command.Parameters["o_bError"].Value;

                if (commandError)
                {
                    string errorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                    int errorCode = (int)command.Parameters["o_intErrCode"].Value;

                    // An error reported by the procedure's output parameters is not a
                    // SqlException. It escapes the catch below and is never retried.
                    throw new GarvatecDatabaseException(errorCode, errorMessage, null);
                }
            }
            catch (SqlException ex)
            {
                // Only one retry is made. A SqlException on the second attempt is wrapped and
                // thrown without being classified again.
                if (inRetry)
                {
                    throw new GarvatecDatabaseException(ex.Number, ex.Message, ex);
                }

                // This returns normally only for connectivity, deadlock or timeout errors.
                // Anything else is logged and thrown from inside it.
                RethrowTerminalSqlExceptions((SqlCommand)command, ex);

                //if we didn't find a sql exception that wasn't worthy of rethrowing again, just try the command again
                ExecuteQueryCore(command, adapter, dataset, true);
            }
        }

        /// <summary>
        /// Variation for the Execute Query core command that doesn't log or catch errors.  Necessary if we want to autocreate the table fills.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="adapter"></param>
        /// <param name="dataset"></param>
        protected override DataSet ExecuteQueryNoErrorHandlingCore(DbCommand command, DbDataAdapter adapter, DataSet dataset)
        {
            //bootstrap & connect with the stored procedure a bit
            if (command.Connection.State != ConnectionState.Open)
                command.Connection.Open();

            adapter.Fill(dataset);

            return dataset;
        }

        /// <summary>
        /// Core implementation of the command executing logic that does the real work (generally overridden by providers)
        /// </summary>
        protected override void ExecuteNonQueryCore(DbCommand command, bool inRetry)
        {
            try
            {
                //bootstrap & connect with the stored procedure a bit
                ResetCommand(command);

                // This uses the same contract as ExecuteQueryCore: the procedure reports its own
                // errors through the three output parameters.
                command.ExecuteNonQuery();
                
                bool commandError = (bool)command.Parameters["o_bError"].Value;

                if (commandError)
                {
                    string errorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                    int errorCode = (int)command.Parameters["o_intErrCode"].Value;

                    throw new GarvatecDatabaseException(errorCode, errorMessage, null);
                }
            }
            catch (SqlException ex)
            {
                if (inRetry)
                {
                    throw new GarvatecDatabaseException(ex.Number, ex.Message, ex);
                }

                RethrowTerminalSqlExceptions((SqlCommand)command, ex);

                //if we didn't find a sql exception that wasn't worthy of rethrowing again, just try the command again
                ExecuteNonQueryCore(command, true);
            }
        }

        /// <summary>
        /// Resets the command and the command parameters so that we can be sure we're getting clean data back.
        /// </summary>
        protected override void ResetCommand(DbCommand command)
        {
            // The command's connection must already be assigned. Opening it here means callers can
            // hand over an unopened connection.
            if (command.Connection.State != ConnectionState.Open)
                command.Connection.Open();

            if (command.Connection.State != ConnectionState.Open)
            {
                throw new ApplicationException("Connection is unexpectedly not open.");
            }

            // The outputs are cleared before each run, including a retry, so values from an
            // earlier execution can never be read as this run's result.
            command.Parameters["o_bError"].Value = false;
            command.Parameters["o_strErrorMessage"].Value = null;
            command.Parameters["o_intErrCode"].Value = 0;
        }

        /// <summary>
        /// Variation for the Execute NonQuery core command that doesn't log or catch errors.  Necessary for any commands that can work "blind" such as CREATE and DELETE.
        /// </summary>
        protected override void ExecuteNonQueryNoErrorHandlingCore(DbCommand command, bool inRetry)
        {
            try
            {
                if (command.Connection.State != ConnectionState.Open)
                    command.Connection.Open();

                // This is the same open-and-check as ResetCommand, but without the error output
                // parameters, so text commands such as ALTER DATABASE can run here.
                if (command.Connection.State != ConnectionState.Open)
                {
                    throw new ApplicationException("Connection is unexpectedly not open.");
                }

                command.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                if (inRetry)
                {
                    throw new GarvatecDatabaseException(ex.Number, ex.Message, ex);
                }

                // Errors are classified the same way as in the procedure paths. Callers that pass
                // inRetry as true skip classification and always get a wrapped exception.
                RethrowTerminalSqlExceptions((SqlCommand)command, ex);

                //if we didn't find a sql exception that wasn't worthy of rethrowing again, just try the command again
                ExecuteNonQueryNoErrorHandlingCore(command, true);
            }
        }


        /// <summary>
        /// Core implementation of the command executing logic that does the real work (generally overridden by providers)
        /// </summary>
        protected override T ExecuteScalarCore<T>(DbCommand command, string paramName, bool inRetry)
        {
            T returnValue;

            try
            {
                ResetCommand(command);

                // The value comes back through an output parameter and not from a result set, so
                // ExecuteNonQuery is enough.
                command.ExecuteNonQuery();

                bool commandError = (bool)command.Parameters["o_bError"].Value;

                if (commandError)
                {
                    string errorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                    int errorCode = (int)command.Parameters["o_intErrCode"].Value;

                    throw new GarvatecDatabaseException(errorCode, errorMessage, null);
                }


                // An output parameter set to SQL NULL comes back as DBNull. It maps to default(T),
                // for example false for bool or 0 for int.
                if (command.Parameters[paramName].Value == DBNull.Value)
                {
                    returnValue = default(T); // for null we'll return null or zero or whatever the default is.
                }
                else
                {
                    // This is an unboxing cast. T must match the parameter's CLR type exactly, for
                    // example bool for a DbType.Boolean output, or it throws InvalidCastException.
                    returnValue = (T)command.Parameters[paramName].Value;
                }

            }
            catch (SqlException ex)
            {
                if (inRetry)
                {
                    throw new GarvatecDatabaseException(ex.Number, ex.Message, ex);
                }

                RethrowTerminalSqlExceptions((SqlCommand)command, ex);

                //if we didn't find a sql exception that wasn't worthy of rethrowing again, just try the command again
                returnValue = ExecuteScalarCore<T>(command, paramName, true);
            }

            return returnValue;
        }

        #region Private Methods

        /// <summary>
        /// This returns normally only when the exception contains a retryable error. Otherwise it
        /// logs and throws, so callers retry only after a normal return.
        /// </summary>
        private void RethrowTerminalSqlExceptions(SqlCommand command, SqlException ex)
        {
            bool isLoggableConnectivityError = false;
            bool isLoggableDeadlock = false;
            bool isLoggableTimeout = false;

            // The errors are scanned in order and the scan stops at the first retryable number.
            // Later errors in the same exception are not examined.
            foreach (SqlError error in ex.Errors)
            {
                switch (error.Number)
                {
                    // -2 is the client-side timeout. It marks the exception retryable even when it
                    // appears together with other errors.
                    case -2: // Timeout Error:  This can get raised from any of the below, typically on the last error.  Don't consider it a concrete test.
                        {
                            isLoggableTimeout = true;
                            break;
                        }
                    case 10053: // A transport-level error has occurred when receiving results from the server. (provider: TCP Provider, error: 0 - An established connection was aborted by the software in your host machine.)
                    case 10054: // A transport-level error has occurred when sending the request to the server. (provider: TCP Provider, error: 0 - An existing connection was forcibly closed by the remote host.)
                    case 10060: // A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. Verify that the instance name is correct and that SQL Server is configured to allow remote connections. (provider: TCP Provider, error: 0 - A connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond.)
                    case 40143: // The service has encountered an error processing your request. Please try again.
                    case 40197: // The service has encountered an error processing your request. Please try again.
                    case 40501: // The service is currently busy. Retry the request after 10 seconds. Code: (reason code to be decoded).
                    case 40613: // Database '%.*ls' on server '%.*ls' is not currently available. Please retry the connection later. If the problem persists, contact customer support, and provide them the session tracing ID of '%.*ls'.
                        {
                            isLoggableConnectivityError = true;
                            break;
                        }
                    // 1205 is a deadlock victim. 3960 is a snapshot update conflict. Both are
                    // treated as retryable.
                    case 1205: // Deadlock Error  (Note that we can get the original value of 1205 or it will be embedded within a 3951 or 3960 error.)
                    case 3960: // Deadlock Error wrapper to make it a retryable error. (Due to using snapshot isolation)
                        {
                            isLoggableDeadlock = true;
                            break;
                        }
                    default:
                        {
                            // no retry-able error detected
                            break;
                        }
                }

                // Only one flag can be set when the loop stops. The if/else chain below therefore
                // logs exactly one retry category.
                if (isLoggableConnectivityError || isLoggableDeadlock || isLoggableTimeout)
                {
                    // we detected a retry-able error, we can exit int
                    break;
                }

            }

            if (isLoggableConnectivityError)
            {
                if (!Log.SilentMode)
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Database",
                              "Retryable Sql Server Exception detected (connectivity error)",
                              "While performing a database call a transient connection error was detected.  We'll retry the operation.\r\nCommand: {0}\r\nException: {1}", command.CommandText, ex.Message);
            }
            else if (isLoggableDeadlock)
            {
                if (!Log.SilentMode)
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Database",
                              "Retryable Sql Server Exception detected (deadlock)",
                              "While performing a database call a deadlock error was detected.  We'll retry the operation.\r\nCommand: {0}\r\nException: {1}", command.CommandText, ex.Message);
            }
            else if (isLoggableTimeout)
            {
                if (!Log.SilentMode)
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Database",
                              "Retryable Sql Server Exception detected (timeout)",
                              "While performing a database call a timeout error was detected.  We'll retry the operation.\r\nCommand: {0}\r\nException: {1}", command.CommandText, ex.Message);
            }
            else
            {
                //if we didn't find a sql exception that was worthy of rethrowing again, re-executing it, we'll just log it and
                //rethrow it as is on up the line.
                LogDatabaseException(command, ex);
                // The wrapper keeps the first error's number from the SqlException, so callers can
                // check the server error code.
                throw new GarvatecDatabaseException(ex.Number, ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns the current snapshot configuration for the database.
        /// </summary>
        private bool SnapshotConfigurationGet(out bool snapshotEnabled, out bool readCommittedEnabled)
        {
            snapshotEnabled = false;
            readCommittedEnabled = false;

            using (DbConnection connection = CreateConnection())
            {
                using (DbCommand command = CreateCommand(
                    "select CAST(snapshot_isolation_state as bit) as Snapshot_Isolation_Enabled, is_read_committed_snapshot_on as Read_Committed_Enabled from sys.Databases WHERE name = @databaseName;",
                    connection, CommandType.Text, false))
                {
                    // The database name comes from the opened connection's current database, which
                    // is the catalog in the connection string. It is matched against
                    // sys.databases.name.
                    CreateParameter(command, "databaseName", DbType.String, ParameterDirection.Input, 120,
                                    connection.Database);

                    // This goes through the no-error-handling path, so the text query needs no o_
                    // error parameters. A SQL failure here is not retried.
                    DataSet snapshotSettings = ExecuteQueryNoErrorHandling(command);

                    if ((snapshotSettings == null) || (snapshotSettings.Tables.Count == 0) ||
                        (snapshotSettings.Tables[0].Rows.Count == 0))
                    {
                        // False means the row for this database was not found. Callers then leave
                        // every setting untouched.
                        return false; //could not read the settings at all
                    }

                    DataRow row = snapshotSettings.Tables[0].Rows[0];
                    // snapshot_isolation_state is cast to bit in the query. Any non-zero state,
                    // including a transition state, reads as true.
                    snapshotEnabled = (bool)row["Snapshot_Isolation_Enabled"];
                    readCommittedEnabled = (bool)row["Read_Committed_Enabled"];

                    return true;
                }
            }
        }

        /// <summary>
        /// Configures database settings for the snapshot mode.
        /// </summary>
        /// <param name="snapshotEnabled"></param>
        /// <param name="readCommittedEnabled"></param>
        private bool SnapshotConfigurationSet(bool snapshotEnabled, bool readCommittedEnabled)
        {
            bool currentSnapshotEnabled;
            bool currentReadCommittedEnabled;

            // If the current values cannot be read, no ALTER is attempted.
            if (!SnapshotConfigurationGet(out currentSnapshotEnabled, out currentReadCommittedEnabled))
            {
                return false; //could not get existing value for some reason
            }

            if (currentSnapshotEnabled != snapshotEnabled)
            {
                if (!Log.SilentMode)
                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database",
                              "Changing database option - setting Allow_Snapshot_Isolation on",
                              "The database currently doesn't have this option set.  We will attempt to enable it\r\nDatabase: {0}", m_ProviderSettings);

                using (DbConnection connection = CreateConnection())
                {
                    // The database name is escaped with doubled closing brackets, the same way as
                    // in EnsureDatabaseExists.
                    string commandText = string.Format("ALTER DATABASE [{0}] SET ALLOW_SNAPSHOT_ISOLATION {1};", connection.Database.Replace("]", "]]"), snapshotEnabled ? "ON" : "OFF");
                    using (DbCommand command = CreateCommand(commandText, connection, CommandType.Text, false))
                    {
                        // Passing true as inRetry turns off retry and classification, so any
                        // SqlException here comes back wrapped with no second attempt.
                        ExecuteNonQueryNoErrorHandlingCore(command, true);
                    }
                }
            }

            if (currentReadCommittedEnabled != readCommittedEnabled)
            {
                if (!Log.SilentMode)
                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database",
                              "Changing database option - setting Read_Committed_Snapshot on",
                              "The database currently doesn't have this option set.  We will attempt to enable it\r\nDatabase: {0}", m_ProviderSettings);

                //make sure the pools don't have any connections pending, non-blind actions will fail.
                SqlConnection.ClearAllPools();

                using (DbConnection connection = CreateConnection())
                {
                    // WITH ROLLBACK AFTER 10 SECONDS lets other sessions' open transactions run
                    // for up to 10 seconds before they are rolled back so the option can change.
                    string commandText =
                        string.Format(
                            "--ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;\r\nALTER DATABASE [{0}] SET READ_COMMITTED_SNAPSHOT {1} WITH ROLLBACK AFTER 10 SECONDS;\r\n--ALTER DATABASE [{0}] SET MUTLI_USER;\r\n"
                            , connection.Database.Replace("]", "]]"), readCommittedEnabled ? "ON" : "OFF");
                    using (DbCommand command = CreateCommand(commandText, connection, CommandType.Text, false))
                    {
                        ExecuteNonQueryNoErrorHandlingCore(command, true);
                    }
                }
            }

            // True means the current values were read and any needed ALTERs completed. It does not
            // mean an ALTER was actually needed.
            return true;
        }

        /// <summary>
        /// Determines if service broker is enabled for the database we're using.
        /// </summary>
        private bool ServiceBrokerConfigurationGet(out bool enabled)
        {
            enabled = false;

            using (DbConnection connection = CreateConnection())
            {
                using (DbCommand command = CreateCommand(
                    "select CAST(is_broker_enabled as bit) as Broker_Enabled from sys.Databases WHERE name = @databaseName;",
                    connection, CommandType.Text, false))
                {
                    CreateParameter(command, "databaseName", DbType.String, ParameterDirection.Input, 120,
                                    connection.Database);

                    DataSet sqlSettings = ExecuteQueryNoErrorHandling(command);

                    if ((sqlSettings == null) || (sqlSettings.Tables.Count == 0) ||
                        (sqlSettings.Tables[0].Rows.Count == 0))
                    {
                        return false; //could not read the settings at all
                    }

                    DataRow row = sqlSettings.Tables[0].Rows[0];
                    // is_broker_enabled is cast to bit in the query, so this unboxes as bool.
                    enabled = (bool)row["Broker_Enabled"];

                    return true;
                }
            }
        }

        /// <summary>
        /// Set the Service Broker configuration value for this database.
        /// </summary>
        private bool ServiceBrokerConfigurationSet(bool enable)
        {
            bool currentEnabled;

            if (!ServiceBrokerConfigurationGet(out currentEnabled))
            {
                return false; //could not get existing value for some reason
            }

            if (currentEnabled != enable)
            {
                if (!Log.SilentMode)
                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database",
                              "Changing database option - setting Enable_Broker on",
                              "The database currently doesn't have this option set.  We will attempt to enable it\r\nDatabase: {0}", m_ProviderSettings);

                //make sure we clear connections
                SqlConnection.ClearAllPools();

                using (DbConnection connection = CreateConnection())
                {
                    // ENABLE_BROKER or DISABLE_BROKER is chosen from the flag. The database name
                    // is escaped the same way as above.
                    string commandText = string.Format("ALTER DATABASE [{0}] SET {1};", connection.Database.Replace("]", "]]"),
                                                       enable ? "ENABLE_BROKER" : "DISABLE_BROKER");
                    using (DbCommand command = CreateCommand(commandText, connection, CommandType.Text, false))
                    {
                        ExecuteNonQueryNoErrorHandlingCore(command, true);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Creates a repository attribute
        /// </summary>
        private void RepositoryAttributeAdd(string attributeName, string caption, string description, string stringValue, int? numericValue, DateTime? dateTimeValue)
        {
            using (InterprocessLock dbLock = GetLock())
            {
                using (DbConnection connection = CreateConnection())
                {
                    // The parameter sizes below must match the procedure's declarations. Longer
                    // strings are cut to Size when the parameter is sent, for example a
                    // 60-character name becomes 50.
                    using (DbCommand command = CreateCommand("msp_RepositoryAttributeAdd", connection, CommandType.StoredProcedure, false))
                    {
                        CreateParameter(command, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);
                        CreateParameter(command, "i_strCaption", DbType.String, ParameterDirection.Input, 80, caption);
                        CreateParameter(command, "i_strDescription", DbType.String, ParameterDirection.Input, 1024, description);
                        CreateParameter(command, "i_strStringValue", DbType.String, ParameterDirection.Input, 1024, stringValue);
                        // Null is passed as null and not as DBNull.Value, so the procedure
                        // receives no value for these parameters.
                        CreateParameter(command, "i_intNumericValue", DbType.Int32, ParameterDirection.Input, null, numericValue.HasValue ? (object)numericValue.Value : null);
                        CreateParameter(command, "i_dtDateTimeValue", DbType.DateTime, ParameterDirection.Input, null, dateTimeValue.HasValue ? (object)dateTimeValue.Value : null);

                        //add the outputs via the helper method
                        AddErrorOutputParameters(command);

                        // ExecuteNonQuery in the base class is expected to reach
                        // ExecuteNonQueryCore, which is why the error output parameters are added
                        // first.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Updates a repository attribute
        /// </summary>
        private void RepositoryAttributeUpdate(string attributeName, string caption, string description, string stringValue, int? numericValue, DateTime? dateTimeValue)
        {
            using (InterprocessLock dbLock = GetLock())
            {
                using (DbConnection connection = CreateConnection())
                {
                    using (DbCommand command = CreateCommand("msp_RepositoryAttributeUpdate", connection, CommandType.StoredProcedure, false))
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        CreateParameter(command, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);
                        CreateParameter(command, "i_strCaption", DbType.String, ParameterDirection.Input, 80, caption);
                        CreateParameter(command, "i_strDescription", DbType.String, ParameterDirection.Input, 1024, description);
                        CreateParameter(command, "i_strStringValue", DbType.String, ParameterDirection.Input, 1024, stringValue);
                        CreateParameter(command, "i_intNumericValue", DbType.Int32, ParameterDirection.Input, null, numericValue.HasValue ? (object)numericValue.Value : null);
                        CreateParameter(command, "i_dtDateTimeValue", DbType.DateTime, ParameterDirection.Input, null, dateTimeValue.HasValue ? (object)dateTimeValue.Value : null);

                        //add the outputs via the helper method
                        AddErrorOutputParameters(command);

                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the specified attribute exists
        /// </summary>
        private bool RepositoryAttributeExists(string name)
        {
            bool exists;
            using (InterprocessLock dbLock = GetLock())
            {
                using (DbConnection connection = CreateConnection())
                {
                    using (DbCommand command = CreateCommand("msp_RepositoryAttributeExists", connection, CommandType.StoredProcedure, false))
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        CreateParameter(command, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, name);
                        // o_bExists is read back through ExecuteScalar<bool>. It must come back as
                        // a boolean or as DBNull, and DBNull reads as false.
                        CreateParameter(command, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        //add the outputs via the helper method
                        AddErrorOutputParameters(command);

                        exists = ExecuteScalar<bool>(command, "o_bExists");
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Gets the values for a specified attribute name
        /// </summary>
        private void RepositoryAttributeGet(string attributeName, out string caption, out string description, out string stringValue, out int? numericValue, out DateTime? dateTimeValue)
        {
            using (InterprocessLock dbLock = GetLock())
            {
                using (DbConnection connection = CreateConnection())
                {
                    using (DbCommand command = CreateCommand("msp_RepositoryAttributeGet", connection, CommandType.StoredProcedure, false))
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        CreateParameter(command, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);

                        // Output string parameters need an explicit Size, or SqlClient cannot size
                        // their buffers. These sizes match the input sizes used for Add and
                        // Update.
                        CreateParameter(command, "o_strCaption", DbType.String, ParameterDirection.Output, 80, null);
                        CreateParameter(command, "o_strDescription", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command, "o_strStringValue", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command, "o_intNumericValue", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_dtDateTimeValue", DbType.DateTime, ParameterDirection.Output, null, null);

                        //add the outputs via the helper method
                        AddErrorOutputParameters(command);

                        ExecuteNonQuery(command);

                        //get the outputs so we can return them
                        caption = (string)(command.Parameters["o_strCaption"].Value == DBNull.Value ? null : command.Parameters["o_strCaption"].Value);
                        description = (string)(command.Parameters["o_strDescription"].Value == DBNull.Value ? null : command.Parameters["o_strDescription"].Value);
                        // DBNull is mapped to null here, so the version and upgrade checks can
                        // rely on string.IsNullOrEmpty.
                        stringValue = (string)(command.Parameters["o_strStringValue"].Value == DBNull.Value ? null : command.Parameters["o_strStringValue"].Value);
                        // DBNull becomes a null int?. Any other value must already be a boxed int
                        // for this cast to succeed.
                        numericValue = (int?)(command.Parameters["o_intNumericValue"].Value == DBNull.Value ? null : command.Parameters["o_intNumericValue"].Value);
                        dateTimeValue = (DateTime?)(command.Parameters["o_dtDateTimeValue"].Value == DBNull.Value ? null : command.Parameters["o_dtDateTimeValue"].Value);
                    }
                }
            }
        }

        #endregion
    }
}
