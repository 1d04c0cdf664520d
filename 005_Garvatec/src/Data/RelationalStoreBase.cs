using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Ionic.Zlib;

namespace Garvatec.Data
{
    /// <summary>
    /// Common base class for a relational data store backing a repository
    /// </summary>
    public abstract class RelationalStoreBase : IDisposable
    {
        private const string LogCategory = "Loupe.Repository.Database";

        private readonly object m_Lock = new object();
        private readonly DatabaseProviderSettingsBase m_ProviderSettings;

        private DatabaseBase m_Database;
        private bool m_Disposed;
        private bool m_LoggingEnabled;

        /// <summary>
        /// Create a new instance of the this stucture with the given settings
        /// </summary>
        /// <param name="providerSettings"></param>
        /// <param name="loggingEnabled"></param>
        protected RelationalStoreBase(DatabaseProviderSettingsBase providerSettings, bool loggingEnabled)
        {
            m_ProviderSettings = providerSettings;
            m_LoggingEnabled = loggingEnabled;
        }

        /// <summary>
        /// A factory that creates the provider, database, and upgrade manager settings
        /// </summary>
        protected abstract IDatabaseFactory DatabaseFactory { get; }

        /// <summary>
        /// Called when the provider has been opened to allow derived types to open and assemble a database
        /// </summary>
        /// <param name="openProvider"></param>
        /// <returns></returns>
        protected abstract DatabaseBase OnOpenDatabase(DatabaseProviderBase openProvider);

        /// <summary>
        /// Returns a string that describes this repository
        /// </summary>
        /// <returns>A host/service name /environment string</returns>
        public override string ToString()
        {
            return m_ProviderSettings.ToString();
        }

        /// <summary>
        /// Releases managed code and unmanaged resources held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Get a lock that grants exclusive maintenance access to the database
        /// </summary>
        public InterprocessLock GetMaintenanceLock()
        {
            return Database.Provider.GetMaintenanceLock();
        }

        /// <summary>
        /// Get a lock for querying the database
        /// </summary>
        public InterprocessLock GetQueryLock()
        {
            return Database.GetLock();
        }

        /// <summary>
        /// Compact the database if the provider supports it
        /// </summary>
        /// <returns>True if the database was compacted</returns>
        public bool CompactDatabase()
        {
            // Compact is called only when the provider says it supports compacting, thanks to the
            // && short-circuit.
            return Database.Provider.SupportsCompact && Database.Provider.Compact();
        }

        /// <summary>
        /// Upgrade the database to the latest version
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <returns>The results of the upgrade</returns>
        public DatabaseUpgradeEventArgs UpgradeDatabase(ProgressMonitorStack progressMonitors)
        {
            // When logging is disabled, CreateOperationMetric returns null. A using statement
            // accepts a null resource and skips its Dispose, so the upgrade still runs without a
            // metric.
            using (CreateOperationMetric("UpgradeDatabase", "Verifying Relational Store Upgrade Status\r\nStarting to verify the version of the relational store at '{0}'",
                "Completed Relational Store Upgrade\r\nCompleted verifying the version of the relational store at '{0}'", m_ProviderSettings.TechnicalDescription))
            {
                // The maintenance lock is taken before the query lock, and both are released in
                // reverse order. Other code that takes both locks should use the same order to
                // avoid lock-order deadlocks.
                using (GetMaintenanceLock())
                {
                    using (GetQueryLock())
                    {
                        DatabaseUpgradeManagerBase upgradeManager = DatabaseFactory.UpgradeManager(m_ProviderSettings, Database);
                        return upgradeManager.Upgrade(progressMonitors);
                    }
                }
            }
        }

        /// <summary>
        /// Compact the database and perform any additional repairs
        /// </summary>
        public void Repair()
        {
            try
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Starting Relational Store Repair",
                    "Starting the repair process on the relational store at '{0}'", m_ProviderSettings.TechnicalDescription);
                // Unlike CompactDatabase, this calls Compact without checking SupportsCompact. Any
                // exception from it, or from OnRepairDatabase, is logged as a warning and
                // swallowed, so callers cannot tell whether the repair succeeded.
                Database.Provider.Compact();
                OnRepairDatabase();
                Log.Write(LogMessageSeverity.Information, LogCategory, "Relational Store Repair Complete",
                    "Completed the repair process on the relational store at '{0}'", m_ProviderSettings.TechnicalDescription);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogCategory, "Unable to Perform Relational Store Repair",
                    "Unable to complete repository repair successfully due to an exception: {0}", ex);
            }
        }

        /// <summary>
        /// Indicates whether logging is enabled for this store
        /// </summary>
        public bool IsLoggingEnabled
        {
            get { return m_LoggingEnabled; }
            set
            {
                m_LoggingEnabled = value;
                // When the database is not open yet, only the field changes. The new value reaches
                // the provider when Open passes m_LoggingEnabled to CreateProvider.
                if (m_Database != null)
                {
                    m_Database.IsLoggingEnabled = m_LoggingEnabled;
                    m_Database.Provider.IsLoggingEnabled = m_LoggingEnabled;
                }
            }
        }

        /// <summary>
        /// Indicates whether the database is open
        /// </summary>
        public bool IsOpen
        {
            get { return m_Database != null; }
        }

        /// <summary>
        /// Indicates whether the database is at the latest version
        /// </summary>
        public bool IsCurrentVersion
        {
            get
            {
                // Each version property opens the database lazily and builds a fresh upgrade
                // manager, so every read asks the upgrade manager for the versions again.
                EnsureInitialized();
                DatabaseUpgradeManagerBase upgradeManager = DatabaseFactory.UpgradeManager(m_ProviderSettings, Database);
                return upgradeManager.LatestVersion == upgradeManager.CurrentVersion;
            }
        }

        /// <summary>
        /// Indicates whether the database is newer than the latest supported version
        /// </summary>
        public bool IsNewerVersion
        {
            get
            {
                EnsureInitialized();
                DatabaseUpgradeManagerBase upgradeManager = DatabaseFactory.UpgradeManager(m_ProviderSettings, Database);
                return upgradeManager.LatestVersion < upgradeManager.CurrentVersion;
            }
        }

        /// <summary>
        /// Indicates whether the database is older than the latest supported version
        /// </summary>
        public bool IsOlderVersion
        {
            get
            {
                EnsureInitialized();
                DatabaseUpgradeManagerBase upgradeManager = DatabaseFactory.UpgradeManager(m_ProviderSettings, Database);
                return upgradeManager.LatestVersion > upgradeManager.CurrentVersion;
            }
        }

        /// <summary>
        /// The latest supported database version
        /// </summary>
        public Version LatestVersion
        {
            get
            {
                EnsureInitialized();
                DatabaseUpgradeManagerBase upgradeManager = DatabaseFactory.UpgradeManager(m_ProviderSettings, Database);
                return upgradeManager.LatestVersion;
            }
        }

        /// <summary>
        /// Referenced by <see cref="Dispose()"/> and releases managed code and unmanaged resources held by this object.
        /// </summary>
        /// <param name="releaseManaged">True to release managed resources</param>
        protected virtual void Dispose(bool releaseManaged)
        {
            // The flag is set before closing, so any EnsureInitialized that gets m_Lock after this
            // point throws instead of lazily reopening the database that is about to be closed.
            m_Disposed = true;

            if (releaseManaged)
                CloseDatabase();
        }

        /// <summary>
        /// Get the settings used to open the database provider
        /// </summary>
        protected DatabaseProviderSettingsBase ProviderSettings
        {
            get { return m_ProviderSettings; }
        }

        /// <summary>
        /// Gets the Database object, opening it if it isn't already opened.
        /// </summary>
        /// <remarks>This property opens the database if it isn't already opened.</remarks>
        protected DatabaseBase Database
        {
            get
            {
                //we need to cache our return value in the event that close database or a dispose happens on another thread.
                DatabaseBase toReturn;
                // The value is copied to a local under the lock, so a CloseDatabase on another
                // thread after the lock is released cannot null the reference before it is
                // returned. The caller may still get a database that has just been closed.
                lock (m_Lock)
                {
                    //ensure that we are initialized.
                    EnsureInitialized();
                    toReturn = m_Database;
                }

                return toReturn;
            }
        }

        /// <summary>
        /// Aggregates all change events on the component object of this index.
        /// </summary>
        /// <param name="action"></param>
        protected virtual void OnCollectionChanged(CollectionChangeAction action)
        {
            // The handler is copied to a local so that an unsubscribe on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            CollectionChangeEventHandler temp = CollectionChanged;
            if (temp != null)
                temp(this, new CollectionChangeEventArgs(action, null));
        }

        /// <summary>
        /// Called during a repair to allow derived types to perform additional repairs
        /// </summary>
        protected virtual void OnRepairDatabase()
        {
        }

        /// <summary>
        /// Creates a metric that represents an operation performed on the index
        /// </summary>
        private OperationMetric CreateOperationMetric(string operationName, string startMessage, string endMessage, params object[] args)
        {
            // Returning null here is intended: callers wrap the result in using, which tolerates
            // null.
            if (m_LoggingEnabled == false)
                return null; //just don't create the metric at all if we're not logging.

            return new OperationMetric(LogCategory, operationName, startMessage, endMessage, args);
        }

        /// <summary>
        /// Create a database from a stream. 
        /// </summary>
        /// <param name="databaseFileNamePath"></param>
        /// <param name="stream"></param>
        /// <param name="isCompressed">Whether the stream is compressed or not</param>
        /// <remarks>The database will deleted first if it exists so you should be intentional about this behavior.</remarks>
        protected void CreateDatabaseFromStream(string databaseFileNamePath, Stream stream, bool isCompressed)
        {
            // Reading Length throws NotSupportedException on a stream that cannot seek. That
            // happens here before anything is written to disk.
            if (stream.Length == 0)
                throw new ArgumentException("The provide stream is empty or not seekable", "stream");

            // The caller's stream is disposed when this method returns, including when
            // decompression or the file write throws. Callers must not use it afterwards.
            using (Stream outerStream = stream)
            {
                //Always create a new database
                if (isCompressed)
                {
                    // leaveOpen is true, so disposing the GZipStream does not close the input, and
                    // the outer using stays the only owner of the stream.
                    using (GZipStream zippedStream = new GZipStream(stream, CompressionMode.Decompress, true))
                    {
                        // FileMode.Create truncates an existing file at this path, and
                        // FileShare.None fails if another process holds it open. Nothing is
                        // deleted first when the stream is empty.
                        using (FileStream writer = new FileStream(databaseFileNamePath, FileMode.Create, FileAccess.Write,
                            FileShare.None, 1024))
                        {
                            byte[] buffer = new byte[16384];
                            int bytes;
                            // Read returns 0 only at the end of the decompressed data, so the loop
                            // copies the whole payload in chunks of up to 16384 bytes, and the
                            // last chunk may be shorter.
                            while ((bytes = zippedStream.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                writer.Write(buffer, 0, bytes);
                            }

                            // flush both streams
                            zippedStream.Flush();
                            writer.Flush();
                        }
                    }
                }
                else
                {
                    using (FileStream writer = new FileStream(databaseFileNamePath, FileMode.Create, FileAccess.Write,
                        FileShare.None, 1024))
                    {
                        // read from the stream and write it to the file in up to 16K chunks
                        byte[] buffer = new byte[16384];
                        int bytes;
                        while ((bytes = stream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            writer.Write(buffer, 0, bytes);
                        }

                        // flush the file
                        writer.Flush();
                    }
                }
            } //dispose the input stream now
        }

        /// <summary>
        /// Executes a new statement in an open provider
        /// </summary>
        /// <param name="provider">The provider to execute the statement against</param>
        /// <param name="stream">The stream containing the SQL to execute</param>
        /// <param name="isCompressed">Whether the text content is compresed or not</param>
        protected static void ExecuteScriptFromStream(DatabaseProviderBase provider, Stream stream, bool isCompressed)
        {
            if (stream.Length == 0)
                throw new ArgumentException("The provide stream is empty or not seekable", "stream");

            string content = null;

            using (stream)
            {
                using (MemoryStream uncompressed = new MemoryStream())
                {
                    // When compressed, the text is read from the buffered, decompressed copy
                    // rather than from the gzip input. Otherwise it is read straight from the
                    // caller's stream at its current position.
                    Stream reader = (isCompressed ? uncompressed : stream);

                    if (isCompressed)
                    {
                        using (GZipStream zip = new GZipStream(stream, CompressionMode.Decompress, true))
                        {
                            byte[] buffer = new byte[16384];

                            int bytes;
                            while ((bytes = zip.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                uncompressed.Write(buffer, 0, bytes);
                            }

                            //flush it, though that likely won't impact MemoryStreams.
                            zip.Flush();
                        }

                        //Always set the position back to the start before reading.
                        reader.Position = 0;
                    }

                    // StreamReader defaults to UTF-8 and honours a byte-order mark. Disposing it
                    // also disposes reader, which is harmless because both the MemoryStream and
                    // the input are disposed by the enclosing usings anyway.
                    using (StreamReader textReader = new StreamReader(reader))
                    {
                        content = textReader.ReadToEnd();
                    }
                }

                //dispose the input stream when leaving
            }

            // The script runs only after the input stream has been disposed, so the file or source
            // stream is not held open while the SQL executes.
            provider.ExecuteSql(content, true, false);
        }

        /// <summary>
        /// Gets a data adapter for the open database for generating Command messages.
        /// </summary>
        /// <param name="sqlQuery">SQL Statement that can be used to create the adapter</param>
        public DataAdapter GetDataAdapter(string sqlQuery)
        {
            return Database.GetDataAdapter(sqlQuery);
        }

        /// <summary>
        /// Create a Parameter from the data adapter properties.
        /// </summary>
        /// <param name="adapter">The adapter to create the parameter from</param>
        /// <param name="name">The name of the parameter</param>
        /// <param name="dbType">The database type of the parmeter</param>
        /// <param name="direction">The direction of the parameter</param>
        /// <param name="size">The data adapter property size to assign to the parameter</param>
        /// <param name="value">A value to assign to the parameter</param>
        /// <returns>A new parameter based upon the specified properties</returns>
        /// <remarks>
        /// The following properties of the parameter are assigned values based upon the adapter:
        /// SourceColumnNullMapping, Scale, DecimalPrecision, and SourceColumn.  The rest are assigned
        /// values from the properties used to create the parameter.
        /// </remarks>
        public DbParameter CreateParameter(DataAdapter adapter, string name, System.Data.DbType dbType, System.Data.ParameterDirection direction, int? size = null, object value = null)
        {
            return Database.CreateParameter(adapter, name, dbType, direction, size, value);
        }

        /// <summary>
        /// Create a Parameter from the data command properties.
        /// </summary>
        /// <param name="command">The command to create the parameter from</param>
        /// <param name="name">The name of the parameter</param>
        /// <param name="dbType">The database type of the parmeter</param>
        /// <param name="direction">The direction of the parameter</param>
        /// <param name="size">The data adapter property size to assign to the parameter</param>
        /// <param name="value">A value to assign to the parameter</param>
        /// <returns>A new parameter based upon the specified properties</returns>
        public DbParameter CreateParameter(DbCommand command, string name, System.Data.DbType dbType, System.Data.ParameterDirection direction, int? size = null, object value = null)
        {
            return Database.CreateParameter(command, name, dbType, direction, size, value);
        }

        /// <summary>
        /// Fills a DataTable with the DataSet Adapter.
        /// </summary>
        /// <param name="adapter">The adapter to use to fill the table</param>
        /// <param name="dataSet">The DataTable to fill</param>
        public void FillDataTable(DataAdapter adapter, System.Data.DataTable dataSet)
        {
            Database.FillDataTable(adapter, dataSet);
        }

        /// <summary>
        /// Get the current version of the database
        /// </summary>
        public Version GetVersion()
        {
            return Database.Provider.GetVersion();
        }

        /// <summary>
        /// Open the repository
        /// </summary>
        public void Open()
        {
            //check before trying to open, it may already be open
            if (IsOpen)
                return;

            // Double-checked open: the first IsOpen test skips the lock once the database exists,
            // and the second test inside the lock stops two threads that both saw it closed from
            // opening two providers.
            lock (m_Lock)
            {
                //and recheck within the lock
                if (IsOpen)
                    return;

                DatabaseProviderBase provider = ProviderSettings.CreateProvider(m_LoggingEnabled);
                provider.Open(DatabaseFactory);
                // m_Database is set only after the provider has opened and the derived type has
                // built the database, so IsOpen never reports a half-built database. If either
                // step throws, the store stays closed and the next access tries again.
                m_Database = OnOpenDatabase(provider);
            }
        }

        /// <summary>
        /// Verifies the database and that no updates are required.
        /// </summary>
        /// <remarks>If not it will be upgraded right now when automatic upgrade is allowed.</remarks>
        public void Validate(bool autoUpgradeDatabase = false, bool compactDatabase = false, ProgressMonitorStack progressMonitors = null)
        {
            //we have to setup any progress monitors we were not passed.
            bool disposeStack = false;

            try
            {
                //if we don't have a progressMonitors instance, create one
                if (progressMonitors == null)
                {
                    progressMonitors = new ProgressMonitorStack("Verifying Repository");
                    disposeStack = true;
                }

                // Compaction happens before validation, and it opens the database if it is not
                // open yet.
                if (compactDatabase)
                {
                    CompactDatabase();
                }

                // The monitor has two steps: step 1 after provider validation, and step 2 once the
                // version check reaches its outcome.
                using (ProgressMonitor monitor = progressMonitors.NewMonitor(this, "Verifying Repository", 2))
                {
                    Database.Provider.Validate(progressMonitors);

                    monitor.Update("Validating and Upgrading Schema", 1);

                    //ensure the database structure is up to date
                    if (IsCurrentVersion == false)
                    {
                        if (IsNewerVersion)
                        {
                            //the repository has been updated by a more advanced version of the
                            //software. This is OK but we won't know if it's actually compatible without trying to use it.
                            Log.Write(LogMessageSeverity.Warning, LogCategory, "Repository is newer version than supported",
                                "The repository index at '{0}' has been updated to version {1} to which is newer than our highest supported version ({2}).  It will still be used, but problems can be expected.",
                                ProviderSettings.TechnicalDescription, GetVersion(), LatestVersion);
                            monitor.Update("Repository is newer than expected", 2);
                        }
                        else if (autoUpgradeDatabase)
                        {
                            Log.Write(LogMessageSeverity.Information, LogCategory, "Upgrading Repository " + ProviderSettings.DatabaseType,
                                "Starting the upgrade of the repository index at '{0}' from {1} to final {2}",
                                ProviderSettings.TechnicalDescription, GetVersion(), LatestVersion);
                            DatabaseUpgradeEventArgs args = UpgradeDatabase(progressMonitors);
                            // An upgrade failure is rethrown so the catch below logs it and the
                            // caller sees it. A failure with no exception becomes a
                            // GarvatecDatabaseException carrying the upgrade message.
                            if (args.Result == AsyncTaskResult.Error)
                            {
                                //the exception propagates through because the database doesn't assign it to the natve vistaDB connection.
                                //it must be specifically allowed to propagate all the way through or it just gets dropped on the floor.
                                if (args.Exception == null)
                                {
                                    throw new GarvatecDatabaseException(args.Message);
                                }

                                // Rethrowing the stored exception object this way restarts its
                                // stack trace at this line.
                                throw args.Exception;
                            }

                            monitor.Update("Repository Verified", 2);
                        }
                        else
                        {
                            Log.Write(LogMessageSeverity.Information, LogCategory,
                                   "Repository not validated because it isn't the current version and we're not allowed to upgrade.",
                                "Repository index '{0}'\r\nCurrent Version: {1}\r\nLatest Version: {2}",
                                ProviderSettings.TechnicalDescription, GetVersion(), LatestVersion);
                            monitor.Update("Repository upgrade required", 2);
                            throw new GarvatecDatabaseException("Repository upgrade required and automatic upgrade is disabled");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the upgrade-required exception thrown above, is logged
                // as an error and then rethrown unchanged by the bare throw.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Repository validation failed due to " + ex.GetType() + " exception",
                    "While attempting to validate the server repository so it could be brought online an exception was thrown.\r\nRepository Path: {0}\r\nException: {1}",
                    ProviderSettings.TechnicalDescription, ex.Message);
                throw;
            }
            finally
            {
                if (disposeStack)
                    progressMonitors.Dispose();
            }
        }

        /// <summary>
        /// Used internally to ensure we're initialized.  Causes a lazy initialization if we aren't yet.
        /// Will wait until the initialization completes.
        /// </summary>
        protected void EnsureInitialized()
        {
            lock (m_Lock)
            {
                // The disposed check runs under the same lock as CloseDatabase, so no thread can
                // reopen the database after Dispose has set the flag and closed it.
                if (m_Disposed)
                {
                    throw new ObjectDisposedException("IndexManagerBase", "The index manager has been disposed and can't be accessed any more.");
                }

                if (IsOpen == false)
                {
                    // Open takes m_Lock again on this same thread; Monitor locks are re-entrant,
                    // so this does not deadlock. If Open returns without setting m_Database, the
                    // second IsOpen check reports it instead of handing back null.
                    Open(); //this will normally cause a lazy initialization to execute.

                    if (IsOpen == false)
                        throw new ApplicationException("The index manager has not been opened yet and can't be accessed.");
                }
            }
        }

        /// <summary>
        /// Closes the repository
        /// </summary>
        private void CloseDatabase()
        {
            lock (m_Lock)
            {
                //if we're open then close up
                if (m_Database != null)
                {
                    // The database is closed before it is disposed, and the field is cleared under
                    // the lock, so Database and EnsureInitialized reopen it on the next access.
                    m_Database.Close();
                    m_Database.Dispose();
                    m_Database = null;
                }

                //wake up anything blocking on the close.
                System.Threading.Monitor.PulseAll(m_Lock);
            }
        }

        /// <summary>
        /// Emitted when the collection is changed.
        /// </summary>
        public event CollectionChangeEventHandler CollectionChanged;
    }
}
