using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// Exposes APIs that can be used to copy table data from one database to another
    /// </summary>
    public static class DatabaseCopyEngine
    {
        #region Constants

        /// <summary>
        /// The number of inserter tasks. Each task opens its own connection to the destination, so
        /// one copy uses up to 12 extra connections.
        /// </summary>
        private const int MaxDataParallelism = 12;

        #endregion

        #region Public static methods

        /// <summary>
        /// Copy all rows from one database/table to another database/table
        /// </summary>
        /// <param name="source">An open <see cref="IDbConnection"/> that specifies the source of the data to be copied</param>
        /// <param name="destination">An open <see cref="IDbConnection"/> that specifies the destination of the copy</param>
        /// <param name="tableName">The name of the table that data should be copied from</param>
        public static void CopyTable(IDbConnection source, IDbConnection destination, string tableName)
        {
            // The table name is joined into the SQL text as it is, without quoting, so the caller
            // must pass a valid identifier.
            CopyTable(source, destination, "SELECT * FROM " + tableName, tableName);
        }


        /// <summary>
        /// Copy a set of rows from one database/table to another database/table
        /// </summary>
        /// <param name="source">An open <see cref="IDbConnection"/> that specifies the source of the data to be copied</param>
        /// <param name="destination">An open <see cref="IDbConnection"/> that specifies the destination of the copy</param>
        /// <param name="sourceSQL">The SQL that should be used when querying the source database</param>
        /// <param name="destinationTableName">The name of the table that data should be copied to</param>
        public static void CopyTable(IDbConnection source, IDbConnection destination, string sourceSQL, string destinationTableName)
        {
            // The bounded capacity of 100 makes the reader wait whenever the inserters fall
            // behind, so at most 100 cloned commands are held in memory at a time.
            var pendingCommandQueue = new BlockingCollection<IDbCommand>(boundedCapacity: 100);
            using (var operationMetric = new OperationMetric("Loupe.Data.Database Copy", "Copying table " + destinationTableName,
                                                           "Starting copying table {0} to database {1}",
                                                           "Completed copying table {0} to database {1}",
                                                           destinationTableName, destination.Database))
            {
                using (IDbCommand readCommand = source.CreateCommand())
                {
                    readCommand.CommandText = sourceSQL;
                
                    try
                    {
                        source.Open();
                        destination.Open();

                        using (var reader = readCommand.ExecuteReader())
                        {
                            using (var insertCommand = destination.CreateCommand())
                            {
                                string paramList = String.Empty;
                                using (var schemaTable = reader.GetSchemaTable())
                                {
                                    foreach (DataRow schemaRow in schemaTable.Rows)
                                    {
                                        if (paramList.Length > 0) paramList += ", ";
                                        // The column names are used as parameter names and as the
                                        // insert column list without bracketing, so names
                                        // containing spaces or reserved words produce invalid SQL.
                                        paramList += "@" + schemaRow["ColumnName"];

                                        var dataParameter = insertCommand.CreateParameter();
                                        dataParameter.ParameterName = "@" + schemaRow["ColumnName"];
                                        dataParameter.SourceColumn = schemaRow["ColumnName"].ToString();

                                        // Only DateTime columns get an explicit DbType. All other
                                        // parameter types are inferred from the values assigned
                                        // later.
                                        if ((Type)schemaRow["DataType"] == typeof(DateTime))
                                            dataParameter.DbType = DbType.DateTime;

                                        insertCommand.Parameters.Add(dataParameter);
                                    }
                                }

                                string insertCommandText = string.Format("insert into {0} ( {1} ) values ( {2} )",
                                                                         destinationTableName, paramList.Replace("@", string.Empty), paramList);
                                insertCommand.CommandText = insertCommandText;

                                Task[] inserterTasks = new Task[MaxDataParallelism];
                                for (int index = 0; index < MaxDataParallelism; index++)
                                {
                                    // The inserters connect with a clone of the destination
                                    // rather than the open destination connection, because one
                                    // connection cannot run commands from several threads. A clone
                                    // keeps the login even once an opened connection hides the
                                    // password from its ConnectionString.
                                    var insertConnection = (SqlConnection)((ICloneable)destination).Clone();
                                    inserterTasks[index] = Task.Factory.StartNew(() => AsyncProcessCommand(pendingCommandQueue, insertConnection));
                                }

                                var insertersDone = new CancellationTokenSource();
                                Task.Factory.ContinueWhenAll(inserterTasks, completedTasks => insertersDone.Cancel());

                                try
                                {
                                    while (reader.Read())
                                    {
                                        foreach (IDbDataParameter dataParameter in insertCommand.Parameters)
                                        {
                                            object value = reader[dataParameter.SourceColumn];
                                            dataParameter.Value = value ?? DBNull.Value;
                                        }

                                        // Each row is cloned because insertCommand is reused for the
                                        // next row. The cast means this only works with a SqlClient
                                        // destination.
                                        pendingCommandQueue.Add((IDbCommand)((SqlCommand)insertCommand).Clone(), insertersDone.Token);
                                    }
                                }
                                catch (OperationCanceledException)
                                {
                                    // Every inserter has stopped, so WaitAll below reports why.
                                }
                                finally
                                {
                                    // CompleteAdding lets GetConsumingEnumerable finish once the queue
                                    // is empty. Without it, the inserters and WaitAll would never
                                    // return.
                                    pendingCommandQueue.CompleteAdding();
                                }
                                // If an insert fails, WaitAll throws an AggregateException. The
                                // rows run on several connections in no fixed order, without a
                                // shared transaction, so the rows already inserted stay in place.
                                Task.WaitAll(inserterTasks);
                            }
                        }
                    }
                    finally
                    {
                        destination.Close();
                        source.Close();
                    }
                }
            }
        }

        static void AsyncProcessCommand(BlockingCollection<IDbCommand> pendingCommands, SqlConnection insertConnection)
        {
            try
            {
                using (insertConnection)
                {
                    insertConnection.Open();
                    foreach (IDbCommand pendingCommand in pendingCommands.GetConsumingEnumerable())
                    {
                        // Each command is disposed after it executes, because the clone belongs to
                        // the inserter that took it from the queue.
                        using (pendingCommand)
                        {
                            pendingCommand.Connection = insertConnection;
                            pendingCommand.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                //expected we should just exit quietly.
            }
        }

        /// <summary>
        /// Remove all data from the target table
        /// </summary>
        /// <param name="target">An <see cref="IDbConnection"/> that specifies the database containing the table</param>
        /// <param name="tableName">The name of the table that should be truncated</param>
        public static void TruncateTable(IDbConnection target, string tableName)
        {
            using (IDbCommand truncateCommand = target.CreateCommand())
            {
                // This uses DELETE instead of TRUNCATE TABLE. The table name is inserted into the
                // text without quoting.
                truncateCommand.CommandText = string.Format("DELETE {0};", tableName);
                truncateCommand.CommandType = CommandType.Text;

                try
                {
                    // The connection is opened here and always closed afterwards, so the target
                    // must be passed in closed.
                    target.Open();
                    truncateCommand.ExecuteNonQuery();
                }
                finally
                {
                    target.Close();
                }
            }
        }

        #endregion
    }
}
