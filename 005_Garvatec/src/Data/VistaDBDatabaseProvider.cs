/*
 * Implements a database provider over a single VistaDB file. It builds connections and commands;
 * opens, creates or converts the file; and handles compact, backup, restore, copy and
 * schema-version bookkeeping. The settings fix the file path, a sibling .bak path, an optional
 * legacy file name and one of two connection strings: single-user exclusive or multi-user pooled.
 * Many operations run inside GetLock, which is null in multi-user mode, and compact, backup,
 * restore, copy and legacy conversion first take a separate maintenance lock. The execute cores
 * share one pattern: ResetCommand opens the connection and clears three error outputs, the command
 * runs, a set error flag becomes an exception, and one retry is allowed, with VistaDB errors first
 * screened by RethrowTerminalVistaDBExceptions.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Runtime.Versioning;
using System.Threading;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.PostSharp;
using VistaDB.Diagnostic;
using VistaDB.DDA;
using VistaDB.Provider;

namespace Garvatec.Data
{
    /// <summary>
    /// Provider for a database using VistaDB with the Garvatec extensions.
    /// </summary>
    public class VistaDBDatabaseProvider : DatabaseProviderBase
    {
        #region Public Constants

        /// <summary>
        /// Default timeout in milliseconds to acquire a lock on a file.
        /// </summary>
        public const double FileLockTimeout = 2000.0;

        #endregion

        #region Private Fields

        /// <summary>
        /// Name handed to InterprocessLockManager for the ordinary lock in GetLock and reported in
        /// its lock exception; the maintenance lock uses the fixed name "Maintenance" instead.
        /// </summary>
        private readonly string m_MultiprocessLockName;

        /// <summary>
        /// The database path with ".bak" appended: Backup copies onto it, Restore swaps it back in,
        /// and CleanupBackup deletes it.
        /// </summary>
        private readonly string m_DatabaseBackupFileNamePath;
        /// <summary>
        /// Directory of the database file, used for the usability check in Open, as the location
        /// key for both inter-process locks, and to build the legacy file path.
        /// </summary>
        private readonly string m_DatabasePath;
        private readonly string m_DatabaseFileNamePath;
        private readonly string m_DatabaseFileName;

        private readonly string m_ConnectionString;

        private readonly VistaDBDatabaseProviderSettings m_ProviderSettings;

        /// <summary>
        /// Stays null unless the configured extension ends in vdb4; Open and ConvertLegacyDatabase
        /// treat null or empty as meaning there is no legacy file to look for.
        /// </summary>
        private readonly string m_LegacyDatabaseFileName  = null;

        /// <summary>
        /// Set true by Open once the version query returns a row, and set true again at the end of
        /// Backup and Restore; the reads and writes in this class go through SyncObject.
        /// </summary>
        private volatile bool m_IsOpen;

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Create a new store provider with the given settings.
        /// </summary>
        /// <param name="providerSettings">The settings for the database</param>
        /// <param name="loggingEnabled"></param>
        public VistaDBDatabaseProvider(DatabaseProviderSettingsBase providerSettings, bool loggingEnabled)
            : base(providerSettings, loggingEnabled)
        {
            // The cast requires VistaDB-specific settings; any other settings subtype throws
            // InvalidCastException here, before any field is assigned.
            m_ProviderSettings = (VistaDBDatabaseProviderSettings)providerSettings;

            m_MultiprocessLockName = m_ProviderSettings.MultiProcessLockName;
            m_DatabaseFileNamePath = m_ProviderSettings.DatabaseFileNamePath;
            // Example: a configured path "Repo/Index.vdb4" gives directory "Repo", file name
            // "Index.vdb4" and backup path "Repo/Index.vdb4.bak".
            m_DatabasePath         = Path.GetDirectoryName(m_DatabaseFileNamePath);
            m_DatabaseFileName     = Path.GetFileName(m_DatabaseFileNamePath);
            m_DatabaseBackupFileNamePath = m_DatabaseFileNamePath + ".bak";

            string extension = Path.GetExtension(m_DatabaseFileName);
            // Path.GetExtension keeps the dot, so ".vdb4" passes the EndsWith test and
            // "Index.vdb4" yields the legacy name "Index.vdb3". This is a bare file name that is
            // combined with the directory later. A file with no extension leaves the legacy name
            // null.
            if ((string.IsNullOrEmpty(extension) == false) && extension.EndsWith("vdb4"))
            {
                m_LegacyDatabaseFileName = Path.GetFileNameWithoutExtension(m_DatabaseFileName) + ".vdb3";
            }

            // The single-user default opens the file exclusively and without pooling, so access
            // from other processes is also governed by the inter-process lock GetLock takes.
            string connectionStringTemplate = "Open Mode=ExclusiveReadWrite;Pooling=false;Data Source='{0}'";

            // Multi-user mode switches to a shared, pooled connection; in this mode GetLock
            // returns no lock and the engine's own file sharing is relied on.
            if (m_ProviderSettings.MultiUserMode)
            {
                // The defaults for Min Pool Size and Max Pool Size work great for most cases but MultiUser can be multi-threaded
                // and that was getting bottlenecked.
                connectionStringTemplate = "Min Pool Size=1;Max Pool Size=50;Pooling=true;Open Mode=NonexclusiveReadWrite;Data Source='{0}'";
            }

            // The file path is placed inside single quotes as the Data Source. Formatting uses the
            // invariant culture, so the result does not depend on the thread's current culture.
            m_ConnectionString = string.Format(System.Globalization.CultureInfo.InvariantCulture, connectionStringTemplate, m_DatabaseFileNamePath);
        }

        /// <inheritdoc />
        public override string ProviderName
        {
            get
            {
                // Returns a fixed identifier that does not depend on the settings.
                return "Garvatec.Data.VistaDB;4.1.0.0";
            }
        }

        /// <summary>
        /// The provider settings used by this provider instance.
        /// </summary>
        public VistaDBDatabaseProviderSettings ProviderSettings
        {
            // The same settings object the constructor received, already cast to the VistaDB type.
            get { return m_ProviderSettings; }
        }

        /// <inheritdoc />
        public override bool SupportsCompact
        {
            // Compact below packs the file in place, so this reports true unconditionally.
            get { return true; }
        }

        /// <inheritdoc />
        public override bool SupportsBackup
        {
            // Backup copies to the .bak sibling and Restore swaps it back, so this reports true
            // unconditionally.
            get { return true; }
        }

        /// <inheritdoc />
        public override bool SupportsLock
        {
            // True even though GetLock returns null in multi-user mode.
            get { return true; }
        }

        /// <inheritdoc />
        public override bool IsOpen
        {
            get
            {
                bool returnValue;

                // Reading under SyncObject orders this read with the writes made under the same
                // lock. Open calls this getter while already holding SyncObject; a C# lock is
                // re-entrant on the same thread, so the nested lock does not block.
                lock (SyncObject)
                {
                    returnValue = m_IsOpen;
                }

                return returnValue;
            }
        }

        /// <inheritdoc />
        public override void Open(IDatabaseFactory databaseFactory)
        {
            // Holding SyncObject for the whole method means a second thread calling Open waits,
            // then sees IsOpen true and returns without creating or converting the file again.
            lock (SyncObject)
            {
                if (IsOpen)
                    return;

                bool createDatabase = false;

                // An unusable directory throws InvalidOperationException before any file is
                // created or any connection is made.
                if (PathManager.PathIsUsable(m_DatabasePath))
                {
                    //if db doesn't exist, try creating a new one
                    if (File.Exists(m_DatabaseFileNamePath) == false)
                    {
                        // createDatabase starts true only when the current-format file is missing.
                        // It is cleared when a legacy file is found, so a file already in the new
                        // format is neither created nor converted.
                        createDatabase = true;

                        //possibly upgrading an older version
                        if (string.IsNullOrEmpty(m_LegacyDatabaseFileName) == false)
                        {
                            string legacyPath = Path.Combine(m_DatabasePath, m_LegacyDatabaseFileName);
                            if (File.Exists(legacyPath))
                            {
                                // createDatabase is cleared after this call whatever
                                // ConvertLegacyDatabase returns. The conversion renames the legacy
                                // file to the configured name only when its pack succeeds.
                                ConvertLegacyDatabase();
                                createDatabase = false; //don't create db because the database now exists in the new format
                            }
                        }
                    }

                    if (createDatabase)
                    {
                        // The factory receives this provider and its settings, and runs before the
                        // first connection below is opened against the file.
                        databaseFactory.Create(this, m_ProviderSettings);
                    }
                }
                else
                {
                    throw new InvalidOperationException(string.Format("Unable to use the path {0} for the database.",
                                                                       m_DatabasePath));
                }

                // A fresh connection is opened here only to query and confirm the file, and it is
                // disposed at the end. In single-user mode pooling is off, so disposal releases it
                // rather than keeping it pooled.
                using (DbConnection cn = CreateConnection())
                {
                    cn.Open();

                    using (DbCommand cmd = CreateCommand("Select @@VERSION", cn, CommandType.Text))
                    {
                        using (DbDataReader reader = cmd.ExecuteReader())
                        {
                            // m_IsOpen becomes true only when the version query returns a row.
                            // With no row, Open returns without an exception and the provider
                            // still reports closed.
                            if (reader.Read())
                            {
                                // The engine version string is used only in the verbose log entry
                                // below.
                                string vistaDBVersion = reader.GetString(0);

                                if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Database", "Opening " + m_ProviderSettings.DatabaseType + " database", "Database: '{0}'\r\nDatabase provider information: {1}", m_ProviderSettings, vistaDBVersion);
                                }
                                // Runs a query on [database schema] through the base ExecuteSql
                                // after the version check. Any exception it throws escapes Open
                                // before m_IsOpen is set.
                                ExecuteSql("select * from [database schema] where typeid = 1;", false, false);

                                m_IsOpen = true;
                            }
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public override void Validate(ProgressMonitorStack progressMonitors)
        {
            //nothing to do at the moment, everything is based on metadata from the db
        }

        /// <inheritdoc />
        public override InterprocessLock GetLock(int timeout)
        {
            if (m_ProviderSettings.MultiUserMode) //if it's multiuser, the vista api will take care of locking the file in a mode safe for multiple users.
                return null;

            // Callers wrap this in using; C# accepts a null resource there, so each using
            // (GetLock()) block in this class does nothing in multi-user mode. Outside that mode a
            // null from the lock manager means the timeout expired, and it becomes a
            // RepositoryLockException, so callers never receive null.
            InterprocessLock processLock = null;

            processLock = InterprocessLockManager.Lock(this, m_DatabasePath, m_MultiprocessLockName, timeout);

            if (processLock == null)
            {
                throw new RepositoryLockException(m_DatabasePath, m_MultiprocessLockName, timeout, "Unable to lock database file.");
            }

            return processLock;
        }

        /// <inheritdoc />
        public override InterprocessLock GetBatchLock(int timeout)
        {
            // Batch work takes the same lock as ordinary work.
            return GetLock(timeout);
        }

        /// <inheritdoc />
        public override InterprocessLock GetMaintenanceLock(int timeout)
        {
            // Passing no caption means a failed acquisition is thrown without a warning log entry.
            return GetMaintenanceLock(timeout, null, null);
        }

        /// <summary>
        /// Gets the maintenance lock with the specified timeout and logs a failure if provided
        /// </summary>
        /// <param name="timeout">The timeout in MS</param>
        /// <param name="failureCaption">The caption for the log entry</param>
        /// <param name="failureDescription">The description for the log entry</param>
        /// <returns></returns>
        public InterprocessLock GetMaintenanceLock(int timeout, string failureCaption, string failureDescription)
        {
            // The lock is keyed on the database directory and the fixed name "Maintenance". Copy,
            // Compact, Backup and Restore take it before GetLock, always in that order.
            InterprocessLock maintenanceLock = InterprocessLockManager.Lock(this, m_DatabasePath, "Maintenance", timeout, true);

            if (maintenanceLock == null)
            {
                // The warning is written only when logging is enabled and a caption was given, but
                // the exception below is thrown on every failure.
                if (IsLoggingEnabled && (string.IsNullOrEmpty(failureCaption) == false))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Repository.Database", failureCaption, failureDescription);
                }

                throw new RepositoryLockException(m_DatabasePath, "Maintenance", timeout, "Unable to acquire maintenance lock.");
            }

            return maintenanceLock;
        }

        /// <inheritdoc />
        public override DataAdapter GetDataAdapter(string query)
        {
            // The adapter starts with no connection; FillDataTable attaches a fresh one for each
            // fill.
            return new VistaDBDataAdapter(query, (string)null);
        }

        /// <inheritdoc />
        public override void FillDataTable(DataAdapter adapter, DataTable dataTable)
        {
            // Only adapters built by this provider fit this cast. Each call creates, opens and
            // disposes its own connection under the ordinary lock, pointing the adapter's
            // SelectCommand at it just before Fill.
            VistaDBDataAdapter typedAdapter = (VistaDBDataAdapter)adapter;
            using (InterprocessLock lck = GetLock())
            {
                using (VistaDBConnection connection = (VistaDBConnection)CreateConnection())
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }

                    typedAdapter.SelectCommand.Connection = connection;

                    typedAdapter.Fill(dataTable);
                }
            }
        }

        /// <inheritdoc />
        public override DbConnection CreateConnection()
        {
            // Each call returns a new connection that is not yet open; the caller owns it and
            // disposes it, as every caller in this class does with using.
            return new VistaDBConnection(m_ConnectionString);
        }

        /// <inheritdoc />
        public override DbCommand CreateCommand(string commandText, DbConnection connection, CommandType commandType = CommandType.StoredProcedure, bool preventTimeout = false)
        {
            // The connection must be a VistaDBConnection. CommandType defaults to StoredProcedure,
            // so plain SQL, such as Open's version query, must pass CommandType.Text.
            return new VistaDBCommand(commandText, (VistaDBConnection)connection) { CommandType = commandType };
        }

        /// <inheritdoc />
        public override DbParameter CreateParameter(DataAdapter adapter, string name, DbType dbType, ParameterDirection direction, int? size = null, object value = null)
        {
            VistaDBDataAdapter typedAdapter = (VistaDBDataAdapter)adapter;

            // Adds the parameter to the adapter's SelectCommand, so the adapter must be a VistaDB
            // adapter.
            return CreateParameter(typedAdapter.SelectCommand, name, dbType, direction, size, value);
        }

        /// <inheritdoc />
        public override DbParameter CreateParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction, int? size = null, object value = null)
        {
            // The command creates the parameter itself. Size is set only when one is given, and
            // the parameter is both added to the command and returned. Example:
            // RepositoryAttributeGet declares "o_strCaption" with size 80 and reads its value back
            // after the call.
            VistaDBParameter param = (VistaDBParameter)command.CreateParameter();

            param.ParameterName = name;
            param.DbType = dbType;
            param.Direction = direction;
            param.Value = value;
            if (size != null)
            {
                param.Size = size.Value;
            }

            command.Parameters.Add(param);

            return param;
        }

        /// <inheritdoc />
        public override DbDataAdapter CreateDataAdapter(DbCommand command)
        {
            // The command must be a VistaDBCommand, or the cast throws.
            return new VistaDBDataAdapter((VistaDBCommand)command);
        }

        /// <inheritdoc />
        public override Exception CreateDatabaseException(Exception ex)
        {
            // The argument must be a VistaDBException, or the cast throws. Its ErrorId and message
            // carry over, and the original becomes the inner exception.
            return new GarvatecDatabaseException(((VistaDBException)ex).ErrorId, ex.Message, ex);
        }

        /// <summary>
        /// Changes the pagesize to a different value
        /// If not open, this method will open the database first
        /// </summary>
        /// <param name="newSize"></param>
        public void SetPageSize(int newSize)
        {
            // Unlike Compact, this takes no maintenance lock and no SyncObject, and a failed pack
            // is not retried.
            using (GetLock())
            {
                using (IVistaDBDDA myDDA = VistaDBEngine.Connections.OpenDDA())
                {
                    // Example: newSize 8 against a PageSize of 4 logs the change, closes the
                    // provider and packs. Equal sizes leave the database untouched and the
                    // provider open.
                    if (newSize != myDDA.PageSize)
                    {
                        if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database", "Changing database page size", "Database: '{0}'\r\nCurrent Page Size: {1}\r\nNew Page Size: {2}", m_DatabasePath, myDDA.PageSize, newSize);
                        }

                        //Close provider connection
                        Close();

                        // The pack rewrites the file in pages of the new size.
                        myDDA.PackDatabase(m_DatabaseFileNamePath, null, newSize, false, null);
                    }
                }
            }
        }

        /// <summary>
        /// Copy provider and associated database.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Must first close the database file. Calling Close() before calling copy provider.
        /// </remarks>
        public Stream Copy()
        {
            // The maintenance lock is taken first, then the ordinary lock, and the nested using
            // blocks release them in reverse. Close comes before the read so the file can be
            // opened with FileShare.None, which fails while another handle holds it.
            using (GetMaintenanceLock(DefaultMaintenanceLockTimeout, "Unable to copy database", "We were unable to get the maintenance lock on the database so we couldn't copy it"))
            {
                using (GetLock())
                {

                    if (Log.SilentMode == false)
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database", "Copying database file to a stream", "Database: '{0}'", m_DatabasePath);
                    }

                    Close();

                    byte[] fileBuffer;

                    //Copy and return index provider.
                    using (var databaseFile = new FileStream(m_DatabaseFileNamePath, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        // The whole file is read into one buffer sized from its length, and the
                        // returned MemoryStream wraps that buffer at position zero. Nothing here
                        // reopens the provider after Close.
                        fileBuffer = new byte[databaseFile.Length];
                        databaseFile.Read(fileBuffer, 0, (int)databaseFile.Length);
                    }

                    return new MemoryStream(fileBuffer);
                }
            }
        }

        /// <inheritdoc />
        public override bool Compact()
        {
            // The operation metric brackets the whole compact, including the lock wait and every
            // retry, between its start and end messages.
            using (CreateOperationMetric("CompactDatabase", "Compacting Index Database\r\nCompacting database at '{0}'",
                                         "Completed Index Database Compact Process\r\nFinished attempting to compact database at '{0}' (see previous message for success/failure)", m_DatabasePath))
            {
                using (GetMaintenanceLock(DefaultMaintenanceLockTimeout, "Unable to compact database", "We were unable to get the maintenance lock on the database so we couldn't compact it"))
                {
                    //we'll loop a few times give it a chance to realease, usually compact fails because something else had the file open
                    DateTimeOffset timeout = DateTimeOffset.Now.AddMilliseconds(FileLockTimeout);

                    bool success = false;
                    // Example: FileLockTimeout is 2000 ms and each failed attempt sleeps 150 ms.
                    // If attempts fail instantly they start at 0, 150, ... 1950 ms, fourteen in
                    // all, before the deadline ends the loop. The deadline is checked only before
                    // an attempt, so a slow attempt can finish after it.
                    while ((success == false) && (timeout > DateTimeOffset.Now))
                    {
                        try
                        {
                            if (IsLoggingEnabled)
                            {
                                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database", "Compacting database", "Database: '{0}'", m_DatabasePath);
                            }

                            // The ordinary lock and then SyncObject are held from Close through
                            // the pack. This serializes the compact with Open, Backup and Restore,
                            // which take SyncObject too.
                            using (GetLock())
                            {
                                lock (SyncObject) //we're closing things, so we need to be synchronous
                                {
                                    Close();  //have to close before you can compact

                                    //Get IVistaDBDDA Interface
                                    using (IVistaDBDDA myDDA = VistaDBEngine.Connections.OpenDDA())
                                    {
                                        // This pack takes no page size, unlike SetPageSize. Any
                                        // exception from Close or the pack falls into the catch
                                        // below, and the loop tries again until the deadline.
                                        myDDA.PackDatabase(m_DatabaseFileNamePath, null, false, null);
                                    }
                                }
                            }

                            if (IsLoggingEnabled)
                            {
                                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database", "Database Compact Successful", "Successfully Compacted database at '{0}'", m_DatabasePath);
                            }

                            success = true;
                        }
                        catch (Exception ex)
                        {
                            GC.KeepAlive(ex); //probably not required, but just in case some future compiler optimizes this away and messes up the string logging.
                            if (IsLoggingEnabled)
                            {
                                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Error attempting to Compact Database",
                                          "While attempting to compact the database at '{0}' an exception was thrown.  The database may be in use; compact will be reattempted until timeout at {1}", m_DatabasePath, timeout, ex.Message);
                            }

                            System.Threading.Thread.Sleep(150); //wait a good long time, compact fails repeatedly when spamming it.
                        }
                    }

                    // False means every attempt before the deadline threw. Failing to get the
                    // maintenance lock is not retried; it surfaces as a RepositoryLockException
                    // from GetMaintenanceLock.
                    return success;
                }
            }
        }

        /// <inheritdoc />
        public override bool Backup()
        {
            using (CreateOperationMetric("BackupDatabase", "Starting Database Backup\r\nA backup was requested for the repository index at '{0}'",
                                         "Completed Database Backup\r\nBackup completed for the repository index at '{0}'", m_DatabasePath))
            {
                // The order is the same as in Compact and Restore: operation metric, maintenance
                // lock, ordinary lock, then SyncObject.
                using (GetMaintenanceLock(DefaultMaintenanceLockTimeout, "Unable to backup database", "We were unable to get the maintenance lock on the database so we couldn't back it up"))
                {
                    using (GetLock())
                    {
                        //make sure we're at a reasonable db version to be exporting
                        lock (SyncObject)
                        {
                            // When open, the upgrade marker is cleared first, so the copied file
                            // does not record an upgrade in progress. A failure here is only
                            // recorded, and the backup goes on.
                            if (IsOpen)
                            {
                                try
                                {
                                    SetUpgradeMode(false);
                                }
                                catch (Exception ex)
                                {
                                    if (IsLoggingEnabled)
                                    {
                                        Log.RecordException(0, ex, null, "Loupe.Repository.Database", true);
                                    }
                                }
                            }

                            try
                            {
                                Close(); //have to close before you can copy

                                // Overwrite is true, so an earlier .bak file is replaced by this
                                // copy.
                                File.Copy(m_DatabaseFileNamePath, m_DatabaseBackupFileNamePath, true);

                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Database", "Database Backed Up", "The database for the repository index at '{0}' was backed up into file '{1}'", m_DatabasePath, m_DatabaseBackupFileNamePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Failed to Backup Database", "Unable to backup the database for the repository index at '{0}' due to an exception ({1}): {2}", m_DatabasePath, ex.GetType().FullName, ex.Message);
                                }

                                // The exception is logged and rethrown; the finally below still
                                // runs.
                                throw;
                            }
                            finally
                            {
                                lock (SyncObject)
                                {
                                    // The flag is set true whether the copy succeeded or threw,
                                    // without opening a connection. Open returns at once while
                                    // this flag is true.
                                    m_IsOpen = true;
                                }
                            }
                        }
                    }
                }
            }

            // Success is reported as true; failures surface as exceptions rather than false.
            return true;
        }

        /// <inheritdoc />
        public override bool Restore()
        {
            using (CreateOperationMetric("RestoreDatabase", "Starting Database Restore\r\nA database restore was requested for the repository index at '{0}'",
                                         "Completed Database Restore\r\nRestore completed for the repository index at '{0}'", m_DatabasePath))
            {
                using (GetMaintenanceLock(DefaultMaintenanceLockTimeout, "Unable to restore database", "We were unable to get the maintenance lock on the database so we couldn't restore it"))
                {
                    using (GetLock())
                    {
                        lock (SyncObject)  //we're closing things, so we need to be synchronous
                        {
                            if (IsLoggingEnabled)
                            {
                                Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Database", "Verifying the presence of a database backup", "Looking for a backup file at '{0}'", m_DatabaseBackupFileNamePath);
                            }

                            // A missing backup throws before the try, so the finally below, with
                            // its flag reset and compact, does not run in that case.
                            if (File.Exists(m_DatabaseBackupFileNamePath) == false)
                            {
                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database", "No database backup found.", null);
                                }

                                throw new GarvatecDatabaseException("No database backup available");
                            }

                            try
                            {
                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Database", "Closing the existing database", null);
                                }

                                Close();

                                //Move the .bak to make active
                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Database", "Replacing Active Index Database", "Original file: '{0}'\r\nReplacement file: '{1}'", m_DatabaseFileNamePath, m_DatabaseBackupFileNamePath);
                                }

                                //Erases the destination file and replaces it with new file
                                File.Replace(m_DatabaseBackupFileNamePath, m_DatabaseFileNamePath, null, true);

                                // File.Replace moves the .bak file over the active file, so the
                                // .bak no longer exists afterwards. A second Restore without a new
                                // Backup throws the no-backup exception above. The null
                                // backup-name argument means no copy of the replaced file is kept.
                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Database", "Database Restored", "The database for the repository index at '{0}' was restored from file '{1}'", m_DatabasePath, m_DatabaseBackupFileNamePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Failed to Restore Database",
                                              "Unable to restore the database for the repository index at '{0}' due to an exception ({1}): {2}", m_DatabasePath, ex.GetType().FullName, ex.Message);
                                }

                                throw;
                            }
                            finally
                            {
                                // This runs on success and on failure alike, after the exception
                                // has been logged. The flag is set without reconnecting and
                                // Compact runs while this method still holds its locks; Compact's
                                // boolean result is not used.
                                m_IsOpen = true;

                                // Need to compact the database file because the db header is out of sync with the actual db file
                                // Header says db file is 82MB and .bak/current file is 30MB and had to compact to manually fix
                                // Ideally we want to this within the main try catch above but this does an ExecuteSql which is throwing some non-terminal error
                                // So we'll just call this method separately
                                Compact();
                            }
                        }
                    }
                }
            }

            // Success is reported as true; failures surface as exceptions.
            return true;
        }

        /// <inheritdoc />
        public override bool CleanupBackup()
        {
            using (CreateOperationMetric("CleanupDatabaseBackup", "Cleaning up Database Backup\r\nRemoving any database backup for repostiory index at '{0}'",
                                         "Completed Cleaning up Database Backup\r\nCompleted removing any database backup for repostiory index at '{0}'", m_DatabasePath))
            {
                lock (SyncObject)
                {
                    // File.Delete does not throw for a file that is not there, so this returns
                    // true even with no backup present. Only SyncObject is taken here, not the
                    // inter-process locks.
                    File.Delete(m_DatabaseBackupFileNamePath);
                }
            }

            return true;
        }

        /// <summary>
        /// Converts the database schema from a legacy VistaDB format to the current format
        /// </summary>
        /// <returns></returns>
        public bool ConvertLegacyDatabase()
        {
            using (CreateOperationMetric("ConvertLegacyDatabase", "Converting Legacy Index Database\r\nCompacting database at '{0}'",
                                         "Completed Legacy Index Database Conversion Process\r\nFinished attempting to compact database at '{0}' (see previous message for success/failure)", m_DatabasePath))
            {
                using (GetMaintenanceLock(DefaultMaintenanceLockTimeout, "Unable to convert database", "We were unable to get the maintenance lock on the database so we couldn't convert it"))
                {
                    // Open calls this while already holding SyncObject; the lock is re-entrant on
                    // the same thread, so it does not block.
                    lock (SyncObject)
                    {
                        // A provider whose configured file does not end in vdb4 has no legacy
                        // name, so a direct call throws here before any file is touched.
                        if (string.IsNullOrEmpty(m_LegacyDatabaseFileName))
                        {
                            throw new InvalidOperationException("There is no legacy database file name for the current database so legacy conversion isn't possible");
                        }

                        //we'll loop a few times give it a chance to realease, usually compact fails because something else had the file open
                        string legacyFileNamePath = Path.Combine(m_DatabasePath, m_LegacyDatabaseFileName);
                        // This uses the same deadline arithmetic as Compact: 2000 ms and a 150 ms
                        // sleep allow at most fourteen instantly failing attempts.
                        DateTimeOffset timeout = DateTimeOffset.Now.AddMilliseconds(FileLockTimeout);

                        bool success = false;
                        while ((success == false) && (timeout > DateTimeOffset.Now))
                        {
                            try
                            {
                                //Get IVistaDBDDA Interface
                                using (IVistaDBDDA myDDA = VistaDBEngine.Connections.OpenDDA())
                                {
                                    // The legacy file is packed in place under its old name. The
                                    // rename to the configured name happens only after a
                                    // successful pack.
                                    myDDA.PackDatabase(legacyFileNamePath, null, false, null);
                                }

                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database", "Database Conversion Successful", "Successfully converted database at '{0}'", m_DatabasePath);
                                }

                                success = true;
                            }
                            catch (Exception ex)
                            {
                                GC.KeepAlive(ex); //probably not required, but just in case some future compiler optimizes this away and messes up the string logging.
                                if (IsLoggingEnabled)
                                {
                                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Error attempting to Convert Database",
                                              "While attempting to convert the database at '{0}' from VistaDB 3 to VistaDB 4 format an exception was thrown.  The database may be in use; compact will be reattempted until timeout at {1}", m_DatabasePath, timeout, ex.Message);
                                }

                                System.Threading.Thread.Sleep(150); //wait a good long time, compact fails repeatedly when spamming it.
                            }
                        }

                        if (success)
                        {
                            // Now rename to use the new file format
                            string newFileNamePath = Path.Combine(m_DatabasePath, m_DatabaseFileName);
                            // File.Move throws if the destination already exists. Open calls this
                            // only when the configured file is missing. On timeout the legacy file
                            // stays where it was and false is returned.
                            File.Move(legacyFileNamePath, newFileNamePath);
                        }

                        return success;
                    }
                }
            }
        }

        /// <summary>Put provider into upgrade mode if the provider type supports it.</summary>
        public override void SetUpgradeMode(bool inUpgradeMode)
        {
            // true stores the text "Upgrade in progress", and false stores null. GetUpgradeMode
            // tests for a non-empty value, so false clears the marker without deleting the
            // attribute.
            using (GetLock())
            {
                string upgradeInDriver = null;

                if (inUpgradeMode)
                {
                    upgradeInDriver = "Upgrade in progress";
                }

                // The first call creates the attribute and later calls overwrite it; the existence
                // check and the write are separate database calls.
                if (RepositoryAttributeExists("Schema_Upgrade") == false)
                {
                    RepositoryAttributeAdd("Schema_Upgrade",
                                              "Schema Upgrade In Progress",
                                              "Presence of a value for this attribute means the database is in the middle of a schema upgrade.",
                                              upgradeInDriver,
                                              null,
                                              null);
                }
                else
                {
                    RepositoryAttributeUpdate("Schema_Upgrade",
                                              "Schema Upgrade In Progress",
                                              "Presence of a value for this attribute means the database is in the middle of a schema upgrade.",
                                              upgradeInDriver,
                                              null,
                                              null);
                }
            }
        }

        /// <summary>Gets schema version</summary>
        public override Version GetVersion()
        {
            Version version = null;  // signal failure by returning null

            try
            {
                using (GetLock())
                {
                    if (RepositoryAttributeExists("Version"))
                    {
                        String caption;
                        String description;
                        string versionString;
                        int? unusedNumber;
                        DateTime? unusedDate;
                        RepositoryAttributeGet("Version", out caption, out description, out versionString, out unusedNumber, out unusedDate);

                        if (string.IsNullOrEmpty(versionString) == false)
                        {
                            // Example: a stored "2.1" yields Version 2.1. A missing attribute, an
                            // empty value, a string the Version constructor rejects, or any
                            // database error all end with Version 0.0.
                            version = new Version(versionString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed here so the caller receives 0.0, unlike
                // GetUpgradeMode, which rethrows.
                if (IsLoggingEnabled)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Unable to Determine Repository Version",
                              "There was an exception ({0}) while attempting to determine the version of the repository: {1}", ex.GetType().FullName, ex.Message);
                }
            }

            // any failure of any type including version not found signals that caller should stop upgrade process
            return version ?? new Version(0, 0);
        }

        /// <summary>Sets schema version</summary>
        public override void SetVersion(Version newVersion)
        {
            // The version is stored as newVersion.ToString(): Version(3, 1) becomes "3.1", which
            // GetVersion parses back to the same value. A null argument throws
            // NullReferenceException at ToString.
            using (GetLock())
            {
                if (RepositoryAttributeExists("Version"))
                {
                    RepositoryAttributeUpdate("Version",
                                              "Index Version",
                                              "The version number of the index database schema",
                                              newVersion.ToString(),
                                              null,
                                              null);
                }
                else
                {
                    RepositoryAttributeAdd("Version",
                                              "Index Version",
                                              "The version number of the index database schema",
                                              newVersion.ToString(),
                                              null,
                                              null);
                }
            }
        }

        /// <summary>Gets upgrade mode</summary>
        public override bool GetUpgradeMode()
        {
            // A missing attribute means not in upgrade mode, and any non-empty stored value means
            // in upgrade mode.
            bool inUpgradeMode = false;

            try
            {
                using (GetLock())
                {
                    if (RepositoryAttributeExists("Schema_Upgrade"))
                    {
                        String caption;
                        String description;
                        String upgradeMode;
                        int? unusedNumber;
                        DateTime? unusedDate;

                        RepositoryAttributeGet("Schema_Upgrade", out caption, out description, out upgradeMode, out unusedNumber, out unusedDate);

                        inUpgradeMode = (string.IsNullOrEmpty(upgradeMode) == false);
                    }
                }
            }
            catch (Exception ex)
            {
                if (IsLoggingEnabled)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Unable to get upgrade mode", "While attempting to verify the upgrade mode in the database an exception was thrown:\r\n{0}", ex.Message);
                }

                // Errors are logged and then rethrown, so a caller never mistakes a failed read
                // for false.
                throw;
            }

            return inUpgradeMode;
        }

        #endregion

        #region Private Methods and Properties

        /// <inheritdoc />
        protected override void OnClose()
        {
            // The pool is cleared under the ordinary lock. The throwaway connection is never
            // opened; it only identifies the pool by the shared connection string.
            using (GetLock())
            {

                //close the connection if one is open
                using (VistaDBConnection cn = new VistaDBConnection(m_ConnectionString))
                {
                    VistaDBConnection.ClearPool(cn);
                }
            }
        }

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // This clears the same pool as OnClose, but without taking the inter-process lock.
            using (VistaDBConnection cn = new VistaDBConnection(m_ConnectionString))
            {
                VistaDBConnection.ClearPool(cn);
            }
        }

        /// <inheritdoc />
        protected override string GenerateConnectionDescription(DbConnection connection)
        {
            // The cast requires a VistaDBConnection; the text lists its database, open mode,
            // state, isolated-storage flag and server version.
            VistaDBConnection providerConnection = (VistaDBConnection)connection;

            return string.Format("Connection:\r\nDatabase: {0}\r\nOpen Mode: {1}\r\nCurrent State: {2}\r\nIn Isolated Storage: {3}\r\nEngine Version: {4}\r\n",
                                 providerConnection.Database, providerConnection.OpenMode, providerConnection.State, providerConnection.IsolatedStorage, providerConnection.ServerVersion);
        }

        /// <inheritdoc />
        protected override void ExecuteQueryCore(DbCommand command, DbDataAdapter adapter, DataSet dataset, bool inRetry)
        {
            // Each catch below allows exactly one retry: the first failure recurses with inRetry
            // true, and a failure during that retry escapes. Example: a NullReferenceException on
            // the first Fill is logged and the method reruns; a second one escapes unchanged.
            try
            {
                ResetCommand(command);

                // The command text is passed to Fill as the DataSet table name.
                adapter.Fill(dataset, command.CommandText);

                //error output
                bool error = (bool)command.Parameters["o_bError"].Value;
                // ResetCommand set the flag to false before the call, so true here was produced by
                // the executed command; its message and code become the thrown exception.
                if (error)
                {
                    string errorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                    int errorCode = (int)command.Parameters["o_intErrCode"].Value;
                    throw new GarvatecDatabaseException(errorCode, errorMessage, null);
                }
            }
            catch (NullReferenceException ex)
            {
                if (inRetry)
                    throw;

                LogRetryDatabaseException(command, ex);

                // The retry reuses the same command, adapter and dataset; ResetCommand reopens the
                // connection if needed and clears the error outputs again.
                ExecuteQueryCore(command, adapter, dataset, true);
            }
            catch (InvalidOperationException ex)
            {
                if (inRetry)
                    throw;

                LogRetryDatabaseException(command, ex);

                ExecuteQueryCore(command, adapter, dataset, true);
            }
            catch (VistaDBException ex)
            {
                // On the retry a VistaDB error is wrapped and thrown without the retryable check,
                // so at most one compact-and-retry happens per call.
                if (inRetry)
                {
                    throw new GarvatecDatabaseException(ex.ErrorId, ex.Message, ex);
                }

                // This returns normally only for the retryable error, after its compact; every
                // other VistaDB error is thrown from inside the call, so the recursion below runs
                // only in that case.
                RethrowTerminalVistaDBExceptions((VistaDBCommand)command, ex);

                ExecuteQueryCore(command, adapter, dataset, true);
            }
        }

        /// <inheritdoc />
        protected override DataSet ExecuteQueryNoErrorHandlingCore(DbCommand command, DbDataAdapter adapter, DataSet dataset)
        {
            // The connection is opened if needed, and Fill runs without error outputs, retries or
            // exception translation.
            if (command.Connection.State != ConnectionState.Open)
            {
                command.Connection.Open();
            }

            // With no table name, Fill uses the adapter's default table name.
            adapter.Fill(dataset);

            return dataset;
        }

        /// <inheritdoc />
        protected override void ExecuteNonQueryCore(DbCommand command, bool inRetry)
        {
            try
            {
                ResetCommand(command);

                // This follows the same reset, execute, flag-check and one-retry pattern as
                // ExecuteQueryCore, with ExecuteNonQuery in place of Fill.
                command.ExecuteNonQuery();

                //error output
                bool error = (bool)command.Parameters["o_bError"].Value;
                if (error)
                {
                    string errorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                    int errorCode = (int)command.Parameters["o_intErrCode"].Value;
                    throw new GarvatecDatabaseException(errorCode, errorMessage, null);
                }
            }
            catch (NullReferenceException ex)
            {
                if (inRetry)
                    throw;

                LogRetryDatabaseException(command, ex);

                ExecuteNonQueryCore(command, true);
            }
            catch (InvalidOperationException ex)
            {
                if (inRetry)
                    throw;

                LogRetryDatabaseException(command, ex);

                ExecuteNonQueryCore(command, true);
            }
            catch (VistaDBException ex)
            {
                if (inRetry)
                {
                    throw new GarvatecDatabaseException(ex.ErrorId, ex.Message, ex);
                }

                RethrowTerminalVistaDBExceptions((VistaDBCommand)command, ex);

                ExecuteNonQueryCore(command, true);
            }
        }

        /// <inheritdoc />
        protected override void ResetCommand(DbCommand command)
        {
            if (command.Connection.State != ConnectionState.Open)
            {
                command.Connection.Open();
            }

            // Checking the state again after Open turns a connection that stays closed into an
            // ApplicationException. That type is not among the exception types the execute cores
            // retry.
            if (command.Connection.State != ConnectionState.Open)
            {
                throw new ApplicationException("Connection is unexpectedly not open.");
            }

            // The command must already hold these three output parameters; the commands built
            // below add them with AddErrorOutputParameters. Resetting them means values left from
            // an earlier run of the same command, as in a retry, are not read as a new error.
            command.Parameters["o_bError"].Value = false;
            command.Parameters["o_strErrorMessage"].Value = null;
            command.Parameters["o_intErrCode"].Value = 0;

        }

        /// <inheritdoc />
        protected override void ExecuteNonQueryNoErrorHandlingCore(DbCommand command, bool inRetry)
        {
            try
            {
                // This has the same open check and one-retry pattern as ExecuteNonQueryCore but
                // never touches the error outputs, so it fits commands that do not declare them.
                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                }

                if (command.Connection.State != ConnectionState.Open)
                {
                    throw new ApplicationException("Connection is unexpectedly not open.");
                }

                command.ExecuteNonQuery();
            }
            catch (NullReferenceException ex)
            {
                if (inRetry)
                    throw;

                LogRetryDatabaseException(command, ex);

                ExecuteNonQueryNoErrorHandlingCore(command, true);
            }
            catch (InvalidOperationException ex)
            {
                if (inRetry)
                    throw;

                LogRetryDatabaseException(command, ex);

                ExecuteNonQueryNoErrorHandlingCore(command, true);
            }
            catch (VistaDBException ex)
            {
                if (inRetry)
                {
                    throw new GarvatecDatabaseException(ex.ErrorId, ex.Message, ex);
                }

                RethrowTerminalVistaDBExceptions((VistaDBCommand)command, ex);

                ExecuteNonQueryNoErrorHandlingCore(command, true);
            }
        }

        /// <inheritdoc />
        protected override T ExecuteScalarCore<T>(DbCommand command, string paramName, bool inRetry)
        {
            T returnValue;

            try
            {
                ResetCommand(command);

                // The result is read from a named output parameter, not from a result set, so the
                // command runs through ExecuteNonQuery.
                command.ExecuteNonQuery();

                //error output
                bool error = (bool)command.Parameters["o_bError"].Value;
                if (error)
                {
                    string errorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                    int errorCode = (int)command.Parameters["o_intErrCode"].Value;
                    throw new GarvatecDatabaseException(errorCode, errorMessage, null);
                }

                // DBNull becomes default(T): false for bool, so an o_bExists left null reads as
                // false. A non-null value of another type fails the cast to T, and that exception
                // is not retried.
                if (command.Parameters[paramName].Value == DBNull.Value)
                {
                    returnValue = default(T);
                }
                else
                {
                    returnValue = (T)command.Parameters[paramName].Value;
                }
            }
            catch (NullReferenceException ex)
            {
                if (inRetry)
                    throw;

                LogRetryDatabaseException(command, ex);

                // The retried call's value becomes this call's result.
                returnValue = ExecuteScalarCore<T>(command, paramName, true);
            }
            catch (InvalidOperationException ex)
            {
                if (inRetry)
                    throw;

                LogRetryDatabaseException(command, ex);

                returnValue = ExecuteScalarCore<T>(command, paramName, true);
            }
            catch (VistaDBException ex)
            {
                if (inRetry)
                {
                    throw new GarvatecDatabaseException(ex.ErrorId, ex.Message, ex);
                }

                RethrowTerminalVistaDBExceptions((VistaDBCommand)command, ex);

                returnValue = ExecuteScalarCore<T>(command, paramName, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Examines the VistaDB exception object and rethrows it if it represents one of the more critical errors.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="ex"></param>
        private void RethrowTerminalVistaDBExceptions(VistaDBCommand command, VistaDBException ex)
        {
            // A VistaDB error 455 anywhere in the exception's inner chain makes this return
            // quietly after closing the connection and compacting, so the caller runs the command
            // once more with inRetry set. Any other error is logged and rethrown as a
            // GarvatecDatabaseException. A failed compact is only logged, and the retry still
            // happens.
            bool executeRetry = false;

            //Error 455 Row cannot be located for updating means that our optimistic concurrency is in conflict with another single user writer.  The fix for this
            // is to compact the database (which forces us to lock it).  After the compact, we should execute the command again.
            Exception current = ex;
            // The walk follows InnerException to the end of the chain. Example: an outer
            // VistaDBException with another id that wraps one carrying 455 still counts as
            // retryable.
            while (current != null)
            {
                VistaDBException vistaCurrent = current as VistaDBException;
                if ((vistaCurrent != null) && (vistaCurrent.ErrorId == 455))
                {
                    executeRetry = true;
                    break;
                }

                current = current.InnerException;
            }

            if (executeRetry)
            {
                // The command's own connection is closed before Compact because Compact's pack
                // needs the file closed. Compact reports failure by returning false, and only
                // exceptions reach the catch below.
                if (Log.SilentMode == false)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Retryable VistaDB Exception detected (concurrency error)", 
                              "While performing a database call a concurrency error was detected.  we'll compact the database and retry it.\r\nCommand: {0}\r\nException: {1}", command.CommandText, ex.Message);
                }

                //lets see if we can fix it
                try
                {
                    //close the connection
                    command.Connection.Close();

                    //compact the database to update the lock state
                    Compact();
                }
                catch (Exception compactEx)
                {
                    if (Log.SilentMode == false)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, compactEx, "Loupe.Repository.Database", "Unable to repair concurrency error by compacting database", "We were attempting to compact the database to resolve a concurrency error and instead an exception was thrown.  We'll hope for the best.\r\nException: {0}", ex.Message);
                    }
                }
            }
            else
            {
                // Other errors are logged with their command and thrown wrapped, keeping the
                // ErrorId of the outermost exception.
                LogDatabaseException(command, ex);

                throw new GarvatecDatabaseException(ex.ErrorId, ex.Message, ex);
            }
        }

        #region Backward Compatibility

        /// <summary>
        /// Adds a new metadata attribute to the *legacy* repository database.
        /// </summary>
        private void RepositoryAttributeAdd(string attributeName, string caption, string description, string stringValue, int? numericValue, DateTime? dateTimeValue)
        {
            // The parameters are declared with sizes 50, 80, 1024 and 1024, the same as in Update
            // and Get. CreateCommand's default makes this a stored procedure call, and null
            // numeric or date values are passed as a null object.
            using (GetLock())
            {
                using (DbConnection cn = CreateConnection())
                {
                    using (DbCommand cmd = CreateCommand("msp_RepositoryAttributeAdd", cn))
                    {
                        CreateParameter(cmd, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);
                        CreateParameter(cmd, "i_strCaption", DbType.String, ParameterDirection.Input, 80, caption);
                        CreateParameter(cmd, "i_strDescription", DbType.String, ParameterDirection.Input, 1024, description);
                        CreateParameter(cmd, "i_strStringValue", DbType.String, ParameterDirection.Input, 1024, stringValue);
                        CreateParameter(cmd, "i_intNumericValue", DbType.Int32, ParameterDirection.Input, value: numericValue.HasValue ? numericValue.Value : (object)null);
                        CreateParameter(cmd, "i_dtDateTimeValue", DbType.DateTime, ParameterDirection.Input, value: dateTimeValue.HasValue ? dateTimeValue.Value : (object)null);

                        // The error outputs must be added before execution, because the execute
                        // cores in this class reset and read them by name.
                        AddErrorOutputParameters(cmd);

                        ExecuteNonQuery(cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Updates a metadata attribute in the *legacy* repository database.
        /// </summary>
        private void RepositoryAttributeUpdate(string attributeName, string caption, string description, string stringValue, int? numericValue, DateTime? dateTimeValue)
        {
            // This passes the same parameter list as RepositoryAttributeAdd to the update
            // procedure.
            using (GetLock())
            {
                using (DbConnection cn = CreateConnection())
                {
                    using (DbCommand cmd = CreateCommand("msp_RepositoryAttributeUpdate", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        CreateParameter(cmd, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);
                        CreateParameter(cmd, "i_strCaption", DbType.String, ParameterDirection.Input, 80, caption);
                        CreateParameter(cmd, "i_strDescription", DbType.String, ParameterDirection.Input, 1024, description);
                        CreateParameter(cmd, "i_strStringValue", DbType.String, ParameterDirection.Input, 1024, stringValue);
                        CreateParameter(cmd, "i_intNumericValue", DbType.Int32, ParameterDirection.Input, value: numericValue.HasValue ? numericValue.Value : (object)null);
                        CreateParameter(cmd, "i_dtDateTimeValue", DbType.DateTime, ParameterDirection.Input, value: dateTimeValue.HasValue ? dateTimeValue.Value : (object)null);

                        AddErrorOutputParameters(cmd);

                        ExecuteNonQuery(cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if a attribute with the specified name exists in the repository.
        /// </summary>
        /// <returns></returns>
        private bool RepositoryAttributeExists(string name)
        {
            bool returnResult;

            using (GetLock())
            {
                using (DbConnection cn = CreateConnection())
                {
                    using (DbCommand cmd = CreateCommand("msp_RepositoryAttributeExists", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        CreateParameter(cmd, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, name);
                        // o_bExists is declared without a size. A DBNull result reads as false
                        // through default(bool) in ExecuteScalarCore.
                        CreateParameter(cmd, "o_bExists", DbType.Boolean, ParameterDirection.Output);

                        AddErrorOutputParameters(cmd);

                        returnResult = ExecuteScalar<bool>(cmd, "o_bExists");
                    }
                }
            }
            return returnResult;
        }

        /// <summary>Reads a metadata attribute in the repository.</summary>
        private void RepositoryAttributeGet(string attributeName, out string caption, out string description, out string stringValue, out int? numericValue, out DateTime? dateTimeValue)
        {
            using (GetLock())
            {
                using (DbConnection cn = CreateConnection())
                {
                    using (DbCommand cmd = CreateCommand("msp_RepositoryAttributeGet", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // A missing attribute is not detected here; GetVersion and GetUpgradeMode
                        // call RepositoryAttributeExists first.
                        CreateParameter(cmd, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);
                        CreateParameter(cmd, "o_strCaption", DbType.String, ParameterDirection.Output, 80);
                        CreateParameter(cmd, "o_strDescription", DbType.String, ParameterDirection.Output, 1024);
                        CreateParameter(cmd, "o_strStringValue", DbType.String, ParameterDirection.Output, 1024);
                        CreateParameter(cmd, "o_intNumericValue", DbType.Int32, ParameterDirection.Output);
                        CreateParameter(cmd, "o_dtDateTimeValue", DbType.DateTime, ParameterDirection.Output);

                        AddErrorOutputParameters(cmd);

                        // The output parameters are read only after this call returns, once the
                        // procedure has filled them.
                        ExecuteNonQuery(cmd);

                        // Every output maps DBNull to null.
                        caption = (string)(cmd.Parameters["o_strCaption"].Value == DBNull.Value ? null : cmd.Parameters["o_strCaption"].Value);
                        description = (string)(cmd.Parameters["o_strDescription"].Value == DBNull.Value ? null : cmd.Parameters["o_strDescription"].Value);
                        stringValue = (string)(cmd.Parameters["o_strStringValue"].Value == DBNull.Value ? null : cmd.Parameters["o_strStringValue"].Value);
                        // When not DBNull, the numeric output must be an int and the date output a
                        // DateTime, or these casts throw.
                        numericValue = (int?)(cmd.Parameters["o_intNumericValue"].Value == DBNull.Value ? null : cmd.Parameters["o_intNumericValue"].Value);
                        dateTimeValue = (DateTime?)(cmd.Parameters["o_dtDateTimeValue"].Value == DBNull.Value ? null : cmd.Parameters["o_dtDateTimeValue"].Value);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
