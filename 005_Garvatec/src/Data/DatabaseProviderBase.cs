using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// The ancestor of any object used to provide access to a database
    /// </summary>
    public abstract class DatabaseProviderBase
    {
        #region Public Properties and Methods

        /// <summary>
        /// Gets the name of the ADO.NET provider this provider uses
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification="We've verified this naming is compatible with .Net 1.x, 2.0 and Compact Framework 2.0")]
        public abstract string ProviderName {get; }

        /// <summary>
        /// True if we support compacting the database.
        /// </summary>
        public abstract bool SupportsCompact { get;} //"CompactDatabase"

        /// <summary>
        /// True if we support backing up to a file.
        /// </summary>
        public abstract bool SupportsBackup { get;} //"Backup"

        /// <summary>
        /// True if the provider supports locking database access.
        /// </summary>
        public abstract bool SupportsLock { get;}

        /// <summary>
        /// Compacts the database, if the provider supports it.  This reclaims unused space in the database.
        /// </summary>
        /// <returns>True if the database was compacted, false if it is not supported</returns>
        public abstract bool Compact();

        /// <summary>
        /// Backs up the database to a file, on providers that support this.
        /// </summary>
        /// <returns>True if the backup succeeded, false if backup is not supported</returns>
        public abstract bool Backup();

        /// <summary>
        /// Restores the database to a file, on providers that support this.
        /// </summary>
        /// <returns>True if the restore succeeded, false if restore is not supported</returns>
        public abstract bool Restore();

        /// <summary>
        /// Deletes unneeded database backup artifacts (files, etc) that exist, on providers that support this.
        /// </summary>
        /// <returns>True if the artifacts were cleaned up, false if cleanup is not supported</returns>
        public abstract bool CleanupBackup();

        /// <summary>
        /// Attempts to validate the database connection to ensure there is a valid target facility to
        /// store data to.  This may involve locating a database file, or attempting a database connection, and so
        /// is potentially time consuming.  Because of this we ask for a ProgressMonitorStack to use to indicate
        /// progress during this operation.  <paramref name="progressMonitors" />.
        /// </summary>
        public abstract void Validate(ProgressMonitorStack progressMonitors);

        /// <summary>
        /// Opens and validates the database to ensure the target database is available and useable.  Any problem
        /// encountered during these tests is fatal.  <param name="databaseFactory" /> specifies the factory to use
        /// when creating database connections.  If the connection is already open this does nothing.
        /// </summary>
        /// <remarks>In addition to opening and validating the connection this determines the technical engine that is
        ///  the target database and retrieves additional details about the database.</remarks>
        public abstract void Open(IDatabaseFactory databaseFactory);

        /// <summary>
        /// True if the database repository is already open and so calling Open() would have no effect.
        /// </summary>
        public abstract bool IsOpen { get; }

        /// <summary>
        /// True if operations against this database are being logged with monitoring, otherwise false.
        /// </summary>
        public bool IsLoggingEnabled { get; set; }

        #endregion

        #region Constructors and Finalizers

        /// <summary>
        /// Creates the specified kind of database provider
        /// </summary>
        protected DatabaseProviderBase(DatabaseProviderSettingsBase providerSettings, bool loggingEnabled)
        {
            // The three settings are copied here, so later edits to the settings object do not
            // affect this provider. providerSettings must not be null.
            m_DatabaseType = providerSettings.DatabaseType;
            m_DefaultLockTimeout = providerSettings.LockTimeout;
            m_DefaultMaintenanceLockTimeout = providerSettings.MaintenanceLockTimeout;
            IsLoggingEnabled = loggingEnabled;
        }

        #endregion

        #region Public and Protected Methods

        /// <summary>
        /// Closes all connections to the database and releases all database connection resources.
        /// </summary>
        public void Close()
        {
            // The IsOpen check is made inside the lock, so two concurrent Close calls cannot both
            // reach OnClose, provided OnClose leaves IsOpen false.
            lock (SyncObject)
            {
                //if we don't have a connection, we don't need to close it.
                if (!IsOpen) { return; }

                // Logging happens before OnClose so the message is written while the connections
                // still exist.
                if (IsLoggingEnabled)
                { Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database", "Closing all " + m_DatabaseType + " database connections", "Database: '{0}'", m_DatabaseType); }

                // OnClose is only reached while SyncObject is held and IsOpen is true, which
                // matches its contract that the caller has locked the provider.
                OnClose();
            }
        }

        //CONNECTION DISCUSSION: Currently we are abandoning the idea of holding a connection open and
        //reusing it.  Instead we use pooled connections and open/close them as we use them, letting
        //the ADO.NET providers figure out how to do our pooling.  We believe this vastly simplifies things
        //for us (managing threads, connection retrieval, disconnect errors, etc) with very little performance
        //sacrifice.

        /// <summary>
        /// Disposes of the instance, closing any open database connections it holds.
        /// </summary>
        public void Dispose()
        {
            // Logged before OnDispose because the instance may not be usable once OnDispose
            // returns.
            if (IsLoggingEnabled)
            { Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Database", "Disposing " + m_DatabaseType + " database", "Database: {0}", m_DatabaseType); }

            OnDispose();

            // Called after cleanup so that, if a finalizer exists, it will not run a second
            // cleanup.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Executes arbitrary Sql script
        /// </summary>
        /// <param name="sqlScript">The sql script to execute.</param>
        /// <param name="supportMultipleStatements">True if the SQL script contains multiple statements.</param>
        /// <param name="preventTimeout">True prevent ADO.NET automatically closing an open connection that has not
        /// been accessed for its default interval.</param>
        /// <remarks>It can be very helpful, when executing sql scripts with multiple statements, that the scripts
        /// make use of the statement separator keyword GO.  For example:
        /// <example><code>
        ///  [Some SQL Statements]
        ///  GO
        ///  [More SQL Statements]
        ///  GO
        /// </code></example>
        /// 
        /// By default this function assumes <paramref name="sqlScript" /> does not contain GO characters, and that
        /// the statements are not separated with the appropriate characters for your database.  This means by default
        /// only single statements are supported.  Use of <paramref name="supportMultipleStatements" /> set to true means
        /// that the provider will attempt to split the sqlScript into one command for each statement delimited by GO
        /// at the start of a line.  It will then attempt to execute each statement separately
        /// supporting multiple statements in the interface.</remarks>
        public virtual void ExecuteSql(string sqlScript, bool supportMultipleStatements = false, bool preventTimeout = false)
        {
            // An empty script is rejected just like null. SplitSqlScript, by contrast, returns an
            // empty list for an empty script.
            if (string.IsNullOrEmpty(sqlScript))
            { throw new ArgumentNullException("sqlScript"); }

            //RuntimeSql locking is necessary to prevent deadlocks
            using (InterprocessLock ipLock = GetLock(m_DefaultLockTimeout))
            {
                // One connection is used for every statement in the script. The database lock is
                // held for the whole script, so statements from other lock holders cannot run
                // between these. A null lock from GetLock is allowed by the using statement.
                using (DbConnection connection = CreateConnection())
                {
                    // When multiple statements are not enabled, the script goes to the database as
                    // one command, GO lines included.
                    IEnumerable<string> sqlStatements = (supportMultipleStatements ? SplitSqlScript(sqlScript) : new List<string>{sqlScript});

                    // Statements run in script order with no transaction here. If one throws, the
                    // rest are skipped, and the ones already run remain applied.
                    foreach (string sqlStatement in sqlStatements)
                    {
                        using (DbCommand command = CreateCommand(sqlStatement, connection, CommandType.Text, preventTimeout))
                        {
                            // Only the first statement opens the connection. Later statements find
                            // it already open and reuse it.
                            if (command.Connection.State != ConnectionState.Open)
                            { command.Connection.Open(); }
                            // This second check catches a provider whose Open returns without
                            // actually opening the connection.
                            if (command.Connection.State != ConnectionState.Open)
                            { throw new ApplicationException("Connection is unexpectedly not open."); }

                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets inter-process locking for the database
        /// </summary>
        public InterprocessLock GetLock()
        {
            // Uses the timeout from the provider settings.
            return GetLock(DefaultLockTimeout);
        }

        /// <summary>
        /// Get an exclusive lock on the database to prevent other uses from accessing the database concurrently.  The caller
        /// must dispose the InterprocessLock when finished.
        /// </summary>
        /// <param name="timeout">Timeout in milliseconds to attempt to acquire the lock before giving up</param>
        /// <returns>An instance of the InterprocessLock that must be disposed when you are finished locking the database.</returns>
        public virtual InterprocessLock GetLock(int timeout)
        {
            // Derived providers override this to supply a real lock. The base returns null, which
            // callers' using blocks accept.
            return null;
        }

        /// <summary>
        /// Get an exclusive lock on the database to prevent other uses from accessing the database concurrently.  The caller
        /// must dispose the InterprocessLock when finished.
        /// </summary>
        /// <returns>An instance of the InterprocessLock that must be disposed when you are finished locking the database.</returns>
        public InterprocessLock GetBatchLock()
        {
            // Uses the general lock timeout, not the maintenance timeout.
            return GetBatchLock(DefaultLockTimeout);
        }

        /// <summary>
        /// Get an exclusive lock on the database for a batch of operations.  The caller must dispose the
        /// InterprocessLock when finished.
        /// </summary>
        /// <param name="timeout">Timeout in milliseconds to attempt to acquire the lock before giving up</param>
        /// <returns>An instance of the InterprocessLock that must be disposed when you are finished locking the database.</returns>
        public abstract InterprocessLock GetBatchLock(int timeout);

        /// <summary>
        /// Get an exclusive lock on the database to prevent the creation of new sessions, for maintenenace purposes, such
        /// as deleting older data.  The caller must dispose the InterprocessLock when finished.
        /// </summary>
        /// <returns>An instance of the InterprocessLock that must be disposed when you are finished locking the database.</returns>
        public InterprocessLock GetMaintenanceLock()
        {
            // Maintenance locks have their own default timeout, separate from DefaultLockTimeout.
            return GetMaintenanceLock(m_DefaultMaintenanceLockTimeout);
        }

        /// <summary>
        /// Get an exclusive lock on the database to prevent the creation of new sessions, for maintenenace purposes, such
        /// as deleting older data.  The caller must dispose the InterprocessLock when finished.
        /// </summary>
        /// <param name="timeout">Timeout in milliseconds to attempt to acquire the lock before giving up</param>
        /// <returns>An instance of the InterprocessLock that must be disposed when you are finished locking the database.</returns>
        public abstract InterprocessLock GetMaintenanceLock(int timeout);

        /// <summary>
        /// Add on the standard output parameters for a database command.
        /// </summary>
        public void AddErrorOutputParameters(DbCommand command)
        {
            // These are the three standard error outputs. The message parameter is capped at 1024.
            CreateParameter(command, "o_bError", DbType.Boolean, ParameterDirection.Output);
            CreateParameter(command, "o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024);
            CreateParameter(command, "o_intErrCode", DbType.Int32, ParameterDirection.Output);
        }

        /// <summary>
        /// Executes a command and produces a DataSet containing the outputs.
        /// </summary>
        public DataSet ExecuteQuery(DbCommand command)
        {
            DbDataAdapter adapter = CreateDataAdapter(command);
            // The DataSet is named after the command text, so dynamic SQL gives a long DataSet
            // name.
            DataSet dataSet = new DataSet(command.CommandText);

            // false means this is the first attempt, not a retry.
            ExecuteQueryCore(command, adapter, dataSet, false);

            return dataSet;
        }

        /// <summary>
        /// A variant of our core query command that actually throws exceptions if we encounter problems so the calling code
        /// can get full exception details in case of certain failures.
        /// </summary>
        /// <param name="command">The command to execute</param>
        /// <returns>The DataSet requested by the command.</returns>
        public DataSet ExecuteQueryNoErrorHandling(DbCommand command)
        {
            DbDataAdapter adapter = CreateDataAdapter(command);
            DataSet dataSet = new DataSet(command.CommandText);

            try
            {
                // An InvalidOperationException is logged as retryable and the fill is retried once
                // with the same adapter and DataSet. If the retry fails, that exception goes to
                // the caller without further logging here.
                ExecuteQueryNoErrorHandlingCore(command, adapter, dataSet);
            }
            catch (InvalidOperationException exception)
            {
                LogRetryDatabaseException(command, exception);

                //retry the operation.  This will throw if we couldn't really save the data
                ExecuteQueryNoErrorHandlingCore(command, adapter, dataSet);
            }
            catch (DbException exception)
            {
                // A DbException is logged in full, then rethrown as the provider-specific
                // exception from CreateDatabaseException.
                LogDatabaseException(command, exception);
                throw CreateDatabaseException(exception);
            }

            return dataSet;
        }

        /// <summary>
        /// Executes a command and produces no outputs.
        /// </summary>
        public void ExecuteNonQuery(DbCommand command)
        {
            // false means this is the first attempt, not a retry.
            ExecuteNonQueryCore(command, false);
        }

        /// <summary>
        /// A variant of our core non-query command that passes exceptions back to the caller so they can be handled.
        /// </summary>
        /// <param name="command">The command to execute</param>
        public void ExecuteNonQueryNoErrorHandling(DbCommand command)
        {
            ExecuteNonQueryNoErrorHandlingCore(command, true);
        }

        /// <summary>
        /// Execute a command and return the value of the specified parameter.
        /// </summary>
        /// <typeparam name="T">The expected type of the value parameter</typeparam>
        /// <param name="command">An ADO.NET command that returns a value</param>
        /// <param name="paramName">The name of the parameter to locate and return the value for</param>
        /// <returns>the value of the output parameter named by the string</returns>
        /// <remarks>You must cast the result to the proper type.  The underlying database returns most things
        /// as strings, but they don't have to be.  The second parameters of the return() in human sql is
        /// what gets received by this function.</remarks>
        public T ExecuteScalar<T>(DbCommand command,  string paramName)
        {
            // false means this is the first attempt, not a retry.
            return ExecuteScalarCore<T>(command, paramName, false);
        }

        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// The default timeout in milliseconds for inter-process locks where the caller doesn't specify.
        /// </summary>
        public int DefaultLockTimeout { get { return m_DefaultLockTimeout; } }

        /// <summary>
        /// The default timeout in milliseconds for maintenance locks where the caller doesn't specify.
        /// </summary>
        public int DefaultMaintenanceLockTimeout { get { return m_DefaultMaintenanceLockTimeout; } }

        #endregion

        #region Protected Properties and Methods

        /// <summary>
        /// Limits the specified string to the maximum length allowed for the database.
        /// </summary>
        /// <param name="value">String to be converted.</param>
        /// <param name="maxLength">Maximum length of the string to be compared.</param>
        /// <returns>The specified string truncated to <paramref name="maxLength"/> characters, or an empty string
        /// if it was null or empty.</returns>
        protected string SafeString(string value, int maxLength)
        {
            // The result is never null. Null and empty both become an empty string.
            if (string.IsNullOrEmpty(value)) { return string.Empty; }

            // Example: ("abcdef", 4) gives "abcd". A negative maxLength with a non-empty value
            // makes Substring throw ArgumentOutOfRangeException.
            if (value.Length > maxLength)
            { return value.Substring(0, maxLength); }
            else
            { return value; }
        }

        /// <summary>
        /// Create an operation metric if we're in a monitored context
        /// </summary>
        protected OperationMetric CreateOperationMetric(string operationName, string startMessage, string endMessage, params object[] args)
        {
            // Returns null when logging is off, so callers must allow a null metric (a using block
            // does).
            return (IsLoggingEnabled) ? new OperationMetric("Loupe.Repository.Database", operationName, startMessage, endMessage, args) : null;
        }

        /// <summary>
        /// Create a fully described database exception that includes the command, the stored procedure called
        /// and some assistence for exceptions being reported on the connection staging that Garvatec uses to try
        /// and resolve issues.
        /// </summary>
        protected void LogDatabaseException(DbCommand command, Exception exception)
        {
            // When logging is disabled, nothing is written, not even for a missing command.
            if (!IsLoggingEnabled)
            { return; }

            // With no command or no exception, a generic entry is written. The exception may
            // itself be null here.
            if ((command == null) || (exception == null))
            {//This is bad
                Log.WriteMessage(LogMessageSeverity.Error, LogWriteMode.Queued, 2, exception, null, "Unknown Database Error", "A database error occurred but no extended information is available.");
                return;
            }

            // Building the description calls the provider's GenerateConnectionDescription, which
            // can throw. The catch below keeps such a failure from reaching the caller.
            try
            {
                string message = GenerateCommandDescription(command);
                string title;

                // Stored procedures are named in the title. Dynamic SQL is not, because its text
                // can be long; it still appears in the message body.
                if (command.CommandType == CommandType.StoredProcedure)
                { title = string.Format("Error Calling Database Stored Procedure {0}", command.CommandText); }
                else
                { title = "Error Calling Database Dynamic SQL"; }

                Log.WriteMessage(LogMessageSeverity.Error, LogWriteMode.Queued, 2, exception, null, title, message);
            }
            catch(Exception documentException)
            {//This is really REALLY bad.
                //WE CAN NOT LET THIS GET BACK TO THE USER WE MUST BE SILENT!
                Log.WriteMessage(LogMessageSeverity.Error, LogWriteMode.Queued, 2, exception, null, "Unknown Database Error", "A database error occurred, and a further exception was thrown while attempting to document the problem.\r\nOriginal Exception: {0}\r\nDocumentation Exception: {1}\r\n", exception.Message, documentException.Message, exception);
            }
        }

        /// <summary>
        /// Create a fully described database exception for a retryable exception that includes the command, the stored procedure called
        /// and some assistence for exceptions being rerpoted on the connection staging that Garvatec uses to try
        /// and resolve issues.
        /// </summary>
        protected void LogRetryDatabaseException(DbCommand command, Exception exception)
        {
            // Same structure as LogDatabaseException, but a successful description is logged as a
            // Warning because the operation will be retried.
            if (!IsLoggingEnabled)
            { return; }

            if ((command == null) || (exception == null))
            {//This is bad
                Log.WriteMessage(LogMessageSeverity.Error, LogWriteMode.Queued, 2, exception, null, "Unknown Retryable Database Error", "A database error occurred but no extended information is available.");
                return;
            }

            try
            {
                string message = GenerateCommandDescription(command);
                string title;

                if (command.CommandType == CommandType.StoredProcedure)
                { title = string.Format("Retryable Error Calling Database Stored Procedure {0}", command.CommandText); }
                else
                { title = "Retryable Error Calling Database Dynamic SQL"; }

                // Warning severity here. Both fallback paths still log at Error.
                Log.WriteMessage(LogMessageSeverity.Warning, LogWriteMode.Queued, 2, exception, null, title, message);
            }
            catch(Exception documentException)
            {//This is really REALLY bad.
                //WE CAN NOT LET THIS GET BACK TO THE USER WE MUST BE SILENT!
                Log.WriteMessage(LogMessageSeverity.Error, LogWriteMode.Queued, 2, exception, null, "Unknown Retryable Database Error", "A database error occurred, and a further exception was thrown while attempting to document the problem.\r\nOriginal Exception: {0}\r\nDocumentation Exception: {1}\r\n", exception.Message, documentException.Message, exception);
            }
        }

        /// <summary>
        /// Object used for syncronizing access to internal state.
        /// </summary>
        protected object SyncObject
        { get { return m_Lock; } }


        #endregion

        #region Abstract Methods

        /// <summary>
        /// Gets a data adapter for the specified query
        /// </summary>
        public abstract DataAdapter GetDataAdapter(string query);

        /// <summary>
        /// Fills the given data table based on a query string executed by the provider
        /// </summary>
        public abstract void FillDataTable(DataAdapter adapter, DataTable dataSet);

        /// <summary>
        /// Creates a new database connection object based on the provider's connection properties, or returns the
        /// already set database connection object.
        /// </summary>
        /// <returns>A database connection object that can be used to <see cref="IDbCommand.Connection" />
        /// database commands.  The caller is responsible for <see cref="IDisposable.Dispose" /> and Close()-ing
        /// the connection when finished with it.</returns>
        /// <remarks>Unlike most databases, VistaDb uses a separate database connection for each command, and so provides
        /// a different working copy to each connection.  This means transactional commands such as Compact() and Open()
        /// cannot use transactions or they will deadlock when they run.</remarks>
        public abstract DbConnection CreateConnection();

        /// <summary>
        /// Creates a new command object based on the command text, command type and connection object specified.
        /// </summary>
        /// <param name="commandText">Text for the database command.</param>
        /// <param name="connection">Database connection the command will operate against</param>
        /// <param name="commandType">The type of the database command.</param>
        /// <param name="preventTimeout">True prevent ADO.NET automatically closing an open connection that has not
        /// been accessed for its default interval.</param>
        /// <returns>An IDbCommand command object.  When the caller is finished with the command object it is
        /// their responsibility to <see cref="IDisposable.Dispose" /> it.</returns>
        /// <remarks>Unlike most databases, VistaDb uses a separate database connection for each command, and so provides
        /// a different working copy to each connection.  This means transactional commands such as Compact() and Open()
        /// cannot use transactions or they will deadlock when they run.</remarks>
        public abstract DbCommand CreateCommand(string commandText, DbConnection connection, CommandType commandType = CommandType.StoredProcedure, bool preventTimeout = false);

        /// <summary>
        /// Creates a new database parameter object based on the supplied values.
        /// </summary>
        /// <param name="adapter">An existing DataAdapter the command applies to.</param>
        /// <param name="name">The name of the parameter</param>
        /// <param name="dbType">The database type of the parameter</param>
        /// <param name="direction">The direction information the parameter should have</param>
        /// <param name="size">The maximum size of the parameter, in bytes</param>
        /// <param name="value">Optional.  The value to assign to the parameter.</param>
        /// <returns>The newly created parameter object.  This is a child of the command object and the caller does
        /// NOT need to dispose the paramater object (disposing the command is sufficient).</returns>
        public abstract DbParameter CreateParameter(DataAdapter adapter, string name, DbType dbType, ParameterDirection direction, int? size = null, object value = null);

        /// <summary>
        /// Creates a new database parameter object based on the supplied values.
        /// </summary>
        /// <param name="command">An existing command object the parameter will be created on.</param>
        /// <param name="name">The name of the parameter</param>
        /// <param name="dbType">The database type of the parameter</param>
        /// <param name="direction">The direction information the parameter should have</param>
        /// <param name="size">The maximum size of the parameter, in bytes</param>
        /// <param name="value">Optional.  The value to assign to the parameter.</param>
        /// <returns>The newly created parameter object.  This is a child of the command object and the caller does
        /// NOT need to dispose the paramater object (disposing the command is sufficient).</returns>
        public abstract DbParameter CreateParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction, int? size = null, object value = null);

        /// <summary>
        /// Creates a new data adapter object.
        /// </summary>
        /// <param name="command">A data command the adapter should be created for</param>
        /// <returns>A data adapter object for fetching and updating data given a command object.</returns>
        public abstract DbDataAdapter CreateDataAdapter(DbCommand command);

        /// <summary>
        /// Converts an exception thrown by the database from the general exception form returned by ADO.NET providers
        /// to a Garvatec exception with provider-specific details included in the exception.
        /// </summary>
        public abstract Exception CreateDatabaseException(Exception ex);

        /// <summary>
        /// Gets the current database version
        /// </summary>
        public abstract Version GetVersion();

        /// <summary>
        /// Sets the current database version
        /// </summary>
        public abstract void SetVersion(Version newVersion);

        /// <summary>
        /// Sets whether or not the database is in upgrade mode
        /// </summary>
        public abstract void SetUpgradeMode(bool inUpgradeMode);

        /// <summary>
        /// Gets whether or not the database is in upgrade mode
        /// </summary>
        public abstract bool GetUpgradeMode();

        /// <summary>
        /// Get a description of the database connection suitable for logging.
        /// </summary>
        protected abstract string GenerateConnectionDescription(DbConnection connection);

        /// <summary>
        /// Actually closes the database provider's connection.  Caller has locked the provider.
        /// </summary>
        protected abstract void OnClose();

        /// <summary>
        /// Actually disposes the database provider.  Caller may not expect a functional instance after call.
        /// </summary>
        protected abstract void OnDispose();

        /// <summary>
        /// Executes a command and produces a DataSet containing the outputs.
        /// </summary>
        protected abstract void ExecuteQueryCore(DbCommand command, DbDataAdapter adapter, DataSet dataset, bool inRetry);

        /// <summary>
        /// Executes a command and produces a DataSet with row errors containing the outputs.
        /// </summary>
        protected abstract DataSet ExecuteQueryNoErrorHandlingCore(DbCommand command, DbDataAdapter adapter, DataSet dataset);

        /// <summary>
        /// Executes a command and produces no outputs.
        /// </summary>
        protected abstract void ExecuteNonQueryCore(DbCommand command, bool inRetry);

        /// <summary>
        /// Called after an exception occurs while executing a command to clean up anything that might falsely indicate future commands
        /// will fail.
        /// </summary>
        protected abstract void ResetCommand(DbCommand command);

        /// <summary>
        /// Executes a command and produces no outputs.
        /// </summary>
        /// <param name="command">The command to execute</param>
        /// <param name="inRetry">True if this instance of the database provider is handling a previously
        /// retryable exception</param>
        /// <remarks>This will throw any exception encountered, unlike our core ExecuteNonQuery.</remarks>
        protected abstract void ExecuteNonQueryNoErrorHandlingCore(DbCommand command, bool inRetry);

        /// <summary>
        /// Execute a command and return the value of the specified parameter.
        /// </summary>
        /// <typeparam name="T">The expected type of the value parameter</typeparam>
        /// <param name="command">An ADO.NET command that returns a value</param>
        /// <param name="paramName">The name of the parameter to locate and return the value for</param>
        /// <param name="inRetry">True if this instance of the database provider is handling a previously
        /// retryable exception and is in retry mode.</param>
        /// <returns>The output parameter value cast as type T</returns>
        protected abstract T ExecuteScalarCore<T>(DbCommand command, string paramName, bool inRetry);

        #endregion

        #region Public and Protected Static Methods

        /// <summary>
        /// Splits a SQL script that has multiple statements separated by the GO keyword at the start of a line
        /// into the separate statements so they can be executed one at a time.
        /// </summary>
        /// <param name="sqlScript">The full SQL script, with various statements</param>
        /// <returns>Each individual statement as a separate string</returns>
        public static IEnumerable<string> SplitSqlScript(string sqlScript)
        {
            // Null or empty input gives an empty sequence instead of an exception.
            if (string.IsNullOrEmpty(sqlScript))
            { return new string[0]; }

            // ^ with Multiline matches at the start of any line, and IgnoreCase accepts go or Go.
            // The pattern does not require GO to stand alone, so a line beginning with GOTO also
            // splits. A GO with leading whitespace does not split.
            Regex statementDelimiter = new Regex(@"^GO", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Example: "a\nGO\nb\nGO\n" splits into "a\n", "\nb\n" and "\n".
            string[] rawStatements = statementDelimiter.Split(sqlScript);
            List<string> statements = new List<string>(rawStatements.Length);

            foreach (string rawStatement in rawStatements)
            {
                // Pieces are trimmed, and whitespace-only pieces are dropped below. The example
                // above therefore yields just "a" and "b", and a trailing GO never produces an
                // empty command.
                string trimmedStatement = (string.IsNullOrEmpty(rawStatement) ? null : rawStatement.Trim());

                if (!string.IsNullOrEmpty(trimmedStatement))
                { statements.Add(trimmedStatement); }
            }

            return statements;
        }

        #endregion

        #region Private Properties and Methods

        /// <summary>
        /// Construct a fully described text representation of a database command, suitable for displaying in an exception or
        /// as a connection description.
        /// </summary>
        /// <param name="command">The command to convert to a detailed description</param>
        /// <returns>A string documenting the command and the connection it uses to connect to the database.</returns>
        private string GenerateCommandDescription(DbCommand command)
        {
            // 1024 is only the starting capacity; longer descriptions still grow the builder.
            StringBuilder message = new StringBuilder(1024);

            if (command == null)
            { message.Append("Command:  (null)  <-- You may want to start with this problem."); }
            else
            {
                message.AppendFormat("Command:{0}\r\nCommand Type: {1}\r\n", command.CommandText, command.CommandType);

                // Parameter lines are numbered from 00 in collection order, for example "
                // 00:o_bError type: Boolean ...".
                if (command.Parameters.Count == 0)
                { message.AppendLine("Parameters:  none."); }
                else
                {
                    message.AppendLine("Parameters:");

                    int paramIndex = 0;

                    foreach (DbParameter param in command.Parameters)
                    {
                        // Null and DBNull are both shown as (null). Any other value is quoted so
                        // leading and trailing spaces stay visible.
                        if ((param.Value == null) || (param.Value == DBNull.Value))
                        { message.AppendFormat("  {0:00}:{1} type: {2} direction: {3} value: (null)\r\n", paramIndex++, param.ParameterName, param.DbType, param.Direction); }
                        else
                        { message.AppendFormat("  {0:00}:{1} type: {2} direction: {3} value: \"{4}\"\r\n", paramIndex++, param.ParameterName, param.DbType, param.Direction, param.Value); }
                    }
                }

                if (command.Connection == null)
                { message.AppendLine("Connection:  (null)  <-- You may want to start with this problem."); }
                else
                {
                    // The connection text comes from the derived provider and is what can throw
                    // inside the logging methods.
                    message.AppendLine(GenerateConnectionDescription(command.Connection));
                }
            }

            return message.ToString();
        }

        #endregion

        #region Member Data

        /// <summary>
        /// The private lock object is exposed only through SyncObject so derived classes share the
        /// same monitor used by Close.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// The name of the kind of database we're using.
        /// </summary>
        private readonly string m_DatabaseType;

        /// <summary>
        /// The default lock timeout in milliseconds for an inter-process lock when the caller doesn't specify a timeout
        /// </summary>
        private readonly int m_DefaultLockTimeout;

        /// <summary>
        /// The default lock timeout in milliseconds for a maintenance inter-process lock when the caller doesn't
        /// specify a timeout
        /// </summary>
        private readonly int m_DefaultMaintenanceLockTimeout;

        #endregion
    }
}
