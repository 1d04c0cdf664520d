/*
 * Indexes log content into a SQL Server database and searches it, running every operation as a
 * stored procedure. The constructor builds one connection string from the add-in's common
 * configuration and the credentials the search controller supplies, and keeps it for the object's
 * lifetime. Each public operation opens its own short-lived connection, creates a command,
 * attaches typed input parameters through a shared helper, and then either executes it or fills a
 * DataSet from its result sets. The static connection test builds a separate connection string
 * from explicit settings, so they can be checked without an instance.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

using Garvatec;
using Garvatec.Agent;
using Garvatec.Analyst;
using Garvatec.Analyst.AddIn;
using Garvatec.Data;

namespace Garvatec.AddIn.Search.Internal
{
    /// <summary>
    /// Controls the SQL database content indexing
    /// </summary>
    internal class SearchRepository
    {
        /// <summary>
        /// Create a new Repository
        /// </summary>
        public SearchRepository(IAddInContext context)
        {
            m_Context = context;
            // Both casts throw InvalidCastException if the context carries a different controller
            // or configuration type, so construction fails before any database call.
            m_Controller = (LogMessageSearchController)m_Context.Controller;

            CommonConfig common = (CommonConfig)m_Context.Configuration.Common;

            bool useIntegratedAuthentication;
            string userName;
            string password;
            // Credentials are read only once; the connection string built from them is not rebuilt
            // later, so new credentials need a new repository.
            m_Controller.GetDatabaseCredentials(out useIntegratedAuthentication, out userName, out password);

            m_ConnectionString = CreateConnectionString(common.SqlServer, common.Database, useIntegratedAuthentication, userName, password);
        }

        /// <summary>
        /// Test a connection with the specified credentials.  Throws exception is connection fails, returns true if connected.
        /// </summary>
        public static bool TestConnection(string sqlServer, string database, bool useIntegratedAuthentication, string userName, string password)
        {
            // Returns true only when both the open and the query succeed; any failure, such as an
            // unreachable server or a rejected login, propagates as an exception rather than
            // producing false.
            bool success = false;

            string connectionString = CreateConnectionString(sqlServer, database, useIntegratedAuthentication, userName, password);
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = new SqlCommand("SELECT @@VERSION", connection))
                {
                    connection.Open();

                    command.ExecuteNonQuery(); //if server doesn't exist this will throw, otherwise we're good to go.

                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Remove the specified session from the search index
        /// </summary>
        public void RemoveSession(Guid sessionId)
        {
            // Each call gets a new connection that is disposed at the end of the using block;
            // ExecuteNonQuery opens it on demand.
            using (SqlConnection connection = CreateConnection())
            {
                using (SqlCommand command = CreateCommand("dbo.msp_SessionRemove", connection))
                {
                    CreateParameter(command, "@SessionId", DbType.Guid, ParameterDirection.Input, size:null, value:sessionId);

                    ExecuteNonQuery(command);
                }
            }
        }

        /// <summary>
        /// Adds a new message for the specified session
        /// </summary>
        public void AddLogContent(Guid sessionId, LogDataElement element, string value, DateTimeOffset firstOccurrence, DateTimeOffset lastOccurrence, int occurrences)
        {
            using (SqlConnection connection = CreateConnection())
            {
                using (SqlCommand command = CreateCommand("dbo.msp_LogContentAdd", connection))
                {
                    CreateParameter(command, "@SessionId", DbType.Guid, ParameterDirection.Input, size:null, value:sessionId);
                    // The element is sent by its enum name, so renaming a LogDataElement member
                    // changes the stored values; SearchLogContent filters using the same ToString
                    // text.
                    CreateParameter(command, "@DataElementName", DbType.String, ParameterDirection.Input, size:50, value:element.ToString());
                    // No size is given for the content, so SqlClient sizes the parameter from the
                    // string itself.
                    CreateParameter(command, "@DataContent", DbType.String, ParameterDirection.Input, size:null, value:value);
                    CreateParameter(command, "@FirstOccurrence", DbType.DateTimeOffset, ParameterDirection.Input, size:null, value:firstOccurrence);
                    CreateParameter(command, "@LastOccurrence", DbType.DateTimeOffset, ParameterDirection.Input, size:null, value:lastOccurrence);
                    CreateParameter(command, "@Occurrences", DbType.Int32, ParameterDirection.Input, size:null, value:occurrences);

                    ExecuteNonQuery(command);
                }
            }
        }

        /// <summary>
        /// Searches the specified repository using the Fulltext search optional parameters
        /// </summary>
        public DataSet SearchLogContent(string criteria,
            int maxResults,
            Guid? sessionIdFilter,
            LogDataElement elementFilter,
            DateTimeOffset? rangeStart,
            DateTimeOffset? rangeEnd)
        {
            DataSet results;

            // None and All both mean no element restriction and are sent as null; any other member
            // is sent by name, matching how AddLogContent stored it.
            string dataElementNameFilter;
            switch (elementFilter)
            {
                case LogDataElement.None:
                case LogDataElement.All:
                    dataElementNameFilter = null;
                    break;
                default:
                    dataElementNameFilter = elementFilter.ToString();
                    break;
            }

            using (SqlConnection connection = CreateConnection())
            {
                using (SqlCommand command = CreateCommand("dbo.msp_LogContentSearch", connection))
                {
                    CreateParameter(command, "@SearchCondition", DbType.String, ParameterDirection.Input, size:null, value:criteria);
                    CreateParameter(command, "@TopNResults", DbType.Int32, ParameterDirection.Input, size:null, value:maxResults);
                    CreateParameter(command, "@SessionIdFilter", DbType.Guid, ParameterDirection.Input, size:null, value:sessionIdFilter);
                    CreateParameter(command, "@DataElementNameFilter", DbType.String, ParameterDirection.Input, 50, dataElementNameFilter);
                    // The conditional needs an object on both branches; an unset bound becomes a
                    // null parameter value, passed the same way as a null session filter or
                    // element name.
                    CreateParameter(command, "@TimeRangeStart", DbType.DateTimeOffset, ParameterDirection.Input, size:null, value:(rangeStart != null) ? rangeStart.Value : (object)null);
                    CreateParameter(command, "@TimeRangeEnd", DbType.DateTimeOffset, ParameterDirection.Input, size:null, value:(rangeEnd != null) ? rangeEnd.Value : (object)null);

                    // SqlDataAdapter.Fill opens a closed connection itself and closes it again, so
                    // no explicit Open is needed on this path.
                    results = ExecuteQuery(command);
                }
            }

            return results;
        }

        private static string CreateConnectionString(string sqlServer, string database, bool useIntegratedAuthentication, string userName, string password)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            // Null settings are turned into empty strings before they reach the builder.
            builder.DataSource = sqlServer ?? string.Empty;
            builder.InitialCatalog = database ?? string.Empty;
            // Forces TCP instead of named pipes or shared memory.
            builder.UseTcpIp();

            if (useIntegratedAuthentication)
            {
                // With integrated security the user name and password arguments are ignored and
                // the process's Windows identity is used instead.
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = userName ?? string.Empty;
                builder.Password = password ?? string.Empty;
            }
            return builder.ConnectionString;
        }

        private SqlConnection CreateConnection()
        {
            // Only the connection string is shared; each caller owns the returned connection and
            // must dispose it.
            return new SqlConnection(m_ConnectionString);
        }

        private SqlCommand CreateCommand(string commandText, DbConnection connection, CommandType commandType = CommandType.StoredProcedure)
        {
            // Commands default to stored procedures, so commandText is a procedure name unless
            // another CommandType is passed; the cast requires a SqlConnection.
            return new SqlCommand(commandText, (SqlConnection)connection) { CommandType = commandType };
        }

        /// <summary>
        /// Creates a new SqlDataAdapter for the specified command
        /// </summary>
        private SqlDataAdapter CreateDataAdapter(DbCommand command)
        {
            return new SqlDataAdapter((SqlCommand)command);
        }

        private SqlParameter CreateParameter(DataAdapter adapter, string name, DbType dbType, ParameterDirection direction, int? size = null, Object value = null)
        {
            SqlDataAdapter sqlData = (SqlDataAdapter)adapter;

            return CreateParameter(sqlData.SelectCommand, name, dbType, direction, size, value);
        }

        private SqlParameter CreateParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction, int? size = null, Object value = null)
        {
            // The command's own factory method creates the parameter, and the cast means a
            // non-SqlClient command throws here.
            SqlParameter parameter = (SqlParameter)command.CreateParameter();

            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = direction;
            parameter.Value = value;

            if (size != null)
                parameter.Size = size.Value;

            command.Parameters.Add(parameter);

            return parameter;
        }

        private int ExecuteNonQuery(DbCommand command)
        {
            // Opens only when needed, so a caller may pass an already open connection; closing is
            // left to the caller's using block.
            if (command.Connection.State != ConnectionState.Open)
            {
                command.Connection.Open();
            }

            int rows = command.ExecuteNonQuery();

            return rows;
        }

        private DataSet ExecuteQuery(DbCommand command)
        {
            DbDataAdapter dataAdapter = CreateDataAdapter(command);

            // The DataSet and its first table are named after the procedure; when it returns
            // several result sets, Fill adds one table per set with a numeric suffix. The results
            // grid relies on this, reading Tables[0] for result rows and Tables[1] to map
            // LogContentId to SessionId.
            DataSet dataSet = new DataSet(command.CommandText);

            dataAdapter.Fill(dataSet, command.CommandText);

            return dataSet;
        }

        private void FillDataTable(DataAdapter adapter, DataTable dataSet)
        {
            SqlDataAdapter sqlAdapter = (SqlDataAdapter)adapter;

            using (SqlConnection connection = this.CreateConnection())
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }

                // The adapter's select command is pointed at a fresh connection that lives only
                // for this fill.
                sqlAdapter.SelectCommand.Connection = connection;

                sqlAdapter.Fill(dataSet);
            }
        }

        private readonly IAddInContext m_Context;
        private readonly LogMessageSearchController m_Controller;

        /// <summary>
        /// Built once in the constructor and reused by every CreateConnection call.
        /// </summary>
        private readonly string m_ConnectionString;
    }
}
