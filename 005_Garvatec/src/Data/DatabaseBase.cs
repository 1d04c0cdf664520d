using System;
using System.Data;
using System.Data.Common;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.PostSharp;

namespace Garvatec.Data
{
    /// <summary>
    /// Base class for our low-level database wrappers that allows us to use different DbConnection and DbCommand providers.
    /// </summary>
    public abstract class DatabaseBase
    {
        private readonly DatabaseProviderBase m_Provider;
        private bool m_IsLoggingEnabled;

        #region Construction and Destruction

        protected DatabaseBase(DatabaseProviderBase databaseProvider)
        {
            m_Provider = databaseProvider;
            IsLoggingEnabled = m_Provider.IsLoggingEnabled;
        }

        #endregion
      
        #region Public methods

        /// <summary>
        /// If false, then any logic that is threaded to make additional calls to the database for logging information should not be done.
        /// </summary>
        public bool IsLoggingEnabled
        {
            get { return m_IsLoggingEnabled; }
            set { m_IsLoggingEnabled = value; }
        }

        /// <summary>
        /// The Ado.Net providers used by this database instance.
        /// </summary>
        public DatabaseProviderBase Provider
        {
            get { return m_Provider; }
        }

        /// <summary>
        /// Responsible for closing the database connection.
        /// </summary>
        public void Close()
        {
            m_Provider.Close();
        }

        /// <summary>
        /// Responsible for disposing resources used by this class, such as the database connection.
        /// </summary>
        public void Dispose()
        {
            // OnDispose runs before the provider is disposed, so derived classes can still use the
            // connection during cleanup.
            OnDispose();
            m_Provider.Dispose();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Creates a data adapter for the current database provider
        /// </summary>
        /// <param name="query">The query for the adapter to fill datatables with.</param>
        public DataAdapter GetDataAdapter(string query)
        {
            return m_Provider.GetDataAdapter(query);
        }

        /// <summary>
        /// Performs the fill function for the data adapter.
        /// </summary>
        public void FillDataTable(DataAdapter adapter, DataTable dataSet)
        {
            m_Provider.FillDataTable(adapter, dataSet);
        }

        /// <summary>
        /// Creates a parameter appropriate to the provider type of this instance using the data adapter.
        /// </summary>
        public DbParameter CreateParameter(DataAdapter adapter, string name, DbType dbType,
                                           ParameterDirection direction, int? size = null, object value = null)
        {
            return m_Provider.CreateParameter(adapter, name, dbType, direction, size, value);
        }
        /// <summary>
        /// Creates a parameter appropriate to the provider type of this instance using the provided command.
        /// </summary>
        public DbParameter CreateParameter(DbCommand command, string name, DbType dbType,
                                           ParameterDirection direction, int? size = null, object value = null)
        {
            return m_Provider.CreateParameter(command, name, dbType, direction, size, value);
        }

        /// <summary>
        /// Executes the provided SQL using the current connection. with db owner privilages.
        /// </summary>
        public void ExecuteSql(string sqlScript, bool supportMultipleStatements = false)
        {
            m_Provider.ExecuteSql(sqlScript, supportMultipleStatements, false);
        }

        /// <summary>
        /// Adds a named repository attribute through msp_RepositoryAttributeAdd while holding the
        /// repository lock, so no other process changes attributes between our calls. Strings
        /// longer than the declared parameter sizes (name 50, caption 80, description and string
        /// value 1024) are not shortened here; SafeString can trim a value first if that is wanted.
        /// </summary>
        public void RepositoryAttributeAdd(string attributeName, string caption, string description, string stringValue,
                                           int? numericValue, DateTime? dateTimeValue)
        {
            // The lock is taken before the connection is opened and released only after the
            // connection and command are disposed, so the whole database call runs inside the
            // critical section.
            using (InterprocessLock repositoryLock = GetLock())
            {
                using (DbConnection connection = CreateConnection())
                {
                    // This relies on the CreateCommand default of CommandType.StoredProcedure,
                    // while the other attribute methods pass it explicitly.
                    using (DbCommand repositoryAttributeAdd = CreateCommand("msp_RepositoryAttributeAdd", connection))
                    {
                        CreateParameter(repositoryAttributeAdd, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);
                        CreateParameter(repositoryAttributeAdd, "i_strCaption", DbType.String, ParameterDirection.Input, 80, caption);
                        CreateParameter(repositoryAttributeAdd, "i_strDescription", DbType.String, ParameterDirection.Input, 1024, description);
                        CreateParameter(repositoryAttributeAdd, "i_strStringValue", DbType.String, ParameterDirection.Input, 1024, stringValue);
                        // A null nullable is passed as a plain null object instead of being boxed
                        // as an empty int?, so the provider receives no value for that argument.
                        CreateParameter(repositoryAttributeAdd, "i_intNumericValue", DbType.Int32, ParameterDirection.Input, value: (numericValue != null ? numericValue.Value : (object)null));
                        CreateParameter(repositoryAttributeAdd, "i_dtDateTimeValue", DbType.DateTime, ParameterDirection.Input, value: (dateTimeValue != null ? dateTimeValue.Value : (object)null));
                        // The error output parameters have to be added before execution, because
                        // ExecuteNonQuery reads them to report failures raised by the procedure.
                        AddErrorOutputParameters(repositoryAttributeAdd);

                        ExecuteNonQuery(repositoryAttributeAdd);
                    }
                }
            }
        }

        /// <summary>
        /// Same as RepositoryAttributeAdd, but it calls msp_RepositoryAttributeUpdate with
        /// identical parameter names and sizes, so both calls must be changed together.
        /// </summary>
        public void RepositoryAttributeUpdate(string attributeName, string caption, string description, string stringValue,
                                           int? numericValue, DateTime? dateTimeValue)
        {
            using (InterprocessLock repositoryLock = GetLock())
            {
                using (DbConnection connection = CreateConnection())
                {
                    using (DbCommand repositoryAttributeUpdate = CreateCommand("msp_RepositoryAttributeUpdate", connection, CommandType.StoredProcedure))
                    {
                        // CreateCommand already sets the command type; setting it again here has
                        // no further effect.
                        repositoryAttributeUpdate.CommandType = CommandType.StoredProcedure;
                        CreateParameter(repositoryAttributeUpdate, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);
                        CreateParameter(repositoryAttributeUpdate, "i_strCaption", DbType.String, ParameterDirection.Input, 80, caption);
                        CreateParameter(repositoryAttributeUpdate, "i_strDescription", DbType.String, ParameterDirection.Input, 1024, description);
                        CreateParameter(repositoryAttributeUpdate, "i_strStringValue", DbType.String, ParameterDirection.Input, 1024, stringValue);
                        CreateParameter(repositoryAttributeUpdate, "i_intNumericValue", DbType.Int32, ParameterDirection.Input, value: (numericValue != null ? numericValue.Value : (object)null));
                        CreateParameter(repositoryAttributeUpdate, "i_dtDateTimeValue", DbType.DateTime, ParameterDirection.Input, value: (dateTimeValue != null ? dateTimeValue.Value : (object)null));
                        AddErrorOutputParameters(repositoryAttributeUpdate);

                        ExecuteNonQuery(repositoryAttributeUpdate);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the procedure's o_bExists output under the repository lock. The answer can be
        /// out of date as soon as the lock is released, so a separate exists-then-add sequence is
        /// not atomic.
        /// </summary>
        public bool RepositoryAttributeExists(string name)
        {
            bool exists;
            using (InterprocessLock repositoryLock = GetLock())
            {
                using (DbConnection connection = CreateConnection())
                {
                    using (DbCommand repositoryAttributeExistsCommand = CreateCommand("msp_RepositoryAttributeExists", connection, CommandType.StoredProcedure))
                    {
                        repositoryAttributeExistsCommand.CommandType = CommandType.StoredProcedure;

                        CreateParameter(repositoryAttributeExistsCommand, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, name);
                        CreateParameter(repositoryAttributeExistsCommand, "o_bExists", DbType.Boolean, ParameterDirection.Output);
                        AddErrorOutputParameters(repositoryAttributeExistsCommand);

                        // ExecuteScalar reads the named output parameter and does not use a result
                        // set; the output has to be declared above under the same name.
                        exists = ExecuteScalar<bool>(repositoryAttributeExistsCommand, "o_bExists");
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Responsible for reading the specified value row from the repository table
        /// </summary>
        public void RepositoryAttributeGet(string attributeName, out string caption, out string description, out string stringValue, out int? numericValue, out DateTime? dateTimeValue)
        {
            // Every output is declared with the same size as the matching input in the Add and
            // Update methods, so a stored value is never truncated when it is read back.
            using (InterprocessLock repositoryLock = GetLock())
            {
                using (DbConnection connection = CreateConnection())
                {
                    using (DbCommand repositoryAttributeGet = CreateCommand("msp_RepositoryAttributeGet", connection, CommandType.StoredProcedure))
                    {
                        repositoryAttributeGet.CommandType = CommandType.StoredProcedure;
                        CreateParameter(repositoryAttributeGet, "i_strAttributeName", DbType.String, ParameterDirection.Input, 50, attributeName);
                        CreateParameter(repositoryAttributeGet, "o_strCaption", DbType.String, ParameterDirection.Output, 80);
                        CreateParameter(repositoryAttributeGet, "o_strDescription", DbType.String, ParameterDirection.Output, 1024);
                        CreateParameter(repositoryAttributeGet, "o_strStringValue", DbType.String, ParameterDirection.Output, 1024);
                        CreateParameter(repositoryAttributeGet, "o_intNumericValue", DbType.Int32, ParameterDirection.Output);
                        CreateParameter(repositoryAttributeGet, "o_dtDateTimeValue", DbType.DateTime, ParameterDirection.Output);
                        AddErrorOutputParameters(repositoryAttributeGet);

                        ExecuteNonQuery(repositoryAttributeGet);

                        // Caption and description are checked for DBNull in the same way as the
                        // values below, so a NULL from the procedure arrives as null.
                        caption = (string)(repositoryAttributeGet.Parameters["o_strCaption"].Value == DBNull.Value ? null : repositoryAttributeGet.Parameters["o_strCaption"].Value);
                        description = (string)(repositoryAttributeGet.Parameters["o_strDescription"].Value == DBNull.Value ? null : repositoryAttributeGet.Parameters["o_strDescription"].Value);
                        // The DBNull checks turn database nulls into C# nulls, so missing values
                        // arrive as null and not as DBNull.
                        stringValue = (string)(repositoryAttributeGet.Parameters["o_strStringValue"].Value == DBNull.Value ? null : repositoryAttributeGet.Parameters["o_strStringValue"].Value);
                        numericValue = (int?)(repositoryAttributeGet.Parameters["o_intNumericValue"].Value == DBNull.Value ? null : repositoryAttributeGet.Parameters["o_intNumericValue"].Value);
                        dateTimeValue = (DateTime?)(repositoryAttributeGet.Parameters["o_dtDateTimeValue"].Value == DBNull.Value ? null : repositoryAttributeGet.Parameters["o_dtDateTimeValue"].Value);
                    }
                }
            }
        }

        /// <summary>
        /// Responsible for reading all value rows from the repository table
        /// </summary>
        public DataSet RepositoryAttributesGet()
        {
            // Unlike the other attribute methods, this one calls the provider directly and adds
            // the three error output parameters itself, named o_bError, o_strErrorMessage and
            // o_intErrCode.
            DataSet attributes;
            using (InterprocessLock repositoryLock = GetLock())
            {
                using (DbConnection connection = m_Provider.CreateConnection())
                {
                    using (DbCommand repositoryAttributesGet = m_Provider.CreateCommand("msp_RepositoryAttributesGet", connection, CommandType.StoredProcedure, false))
                    {
                        repositoryAttributesGet.CommandType = CommandType.StoredProcedure;
                        CreateParameter(repositoryAttributesGet, "o_bError", DbType.Boolean, ParameterDirection.Output);
                        CreateParameter(repositoryAttributesGet, "o_strErrorMessage", DbType.String, ParameterDirection.Output);
                        CreateParameter(repositoryAttributesGet, "o_intErrCode", DbType.Int32, ParameterDirection.Output);

                        attributes = m_Provider.ExecuteQuery(repositoryAttributesGet);
                    }
                }
            }

            return attributes;
        }

        /// <summary>
        /// Acquire the exclusive repository lock.
        /// </summary>
        /// <remarks>
        /// Make sure to wrap the results of this function in a using block so it is cleaned up
        /// promptly when the critical section is complete - otherwise we face unpredictable
        /// delays hanging on to the repository lock.
        /// 
        /// Failed locks are typically just skipped - use with caution!
        /// </remarks>
        public InterprocessLock GetLock()
        {
            return m_Provider.GetLock();
        }

        /// <summary>
        /// Returns the batch-only lock for the repository.
        /// </summary>
        public InterprocessLock GetBatchLock()
        {
            return m_Provider.GetBatchLock();
        }

        /// <summary>
        /// Returns the maintenance-only lock for the repository.
        /// </summary>
        public InterprocessLock GetMaintenanceLock()
        {
            return m_Provider.GetMaintenanceLock();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Hook for derived classes related to closing the database.
        /// </summary>
        protected virtual void OnClose()
        {
        }

        /// <summary>
        /// Called when Dispose() is called but before the database connection is closed
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// Returns a value that is never null and is at most maxLength characters long. Null or
        /// empty input gives String.Empty. For example, "abcdef" with a maxLength of 4 gives
        /// "abcd".
        /// </summary>
        protected string SafeString(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return (String.Empty);
            }
            if (value.Length <= maxLength)
            {
                return (value);
            }
            return (value.Substring(0, maxLength));
        }

        /// <summary>
        /// Creates a DbConnection appropriate to the provider type of this instance.
        /// </summary>
        protected DbConnection CreateConnection()
        {
            return (m_Provider.CreateConnection());
        }

        /// <summary>
        /// Creates a data adapter appropriate to the provider type of this instance.
        /// </summary>
        protected DbDataAdapter CreateDataAdapter(DbCommand command)
        {
            return (m_Provider.CreateDataAdapter(command));
        }

        /// <summary>
        /// Creates an exception of the appropriate type for the current database.
        /// </summary>
        protected Exception CreateDatabaseException(Exception ex)
        {
            return (m_Provider.CreateDatabaseException(ex));
        }

        /// <summary>
        /// Responsible for creating the command that we'll use to perform our SQL action
        /// </summary>
        protected DbCommand CreateCommand(string commandText, DbConnection connection, CommandType commandType = CommandType.StoredProcedure)
        {
            // The last argument is always false for commands created through this class.
            return (m_Provider.CreateCommand(commandText, connection, commandType, false));
        }

        /// <summary>
        /// Adds the parameters used to get DB error information to the provided commmand
        /// </summary>
        protected void AddErrorOutputParameters(DbCommand command)
        {
            m_Provider.AddErrorOutputParameters(command);
        }
 
        /// <summary>
        /// Executes the current command and returns a dataset (or throws an exception explaining the error)
        /// </summary>
        protected DataSet ExecuteQuery(DbCommand command)
        {
            return (m_Provider.ExecuteQuery(command));
        }

        /// <summary>
        /// Executes the current command and returns a dataset (or throws an exception explaining the error)
        /// </summary>
        protected DataSet ExecuteQueryNoErrorHandling(DbCommand command)
        {
            return (m_Provider.ExecuteQueryNoErrorHandling(command));
        }

        /// <summary>
        /// Executes the current command and thats no dataset has been returned (or throws an exception explaining the error)
        /// </summary>
        protected void ExecuteNonQuery(DbCommand command)
        {
            m_Provider.ExecuteNonQuery(command);
        }

        protected void ExecuteNonQueryNoErrorHandling(DbCommand command)
        {
            m_Provider.ExecuteNonQueryNoErrorHandling(command);
        }

        /// <summary>
        /// Executes the current command and returns the requested output parameter
        /// </summary>
        protected T ExecuteScalar<T>(DbCommand command, string paramName)
        {
            return (m_Provider.ExecuteScalar<T>(command, paramName));
        }

        #endregion
    }
}
