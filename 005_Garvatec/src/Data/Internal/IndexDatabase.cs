using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;

using Garvatec.Analyst.Data;


namespace Garvatec.Data.Internal
{
    /// <summary>
    /// A database of Garvatec index data.  Since Garvatec does not support foreign key constraints (any more due to data write performance).
    /// </summary>
    /// <remarks>Abstracted to support both VistaDB and SQL Express in the Repository Server</remarks>
    [DebuggerStepThrough]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Garvatec", Justification="The product and company name and thus a valid word in this contextthis context")]
    public class IndexDatabase : DatabaseBase
    {
        /// <summary>Construct a new database of the specified database access technology</summary>
        /// <param name="provider">The type of database provider.  Use the same identifier you pass to the <see cref="DatabaseFactory"/> when constructing databases.</param>
        public IndexDatabase(DatabaseProviderBase provider) : base(provider)
        { }

        /// <summary>
        /// Returns the path and each ancestor back to the root
        /// </summary>
        /// <param name="Id">The Id of the folder to get</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "The name is directly based on stored procedure name and responsibility")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "The only way to return multiple values from stored procedures")]
        public DataSet FolderGetPath(Guid Id)
        {
            // GetLock hands back a disposable lock object that lives for the whole body. Because
            // the using blocks nest, disposal runs in reverse order: the command first, then the
            // connection, and the lock last. The connection's entire lifetime therefore falls
            // inside the lock's lifetime, and every public method in this class follows the same
            // order.
            using (IDisposable lockObject = GetLock())
            {
                // A new connection is created for each call and disposed when the call ends.
                // Nothing in this class keeps a connection between calls, so two calls never share
                // one.
                using ( DbConnection connection = CreateConnection() )
                {
                    // The command is bound to the connection just created and is disposed before
                    // it. The procedure name passed here is the only link between this method and
                    // the database routine, so renaming either side breaks the call.
                    using ( DbCommand command = CreateCommand("msp_FolderGetPath", connection, CommandType.StoredProcedure) )
                    {
                        // The command type is assigned again even though CreateCommand already
                        // received CommandType.StoredProcedure. From this statement on, the
                        // command is a procedure call whatever the helper set.
                        command.CommandType = CommandType.StoredProcedure;

                        // CreateParameter takes the command, the parameter name, its DbType, the
                        // direction, an optional size and the value. The size is null here, as it
                        // is for every Guid in this class, and the folder Id is the only input.
                        CreateParameter(command, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, Id);

                        // AddErrorOutputParameters is called after the procedure's own parameters
                        // are bound and before execution, the same position it takes in every
                        // method that uses it.
                        AddErrorOutputParameters(command);
                        // The DataSet from ExecuteQuery is returned from inside the using blocks.
                        // C# evaluates the return value first and then disposes the command, the
                        // connection and the lock. This works because a DataSet holds its rows in
                        // memory and needs no open connection afterwards.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the folder session relationship exists
        /// </summary>
        /// <param name="folderId">The critiera: Folder Id</param>
        /// <param name="sessionId">The criteria: Session Id</param>
        public bool FolderSessionExistsBySession(Guid folderId, Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_FolderSessionExistsBySession", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The check is on the pair of Ids: folder first, then session, each bound
                        // as a Guid with no size. Neither Id alone decides the answer.
                        CreateParameter(command,"i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        // o_bExists starts with a null value. The procedure fills it during
                        // execution, and ExecuteScalar below reads it back by name.
                        CreateParameter(command,"o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        // The error outputs are appended after o_bExists, so the existence flag
                        // and the error information come back from the same execution.
                        AddErrorOutputParameters(command);

                        // ExecuteScalar<bool> is handed the output name o_bExists and returns that
                        // value as a bool. The local is kept only to be returned, so the method
                        // yields true or false and nothing else.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the folder session relationship if it exists
        /// </summary>
        /// <param name="folderId">The critiera: Folder Id</param>
        /// <param name="sessionId">The criteria: Session Id</param>
        public bool FolderSessionRemove(Guid folderId, Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // The procedure named here is msp_FolderSessionRemoveBySession, while the C#
                    // method drops the BySession suffix. A search for this procedure needs the
                    // full name.
                    using ( DbCommand command = CreateCommand("msp_FolderSessionRemoveBySession", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The same pair of inputs, in the same order, as the existence check
                        // above, so both methods address the same folder-session relationship.
                        CreateParameter(command,"i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        // The removal reports through o_bExists rather than a row count. The
                        // caller learns only whether the pair was present when the procedure ran.
                        CreateParameter(command,"o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The flag becomes the method's result unchanged. A false result means no
                        // matching relationship was found.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the specified folder - returns true if it existed
        /// </summary>
        /// <param name="Id">The criteria: Folder Id</param>
        public bool FolderRemove(Guid Id)
        {
            // The lock, connection and command are nested exactly as in the other methods, so
            // their disposal order is the same here.
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_FolderRemove", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The folder is addressed as i_uidId rather than the i_uidFolderId used by
                        // the folder-session procedures. Parameter names differ from procedure to
                        // procedure and must be copied exactly.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, Id);

                        // As with the other removals, the result is the o_bExists flag: true when
                        // a folder with that Id existed, false when none did.
                        CreateParameter(command,"o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // ExecuteScalar<bool> reads the flag by name. The lock and connection are
                        // released only after this value is taken.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the folder statistics
        /// </summary>
        /// <param name="Id">The criteria: Folder Id</param>
        /// <param name="sessions">Number of sessions in the folder</param>
        /// <param name="problemSessions">Number of sessions in the folder in progress or abnormally terminated</param>
        /// <param name="files">Number of files comprising sessions in the folder</param>
        /// <param name="fileBytes">Size in bytes of all of the session files in the folder</param>
        public void FolderStatsGet(Guid Id, out int sessions, out int problemSessions, out int files, out long fileBytes)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_FolderStatsGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // One input and four outputs are bound. Each output starts as null and is
                        // filled by the procedure.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, Id);
                        CreateParameter(command,"o_intSessions", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intProblemSessions", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intFiles", DbType.Int32, ParameterDirection.Output, null, null);
                        // The byte total is Int64 while the other three counts are Int32, because
                        // a byte sum passes the Int32 limit quickly. For example, 3 GB of session
                        // files is 3,221,225,472 bytes, which is above 2,147,483,647.
                        CreateParameter(command,"o_lFileSizeBytes", DbType.Int64, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);
                        // The outputs are read only after ExecuteNonQuery returns, because the
                        // procedure writes them during execution and they hold nothing useful
                        // before.
                        ExecuteNonQuery(command);

                        // Each value is unboxed straight to its type. A DBNull in any of the four
                        // outputs throws InvalidCastException, so the procedure has to supply all
                        // of them.
                        sessions = (int)command.Parameters["o_intSessions"].Value;
                        problemSessions = (int)command.Parameters["o_intProblemSessions"].Value;
                        files = (int)command.Parameters["o_intFiles"].Value;
                        // fileBytes is unboxed as long, matching its Int64 declaration. Unboxing a
                        // boxed long as int, or the reverse, throws, so the DbType and the cast
                        // have to change together.
                        fileBytes = (long)command.Parameters["o_lFileSizeBytes"].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Add or update a log event, and return its Id
        /// </summary>
        /// <param name="sessionId">The session containing the event</param>
        /// <param name="title">The log event title (which will be built if empty)</param>
        /// <param name="firstOccurrence">The first log message that is part of this log event grouping (not necessarily the first in the session)</param>
        /// <param name="lastOccurrenceDt">The last log message that is part of this log event grouping (not necessarily the last in the session)</param>
        /// <param name="occurrences">The total number of log messages matching this log event grouping within the session</param>
        /// <returns>The log event Id assigned (or found for an existing log event)</returns>
        public Guid SetLogEvent( Guid sessionId, string title, ILogMessage firstOccurrence, DateTimeOffset lastOccurrenceDt, int occurrences )
        {
            // Like every method here, this one holds the lock from GetLock for the whole call, so
            // the event write and the Id read back happen under the same lock.
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_LogEventSet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The session Id scopes the event. The remaining inputs, apart from the
                        // occurrence count, are taken from firstOccurrence. A null firstOccurrence
                        // therefore throws NullReferenceException when its properties are read,
                        // before the procedure runs.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        // Severity is sent as its ToString text in a 50-character parameter rather
                        // than as a number, so the stored value is a name.
                        CreateParameter(command, "i_strSeverityName", DbType.String, ParameterDirection.Input, 50, firstOccurrence.Severity.ToString());
                        // Category and caption go through SafeString with a limit of 1024, the
                        // same as their declared size.
                        CreateParameter(command, "i_strCategory", DbType.String, ParameterDirection.Input, 1024, SafeString(firstOccurrence.CategoryName, 1024));
                        // The class name also goes through SafeString with a limit of 1024, but
                        // its parameter is declared with no size.
                        CreateParameter(command, "i_strClass", DbType.String, ParameterDirection.Input, null, SafeString(firstOccurrence.ClassName, 1024));
                        CreateParameter(command, "i_strCaption", DbType.String, ParameterDirection.Input, 1024, SafeString(firstOccurrence.Caption, 1024));
                        // The occurrence count is sent unchanged as Int32. This method does not
                        // check it against anything.
                        CreateParameter(command, "i_intOccurrences", DbType.Int32, ParameterDirection.Input, null, occurrences);
                        
                        // o_uidLogEventId comes back filled by the procedure. Per the summary, it
                        // holds either a new Id or the Id of the matching existing event.
                        CreateParameter(command, "o_uidLogEventId", DbType.Guid, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);
                        // ExecuteScalar<Guid> returns the o_uidLogEventId output typed as Guid,
                        // and that becomes the method's result.
                        Guid logEventId = ExecuteScalar<Guid>(command, "o_uidLogEventId");
                        return logEventId;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the unique category names as records with Id and Name fields, containing the log message categories for messages in this session.
        /// </summary>
        /// <param name="sessionId">The session to get the information for</param>
        /// <returns>
        /// <remarks>This method returns the unique category names as records with Id and Name fields, containing the log message 
        /// categories for messages in this session.</remarks>
        /// </returns>
        public DataSet LogMessageCategoriesGet(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_LogMessageCategoriesGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The session Id is the only filter, so the categories returned belong to
                        // that one session, not to the repository as a whole.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        AddErrorOutputParameters(command);
                        // The rows come back through ExecuteQuery as a DataSet, which stays usable
                        // after the connection is disposed.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns Add a metric definition
        /// </summary>
        /// <param name="id">The id of the metric definition</param>
        /// <param name="name">The name of the metric - for .Net this is the full name of the metric type expressed in _@Type format</param>
        /// <param name="nameSpace">The namespace for the metric</param>
        /// <param name="category">An optional category designation for this specific metric</param>
        /// <param name="counterName">The name of the underlying performance counter that reported this metric</param>
        /// <param name="caption">The caption of the metric</param>
        /// <param name="description">The description of the metric</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Values are already validated")]
        public void MetricDefinitionAdd(Guid id, string name, string nameSpace, string category, string counterName, string caption, string description)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // CreateCommand is called here without a command type, and the type is not set
                    // afterwards. This command relies on the two-argument overload for how the
                    // procedure is run, as do the other methods that declare their error outputs
                    // by hand.
                    using ( DbCommand command = CreateCommand("msp_MetricDefinitionAdd", connection) )
                    {
                        // The inputs follow the declaration order: Id, then name (450), namespace,
                        // category, counter name and caption (256 each), then description (1024).
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        // The name parameter is sized 450, larger than the other short strings.
                        // Longer names are left to the provider and procedure, since no SafeString
                        // is applied here.
                        CreateParameter(command,"i_strName", DbType.String, ParameterDirection.Input, 450, name);
                        CreateParameter(command,"i_strNameSpace", DbType.String, ParameterDirection.Input, 256, nameSpace);
                        CreateParameter(command,"i_strCategory", DbType.String, ParameterDirection.Input, 256, category);
                        CreateParameter(command,"i_strCounterName", DbType.String, ParameterDirection.Input, 256, counterName);
                        CreateParameter(command,"i_strCaption", DbType.String, ParameterDirection.Input, 256, caption);
                        // Only the description passes through SafeString, with the same 1024 limit
                        // as its declared size. The other strings are bound exactly as given,
                        // including null.
                        CreateParameter(command,"i_strDescription", DbType.String, ParameterDirection.Input, 1024, SafeString(description, 1024));

                        // The three error outputs are declared here rather than through
                        // AddErrorOutputParameters: o_bError is a flag, o_strErrorMessage holds up
                        // to 1024 characters, and o_intErrCode is a number.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back after execution. The method returns nothing, so the
                        // caller learns only whether ExecuteNonQuery completed or threw.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Add a metric definition or return the Id of an existing metric definition that's homomorphic
        /// </summary>
        /// <param name="id">The id of the metric definition</param>
        /// <param name="name">The name of the metric - for .Net this is the full name of the metric type expressed in _@Type format</param>
        /// <param name="nameSpace">The namespace for the metric</param>
        /// <param name="category">An optional category designation for this specific metric</param>
        /// <param name="counterName">The name of the underlying performance counter that reported this metric</param>
        /// <param name="caption">The caption of the metric</param>
        /// <param name="description">The description of the metric</param>
        /// <param name="definitionId">The unique Id of the definition as held by the repository - may be different than the input value if it's homomorphic with an existing definition</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Values are already validated")]
        public void MetricDefinitionAddOrGet(Guid id, string name, string nameSpace, string category, string counterName, string caption, string description, out Guid definitionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_MetricDefinitionAddOrGet", connection) )
                    {
                        // The inputs match MetricDefinitionAdd field for field, with the same
                        // sizes and the same SafeString treatment of the description, so both
                        // procedures receive the same definition.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"i_strName", DbType.String, ParameterDirection.Input, 450, name);
                        CreateParameter(command,"i_strNameSpace", DbType.String, ParameterDirection.Input, 256, nameSpace);
                        CreateParameter(command,"i_strCategory", DbType.String, ParameterDirection.Input, 256, category);
                        CreateParameter(command,"i_strCounterName", DbType.String, ParameterDirection.Input, 256, counterName);
                        CreateParameter(command,"i_strCaption", DbType.String, ParameterDirection.Input, 256, caption);
                        CreateParameter(command,"i_strDescription", DbType.String, ParameterDirection.Input, 1024, SafeString(description, 1024));
                        // o_uidId is declared ahead of the error outputs. It carries the Id the
                        // repository holds for this definition, which can differ from the input
                        // Id.
                        CreateParameter(command,"o_uidId", DbType.Guid, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // definitionId is assigned from ExecuteScalar<Guid> keyed by o_uidId.
                        // Later references to this definition should use this returned Id, for
                        // instance as the metricDefinitionId given to MetricInstanceAdd.
                        definitionId = ExecuteScalar<Guid>(command, "o_uidId");
                    }
                }
            }
        }

        /// <summary>
        /// Gets an existing metric definition's attributes
        /// </summary>
        /// <param name="id">The id of the definition</param>
        /// <param name="name">The name of the metric - for .Net this is the full name of the metric type expressed in _@Type format</param>
        /// <param name="nameSpace">The namespace for the metric</param>
        /// <param name="category">An optional category designation for this specific metric</param>
        /// <param name="counterName">The name of the underlying performance counter that reported this metric</param>
        /// <param name="caption">The caption of the metric</param>
        /// <param name="description">The description of the metric</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Object)", Justification = "The major functions of the method are wrapped in a try/catch block, but the analyzer doesn't recognize this")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "The wrapper is created outside the try block only to make it easy to throw the correct exception type")]
        public void MetricDefinitionGet(Guid id, out string name, out string nameSpace, out string category, out string counterName, out string caption, out string description)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_MetricDefinitionGet", connection) )
                    {
                        // The Id goes in, and six string outputs come back. Their sizes are 450,
                        // 256, 256, 256, 256 and 1024, the same limits MetricDefinitionAdd uses
                        // for the inputs.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);

                        CreateParameter(command,"o_strName", DbType.String, ParameterDirection.Output, 450, null);
                        CreateParameter(command,"o_strNameSpace", DbType.String, ParameterDirection.Output, 256, null);
                        CreateParameter(command,"o_strCategory", DbType.String, ParameterDirection.Output, 256, null);
                        CreateParameter(command,"o_strCounterName", DbType.String, ParameterDirection.Output, 256, null);
                        CreateParameter(command,"o_strCaption", DbType.String, ParameterDirection.Output, 256, null);
                        CreateParameter(command,"o_strDescription", DbType.String, ParameterDirection.Output, 1024, null);

                        // The error outputs are declared by hand, and this method reads them
                        // itself below instead of leaving that to a helper.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The try covers opening, executing and reading. A provider exception at
                        // any of those steps reaches the two catch clauses below.
                        try
                        {
                            // The connection is opened here only when it is not already open,
                            // because the command is run directly with command.ExecuteNonQuery
                            // rather than through a base-class helper.
                            if (command.Connection.State != ConnectionState.Open)
                                command.Connection.Open();

                            // ExecuteNonQuery is used even though data comes back, because every
                            // value arrives through output parameters and there is no result set
                            // to read.
                            command.ExecuteNonQuery();

                            // o_bError is checked before any data output is read. When it is set,
                            // the procedure's message and code become a GarvatecDatabaseException,
                            // and the six outputs are never read.
                            bool bError = (bool)command.Parameters["o_bError"].Value;
                            if (bError)
                            {
                                string strErrorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                                int intErrCode = (int)command.Parameters["o_intErrCode"].Value;
                                // The exception takes the procedure's error code first, its
                                // message second, and null as the third argument.
                                throw new GarvatecDatabaseException(intErrCode, strErrorMessage, null);
                            }

                            // Each output is cast straight to string. An output that arrives as
                            // DBNull makes the cast throw InvalidCastException, which neither
                            // catch clause handles, so it reaches the caller unchanged.
                            name = (string)command.Parameters["o_strName"].Value;
                            nameSpace = (string)command.Parameters["o_strNameSpace"].Value;
                            category = (string)command.Parameters["o_strCategory"].Value;
                            counterName = (string)command.Parameters["o_strCounterName"].Value;
                            caption = (string)command.Parameters["o_strCaption"].Value;
                            // The description is cast like the others. It is the longest output,
                            // at 1024 characters, matching the SafeString limit used when it was
                            // written.
                            description = (string)command.Parameters["o_strDescription"].Value;
                        }
                        catch (VistaDB.Diagnostic.VistaDBSQLException vistaDbException)
                        {
                            // A VistaDB exception is passed to CreateDatabaseException, and the
                            // result is thrown in its place, so callers handle the converted
                            // exception rather than the VistaDB one.
                            throw CreateDatabaseException(vistaDbException);
                        }
                        catch (System.Data.SqlClient.SqlException sqlException)
                        {
                            // SqlClient exceptions take the same route as the VistaDB ones, so
                            // both database engines are handled by the same code.
                            throw CreateDatabaseException(sqlException);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an instance of a metric
        /// </summary>
        /// <param name="id">The id of the instance</param>
        /// <param name="metricDefinitionId">The metric definition for this metric instance</param>
        /// <param name="sessionId">The session id that this metric went with</param>
        /// <param name="instanceName">The name of the specific instance for multiple instance metrics</param>
        /// <param name="sampleCount">The number of samples represented by this instance</param>
        /// <param name="minValue">The minimum value reported from all samples</param>
        /// <param name="maxValue">The maximum value reported from all samples</param>
        /// <param name="averageValue">The average value of all samples</param>
        /// <param name="percentileValue">The percentile value of all samples (usually the 98th)</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Int32)", Justification = "All parameters that don't accept null are validated before being passed, parameters that do accept null are allowed to be null.")]
        public void MetricInstanceAdd(Guid id, Guid metricDefinitionId, Guid sessionId, string instanceName, int sampleCount, double minValue, double maxValue, double averageValue, double percentileValue)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_MetricInstanceAdd", connection) )
                    {
                        // Three Guids tie the instance to its own Id, to its metric definition and
                        // to its session. The definition Id is expected to be the one the
                        // repository holds for the definition.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"i_uidMetricDefinitionId", DbType.Guid, ParameterDirection.Input, null, metricDefinitionId);
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        // The instance name is limited to 120 characters and does not pass through
                        // SafeString, so a null name is bound as given.
                        CreateParameter(command,"i_strInstanceName", DbType.String, ParameterDirection.Input, 120, instanceName);
                        // The sample count and the four statistics are sent as given. Nothing here
                        // checks that the minimum, maximum, average and percentile are consistent
                        // with each other.
                        CreateParameter(command,"i_intSampleCount", DbType.Int32, ParameterDirection.Input, null, sampleCount);
                        CreateParameter(command,"i_fMinValue", DbType.Double, ParameterDirection.Input, null, minValue);
                        CreateParameter(command,"i_fMaxValue", DbType.Double, ParameterDirection.Input, null, maxValue);
                        CreateParameter(command,"i_fAverageValue", DbType.Double, ParameterDirection.Input, null, averageValue);
                        CreateParameter(command,"i_fPercentileValue", DbType.Double, ParameterDirection.Input, null, percentileValue);

                        // The error outputs are declared by hand, matching the other metric
                        // methods in this class.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back, and the method returns nothing.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Gets an existing metric instance definition's attributes
        /// </summary>
        /// <param name="id">The id of the instance</param>
        /// <param name="metricDefinitionId">The metric definition for this metric instance</param>
        /// <param name="sessionId">The session id that this metric went with</param>
        /// <param name="instanceName">The name of the specific instance for multiple instance metrics</param>
        /// <param name="sampleCount">The number of samples represented by this instance</param>
        /// <param name="minValue">The minimum value reported from all samples</param>
        /// <param name="maxValue">The maximum value reported from all samples</param>
        /// <param name="averageValue">The average value of all samples</param>
        /// <param name="percentileValue">The percentile value of all samples (usually the 98th)</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "The wrapper is created outside the try block only to make it easy to throw the correct exception type")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "The major functions of the method are wrapped in a try/catch block, but the analyzer doesn't recognize this")]
        public void MetricInstanceGet(Guid id, out Guid metricDefinitionId, out Guid sessionId, out string instanceName, out int sampleCount, out double minValue, out double maxValue, out double averageValue, out double percentileValue)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_MetricInstanceGet", connection) )
                    {
                        // The Id goes in. Eight outputs come out, one for each input of
                        // MetricInstanceAdd apart from the instance's own Id.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);

                        CreateParameter(command,"o_uidMetricDefinitionId", DbType.Guid, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_uidSessionId", DbType.Guid, ParameterDirection.Output, null, null);
                        // The instance name output is sized 120, the same limit the add method
                        // applies to the input.
                        CreateParameter(command,"o_strInstanceName", DbType.String, ParameterDirection.Output, 120, null);
                        CreateParameter(command,"o_intSampleCount", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_fMinValue", DbType.Double, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_fMaxValue", DbType.Double, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_fAverageValue", DbType.Double, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_fPercentileValue", DbType.Double, ParameterDirection.Output, null, null);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // This follows the same structure as MetricDefinitionGet: open the
                        // connection if needed, execute directly, check o_bError, then read the
                        // outputs.
                        try
                        {
                            // The connection is opened only when it is not already open, because
                            // the command is executed directly below rather than through a helper.
                            if (command.Connection.State != ConnectionState.Open)
                                command.Connection.Open();

                            command.ExecuteNonQuery();

                            // Checking the error flag first keeps error results from being read as
                            // instance data.
                            bool bError = (bool)command.Parameters["o_bError"].Value;
                            if (bError)
                            {
                                string strErrorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                                int intErrCode = (int)command.Parameters["o_intErrCode"].Value;
                                // The exception carries the error code and message from the
                                // procedure's outputs, and nothing further is read.
                                throw new GarvatecDatabaseException(intErrCode, strErrorMessage, null);
                            }

                            // Both Guid outputs are unboxed directly, so both Ids must be present
                            // in the reply or InvalidCastException is thrown.
                            metricDefinitionId = (Guid)command.Parameters["o_uidMetricDefinitionId"].Value;
                            sessionId = (Guid)command.Parameters["o_uidSessionId"].Value;
                            // instanceName is the only output mapped from DBNull to null, since an
                            // instance may have no name. Every other output is cast directly and
                            // throws InvalidCastException on DBNull.
                            instanceName = command.Parameters["o_strInstanceName"].Value == DBNull.Value ? null : (string)command.Parameters["o_strInstanceName"].Value;
                            // The count and the four doubles are unboxed as int and double,
                            // matching their DbType declarations. A mismatch between the declared
                            // type and the cast would throw.
                            sampleCount = (int)command.Parameters["o_intSampleCount"].Value;
                            minValue = (double)command.Parameters["o_fMinValue"].Value;
                            maxValue = (double)command.Parameters["o_fMaxValue"].Value;
                            averageValue = (double)command.Parameters["o_fAverageValue"].Value;
                            percentileValue = (double)command.Parameters["o_fPercentileValue"].Value;
                        }
                        catch (VistaDB.Diagnostic.VistaDBSQLException vistaDbException)
                        {
                            // A VistaDB exception is converted through CreateDatabaseException, as
                            // in the other methods that execute the command themselves.
                            throw CreateDatabaseException(vistaDbException);
                        }
                        catch (System.Data.SqlClient.SqlException sqlException)
                        {
                            // A SqlClient exception is converted the same way, so both providers
                            // are handled alike.
                            throw CreateDatabaseException(sqlException);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs msp_PerformPartialSessionCleanup with only the error outputs attached and returns
        /// nothing. The method takes no arguments, so the procedure alone decides which sessions it
        /// touches, and the caller learns only whether the call completed or threw.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "The name is directly based on stored procedure name and responsibility")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "The only way to return multiple values from stored procedures")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Garvatec.Data.DatabaseBase.ExecuteQuery(VistaDB.Provider.VistaDBCommand)", Justification = "The result is meaningless because the set is output and simply results in a single mesage back to show how many records were returned")]
        public void PerformPartialSessionCleanup()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // The procedure name goes to CreateCommand together with the stored-procedure
                    // type, and the type is set again below.
                    using ( DbCommand command = CreateCommand("msp_PerformPartialSessionCleanup", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // No inputs are bound. The error outputs are the only parameters on this
                        // command.
                        AddErrorOutputParameters(command);
                        // ExecuteNonQuery's return value is discarded, as the attributes above
                        // declare.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Dequeue the next dequeuable session for analysis
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Garvatec.Data.DatabaseBase.ExecuteNonQuery(VistaDB.Provider.VistaDBCommand)", Justification = "The underlying stored procedure does not return a result set")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "The name is directly based on stored procedure name and responsibility")]
        public void PerformSessionAnalysisQueue()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // This command, like the partial cleanup, takes no inputs. Which sessions are
                    // queued is decided entirely inside the procedure.
                    using ( DbCommand command = CreateCommand("msp_PerformSessionAnalysisQueue", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // Only the error outputs are attached before execution.
                        AddErrorOutputParameters(command);
                        // Nothing is read back, so success means only that the procedure ran
                        // without an exception reaching this method.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Repeatedly dequeue any queued session for analysis until none are left
        /// </summary>
        /// <param name="currentProcessId">The Id of this process</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "The name is directly based on stored procedure name and responsibility")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Garvatec.Data.DatabaseBase.ExecuteNonQuery(VistaDB.Provider.VistaDBCommand)", Justification = "The underlying stored procedure does not return a result set")]
        public void PerformSessionAnalysisRequeue( int currentProcessId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_PerformSessionAnalysisRequeue", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The caller's process Id is the only input, sent as Int32. The parameter
                        // doc says it is the Id of this process.
                        CreateParameter(command,"i_intProcessId", DbType.Int32, ParameterDirection.Input, null, currentProcessId);

                        AddErrorOutputParameters(command);
                        // The method returns nothing. Any effect of the requeue is visible only
                        // through later queue reads such as SessionAnalysisQueueGet.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Prunes sessions from the repository based on age
        /// </summary>
        /// <param name="productName">The mandatory name of the product from which to prune the repository</param>
        /// <param name="applicationName">The optional name of the application within the specified product to prune, if null or empty then all applications within 
        /// the specified product will be pruned</param>
        /// <param name="maxAgeDays">The maximum age of number of days for sessions to retain.  If zero or less then no age-based pruning will occur.</param>
        /// <param name="maxMegabytes">The maximum size of sessions to retain, in megabytes.</param>
        /// <param name="sizePruningRequired">Outputs a value indicating whether size-based pruning was indicated by the age-based pruning.</param>        
        /// <returns>Returns a data table containing two columns: pruned (bool) and fileNamePath (string).  All records will have pruned = TRUE, while
        /// the fileNamePath will be populated. for all fragment files deleted through the age pruning.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "The name is directly based on the stored procedure which this function calls, as is the name of the parameter")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "Explicitly checked in code here, compiler isn't recognizing it")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021", Justification = "Output parameter is only viable due to lack of multiple return values")]
        public DataSet PerformRepositoryAgePruning(string productName, string applicationName, int maxAgeDays, int maxMegabytes, out bool sizePruningRequired)
        {
            // productName is checked before the lock is taken, so an invalid call never touches
            // the database. An empty string is rejected the same way as null, and both raise
            // ArgumentNullException.
            if (string.IsNullOrEmpty(productName))
                throw new ArgumentNullException("productName");

            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_PerformRepositoryAgePruning", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // Product and application are each limited to 120 characters.
                        // applicationName is not checked: null or empty passes through and, per
                        // the parameter doc, widens pruning to every application in the product.
                        CreateParameter(command, "i_strProductName", DbType.String, ParameterDirection.Input, 120, productName);
                        CreateParameter(command, "i_strApplicationName", DbType.String, ParameterDirection.Input, 120, applicationName);
                        // The size limit is bound before the age limit, the reverse of the
                        // method's argument order.
                        CreateParameter(command, "i_intMaxMegabytes", DbType.Int32, ParameterDirection.Input, null, maxMegabytes);
                        // maxAgeDays is sent without clamping. Per the parameter doc, zero or less
                        // turns age pruning off.
                        CreateParameter(command, "i_intMaxAgeDays", DbType.Int32, ParameterDirection.Input, null, maxAgeDays);

                        // o_bSizePruningRequired tells the caller whether a size-based pass is
                        // indicated. It is read only after the fill and the error check succeed.
                        CreateParameter(command, "o_bSizePruningRequired", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);
                        // A data adapter is used instead of ExecuteQuery so that this method can
                        // fill the rows and then read the extra output flag from the same command
                        // before it is disposed.
                        DbDataAdapter dataAdapter = CreateDataAdapter(command);

                        // The DataSet is named after the command text. The name only labels the
                        // set and does not affect what Fill loads.
                        DataSet dataSet = new DataSet(command.CommandText);

                        try
                        {
                            // The connection is opened before Fill. DbDataAdapter.Fill leaves a
                            // connection in the state it found it, so the connection stays open
                            // when Fill returns.
                            if (command.Connection.State != ConnectionState.Open)
                                command.Connection.Open();

                            // Fill reads every result set into dataSet. The output parameters hold
                            // their values only once the rows have been consumed, which is why the
                            // flags are read after this call.
                            dataAdapter.Fill(dataSet);

                            // The error flag is unboxed directly and tested before the pruning
                            // flag is read.
                            bool bError = (bool)command.Parameters["o_bError"].Value;
                            if (bError)
                            {
                                string strErrorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                                int intErrCode = (int)command.Parameters["o_intErrCode"].Value;
                                // On error, the filled rows are discarded along with the
                                // exception, and no DataSet is returned.
                                throw new GarvatecDatabaseException(intErrCode, strErrorMessage, null);
                            }

                            // The pruning flag is cast directly to bool. A DBNull here throws
                            // InvalidCastException, which passes the provider catch clauses
                            // unchanged.
                            sizePruningRequired = (bool)command.Parameters["o_bSizePruningRequired"].Value;
                        }
                        catch (VistaDB.Diagnostic.VistaDBSQLException vistaDbException)
                        {
                            // A VistaDB exception from opening, filling or reading is converted
                            // through CreateDatabaseException.
                            throw CreateDatabaseException(vistaDbException);
                        }
                        catch (System.Data.SqlClient.SqlException sqlException)
                        {
                            // A SqlClient exception is converted the same way.
                            throw CreateDatabaseException(sqlException);
                        }

                        // The DataSet is returned only on the success path. sizePruningRequired is
                        // always assigned before this point, as C# requires for an out parameter
                        // on every normal return.
                        return dataSet;
                    }
                }
            }
        }

        /// <summary>
        /// Prunes sessions from the repository based on total repository size
        /// </summary>
        /// <param name="productName">The mandatory name of the product from which to prune the repository</param>
        /// <param name="applicationName">The optional name of the application within the specified product to prune, if null or empty then all applications within 
        /// the specified product will be pruned</param>
        /// <returns>Returns a data table containing two columns: pruned (bool) and fileNamePath (string).  All records will have pruned = TRUE, while
        /// the fileNamePath will be populated. for all fragment files deleted through the age pruning.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Explicitly checked in code here, compiler isn't recognizing it")]
        public DataSet PerformRepositorySizePruning(string productName, string applicationName)
        {
            // The same productName rule as age pruning applies: null or empty raises
            // ArgumentNullException before any lock or connection is taken.
            if (string.IsNullOrEmpty(productName))
                throw new ArgumentNullException("productName");

            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_PerformRepositorySizePruning", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // Only product and application are sent. This method passes no size limit,
                        // so it does not set the target size the pruning works toward.
                        CreateParameter(command, "i_strProductName", DbType.String, ParameterDirection.Input, 120, productName);
                        CreateParameter(command, "i_strApplicationName", DbType.String, ParameterDirection.Input, 120, applicationName);

                        // The error outputs are added in the usual place, after the inputs.
                        AddErrorOutputParameters(command);
                        // ExecuteQuery returns the rows. There is no extra output to read
                        // afterwards, so this method needs no adapter of its own.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the statistics of the whole repository
        /// </summary>
        /// <param name="sessions">Number of sessions in the repository</param>
        /// <param name="problemSessions">Number of sessions in the repository in progress or abnormally terminated</param>
        /// <param name="files">Number of files comprising sessions in the repository</param>
        /// <param name="fileBytes">Size in bytes of all of the session files in the repository</param>
        public void RepositoryStatsGet(out int sessions, out int problemSessions, out int files, out long fileBytes)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_RepositoryStatsGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // There is no input, so the four outputs cover the whole repository. They
                        // use the same names and types as in FolderStatsGet, so both methods read
                        // their results the same way.
                        CreateParameter(command,"o_intSessions", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intProblemSessions", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intFiles", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_lFileSizeBytes", DbType.Int64, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);
                        // The outputs are written during execution and are read only after this
                        // call.
                        ExecuteNonQuery(command);

                        // Values are unboxed directly as in FolderStatsGet: int for the three
                        // counts and long for the byte total. A DBNull in any of them throws
                        // InvalidCastException.
                        sessions = (int)command.Parameters["o_intSessions"].Value;
                        problemSessions = (int)command.Parameters["o_intProblemSessions"].Value;
                        files = (int)command.Parameters["o_intFiles"].Value;
                        // The Int64 total allows repository sizes above 2,147,483,647 bytes
                        // without overflow.
                        fileBytes = (long)command.Parameters["o_lFileSizeBytes"].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Performs the needed maintenace to move any running sessions forcibly terminated by some method other than a shutdown event 
        /// with a message logged and before defragmenting the database to reclaim space
        /// </summary>
        /// <returns>Returns a data table containing two columns: sessionId (string) and fileNamePath (string).  All records will have pruned = TRUE, while
        /// the fileNamePath will be populated. for all fragment files deleted through the age pruning.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "The only way to return multiple values from stored procedures")]
        public DataSet PerformRunningSessionCleanup()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_PerformRunningSessionCleanup", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // No inputs are bound, so the procedure decides which running sessions it
                        // treats.
                        AddErrorOutputParameters(command);
                        // The returned rows are the result. Per the returns doc, they list
                        // sessions and file paths the caller can act on after the cleanup.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Return the list of recent sessions accessed by a particular user
        /// </summary>
        /// <param name="userId">The critiera: UserId</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Guid>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Guaranteed not null at this point")]
        public DataSet UserProfileRecentSessionsGetAll(Guid userId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_UserProfileRecentSessionsGetAll", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The user Id is the only filter. The order of the returned sessions is
                        // left to the procedure.
                        CreateParameter(command,"i_uidUserId", DbType.Guid, ParameterDirection.Input, null, userId);

                        AddErrorOutputParameters(command);
                        // The DataSet is returned after the using blocks close, as in the other
                        // query methods.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new session
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Nulls are already handled via a SafeString function")]
        public void SessionAdd(Guid Id, string productName, string applicationName, string environmentName, string promotionLevelName, string applicationTypeName, string applicationDescription, string applicationVersion, string caption, string statusName, string timeZoneCaption, DateTimeOffset startDateTime, DateTimeOffset endDateTime, int durationSec, string agentVersion, string userName, string userDomainName, string hostName, string dnsDomainName, bool isNew, bool isComplete, int messageCount, int criticalMessageCount, int errorMessageCount, int warningMessageCount, string updateUser)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAdd", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The session Id comes first, then the descriptive strings. Each string
                        // passed through SafeString gets the same limit as its declared size, for
                        // example 120 for product name and 1024 for description.
                        CreateParameter(command, "i_uidId", DbType.Guid, ParameterDirection.Input, null, Id);
                        CreateParameter(command, "i_strProductName", DbType.String, ParameterDirection.Input, 120, SafeString(productName, 120));
                        CreateParameter(command, "i_strApplicationName", DbType.String, ParameterDirection.Input, 120, SafeString(applicationName, 120));
                        CreateParameter(command, "i_strEnvironmentName", DbType.String, ParameterDirection.Input, 120, SafeString(environmentName, 120));
                        CreateParameter(command, "i_strPromotionLevelName", DbType.String, ParameterDirection.Input, 120, SafeString(promotionLevelName, 120));
                        // applicationTypeName is bound with no size and without SafeString, so it
                        // reaches the procedure exactly as given, including null.
                        CreateParameter(command, "i_strApplicationTypeName", DbType.String, ParameterDirection.Input, null, applicationTypeName);
                        // The application description is the longest session string, at 1024, and
                        // is limited through SafeString.
                        CreateParameter(command, "i_strApplicationDescription", DbType.String, ParameterDirection.Input, 1024, SafeString(applicationDescription, 1024));
                        CreateParameter(command, "i_strApplicationVersion", DbType.String, ParameterDirection.Input, 50, SafeString(applicationVersion, 50));
                        CreateParameter(command, "i_strCaption", DbType.String, ParameterDirection.Input, 1024, SafeString(caption, 1024));
                        // statusName is also bound without SafeString, with a size of 50.
                        CreateParameter(command, "i_strStatusName", DbType.String, ParameterDirection.Input, 50, statusName);
                        CreateParameter(command, "i_strTimeZoneCaption", DbType.String, ParameterDirection.Input, 120, SafeString(timeZoneCaption, 120));
                        // The start time is stored as two values: the UTC clock time and the
                        // offset in minutes. For example, a start of 10:00 at +02:00 is sent as
                        // 08:00 UTC with an offset of 120.
                        CreateParameter(command, "i_dtStartDt", DbType.DateTime, ParameterDirection.Input, null, startDateTime.UtcDateTime);
                        // DateTimeOffset offsets are whole minutes, so the int cast loses nothing.
                        // For example, +05:30 becomes 330 and -08:00 becomes -480.
                        CreateParameter(command, "i_intStartDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)startDateTime.Offset.TotalMinutes);
                        // The end time is split the same way. Its offset is passed as TotalMinutes
                        // without the int cast used for the start offset.
                        CreateParameter(command, "i_dtEndDt", DbType.DateTime, ParameterDirection.Input, null, endDateTime.UtcDateTime);
                        CreateParameter(command, "i_intEndDtOffset", DbType.Int32, ParameterDirection.Input, null, endDateTime.Offset.TotalMinutes);
                        // durationSec is sent as given and is not derived here from the start and
                        // end times.
                        CreateParameter(command, "i_intDurationSec", DbType.Int32, ParameterDirection.Input, null, durationSec);
                        CreateParameter(command, "i_strAgentVersion", DbType.String, ParameterDirection.Input, 50, SafeString(agentVersion, 50));
                        CreateParameter(command, "i_strUserName", DbType.String, ParameterDirection.Input, 120, SafeString(userName, 120));
                        CreateParameter(command, "i_strUserDomainName", DbType.String, ParameterDirection.Input, 50, SafeString(userDomainName, 50));
                        CreateParameter(command, "i_strHostName", DbType.String, ParameterDirection.Input, 120, SafeString(hostName, 120));
                        CreateParameter(command, "i_strDNSDomainName", DbType.String, ParameterDirection.Input, 512, SafeString(dnsDomainName, 512));
                        // isNew and isComplete are sent as flags. Each can be changed later on its
                        // own through SessionIsNewUpdate and SessionIsCompleteUpdate.
                        CreateParameter(command, "i_bIsNew", DbType.Boolean, ParameterDirection.Input, null, isNew);
                        CreateParameter(command, "i_bIsComplete", DbType.Boolean, ParameterDirection.Input, null, isComplete);
                        // The four message counts are sent as given. Nothing here checks that the
                        // critical, error and warning counts stay within the total.
                        CreateParameter(command, "i_intMessageCount", DbType.Int32, ParameterDirection.Input, null, messageCount);
                        CreateParameter(command, "i_intCriticalMessageCount", DbType.Int32, ParameterDirection.Input, null, criticalMessageCount);
                        CreateParameter(command, "i_intErrorMessageCount", DbType.Int32, ParameterDirection.Input, null, errorMessageCount);
                        CreateParameter(command, "i_intWarningMessageCount", DbType.Int32, ParameterDirection.Input, null, warningMessageCount);
                        // The updating user's name is limited to 120 through SafeString, like the
                        // other user and host names.
                        CreateParameter(command, "i_strUpdatedUser", DbType.String, ParameterDirection.Input, 120, SafeString(updateUser, 120));

                        AddErrorOutputParameters(command);
                        // No output other than the error parameters is read. A duplicate or
                        // rejected session surfaces only through whatever ExecuteNonQuery throws.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Get the associated fragment records for all components of a session that are available for analysis
        /// </summary>
        /// <param name="sessionId">The session to analyze</param>
        public DataSet SessionAnalysisFragmentsGet(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // CreateCommand is called with two arguments and no type is set afterwards,
                    // and the error outputs are declared by hand. The folder, fragment, property
                    // and metric methods use the same pattern.
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisFragmentsGet", connection) )
                    {
                        // The session Id is the only input. The error outputs follow.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The fragment rows come back through ExecuteQuery as a DataSet.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the Session Analysis
        /// </summary>
        /// <param name="Id">The Id of the analysis to remove</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Nulls aren't allowed here")]
        public bool SessionAnalysisRemove( Guid Id)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisRemove", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The analysis is addressed by i_uidId. The o_bExists output reports
                        // whether there was an analysis to remove.
                        CreateParameter(command, "i_uidId", DbType.Guid, ParameterDirection.Input, null, Id);

                        CreateParameter(command, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The flag is returned unchanged, so the caller gets true or false.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Dequeue the next dequeuable session for analysis
        /// </summary>
        /// <param name="processId">The Id of this process</param>
        /// <param name="queueDepth">The remaining depth of the queue (0 if no entry could be dequeued)</param>
        /// <param name="sessionId">The Id of the session if one could be dequeued, otherwise null</param>
        /// <param name="userBlocked">If a session could be dequeued this indicates whether the User was blocked for the session, otherwise null</param>
        /// <param name="queueEntryDateTime">If a session could be dequeued this indiceates the time that it was originally added to the queue, otherwise null</param>
        public void SessionAnalysisDequeue(int processId, out int queueDepth, out Guid? sessionId, out bool? userBlocked, out DateTime? queueEntryDateTime)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisDequeue", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The caller's process Id is the only input.
                        CreateParameter(command,"i_intProcessId", DbType.Int32, ParameterDirection.Input, null, processId);

                        // o_intQueueDepth is the only output given a starting value, 0, rather
                        // than null.
                        CreateParameter(command,"o_intQueueDepth", DbType.Int32, ParameterDirection.Output, null, 0);
                        // The dequeued session's outputs start as null. Per the parameter doc,
                        // they remain without a value when nothing could be dequeued.
                        CreateParameter(command,"o_uidSessionId", DbType.Guid, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bUserBlocked", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_dtQueueEntryDt", DbType.DateTime, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);
                        // All four outputs are read after execution.
                        ExecuteNonQuery(command);

                        // queueDepth is unboxed directly as int, so the procedure must always
                        // return a depth. Per the parameter doc, that depth is 0 when no entry
                        // could be dequeued.
                        queueDepth = (int)command.Parameters["o_intQueueDepth"].Value;
                        // Each remaining output maps DBNull to null and otherwise unboxes into the
                        // nullable type. With an empty queue the method yields depth 0 and three
                        // nulls; with an entry dequeued it yields the session Id, the block flag
                        // and the entry time.
                        sessionId = command.Parameters["o_uidSessionId"].Value == DBNull.Value ? null : (Guid?)command.Parameters["o_uidSessionId"].Value;
                        // The block flag is only meaningful when a session was dequeued, and it is
                        // null otherwise.
                        userBlocked = command.Parameters["o_bUserBlocked"].Value == DBNull.Value ? null : (bool?)command.Parameters["o_bUserBlocked"].Value;
                        // The queue entry time is returned as the provider delivers it, with no
                        // offset or kind applied here.
                        queueEntryDateTime = command.Parameters["o_dtQueueEntryDt"].Value == DBNull.Value ? null : (DateTime?)command.Parameters["o_dtQueueEntryDt"].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a session to the session analysis queue.
        /// </summary>
        /// <param name="sessionId">The Id of the session to add to the queue</param>
        /// <param name="userBlocked">True indicates this user is supposed to be blocked from having items processed off the queue (as if the queue entry record wasn't there including statistical reporting)</param>
        public void SessionAnalysisQueue(Guid sessionId, bool userBlocked)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisQueue", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The session Id and the block flag are the only inputs. Per the parameter
                        // doc, a blocked user's entry is still added to the queue.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        CreateParameter(command,"i_bUserBlocked", DbType.Boolean, ParameterDirection.Input, null, userBlocked);

                        AddErrorOutputParameters(command);
                        // Nothing is returned. SessionAnalysisQueueExists can confirm the entry
                        // afterwards.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the session analysis queue entry exists
        /// </summary>
        /// <param name="Id">The Id of the session</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Nulls are not allowed here")]
        public bool SessionAnalysisQueueExists( Guid Id)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisQueueExists", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The queue entry is looked up by session Id and bound as i_uidSessionId,
                        // although the method names its argument Id.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, Id);

                        CreateParameter(command, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The existence flag comes back through ExecuteScalar<bool> and is
                        // returned as is.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a session from the session analysis queue, including the statistical information about messages
        /// </summary>
        /// <param name="sessionId">The Id of the session to remove</param>
        /// <param name="fragmentId">The Id of the file that is being finished up with.  NULL if the session is being archived entirely (i.e. retried or exceeded attempts)</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Guaranteed not null here")]
        public void SessionAnalysisQueueRemove(Guid sessionId, Guid? fragmentId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisQueueRemove", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The session Id identifies the queue entry to remove.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        // A null fragmentId is bound as null, which the parameter doc reserves for
                        // archiving the whole session. The cast to object gives both branches of
                        // the conditional a common type.
                        CreateParameter(command,"i_uidFileId", DbType.Guid, ParameterDirection.Input, null, fragmentId.HasValue ? (object)fragmentId.Value : null);

                        AddErrorOutputParameters(command);
                        // Nothing is read back after removal.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of items contained in the session analysis queue
        /// </summary>
        public DataSet SessionAnalysisQueueGet()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisQueueGet", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // Only the error outputs are attached, so the whole queue comes back in
                        // one DataSet.
                        AddErrorOutputParameters(command);
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the unique session detail records for sessions added or updated after the indicated date
        /// </summary>
        /// <param name="updatedDt">The criteria: UpdatedDt</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.DateTime>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.DateTime)", Justification = "updatedDt is a struct, can't be null")]
        public DataSet SessionsDetailsesGetByUpdatedDt(DateTime updatedDt)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionDetailsesGetByUpdatedDt", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The cutoff is converted with ToUniversalTime before binding. A Local
                        // value moves to UTC (10:00 at +02:00 becomes 08:00), a Utc value is
                        // unchanged, and an Unspecified value is treated as local and shifted.
                        CreateParameter(command,"i_dtUpdatedDt", DbType.DateTime, ParameterDirection.Input, null, updatedDt.ToUniversalTime());

                        AddErrorOutputParameters(command);
                        // The rows are taken through ExecuteQuery and returned once the using
                        // blocks close.
                        DataSet dsData = ExecuteQuery(command);
                        return dsData;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new session detail
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Nulls are already checked for via a SafeString function")]
        public void SessionDetailsAdd(Guid Id, int OsPlatformCode, Version OsVersion, string OsServicePack, string OsCultureName, System.Reflection.ProcessorArchitecture OsArchitecture, System.Windows.Forms.BootMode OsBootMode, int OsSuiteMaskCode, int OsProductTypeCode, Version runtimeVersion, System.Reflection.ProcessorArchitecture runtimeArchitecture, string currentCultureName, string currentUICultureName, int memoryMb, int processors, int processorCores, bool userInteractive, bool terminalServer, int screenWidth, int screenHeight, int colorDepth, string commandLine)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionDetailsAdd", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The details are keyed by session. The argument named Id is sent as
                        // i_uidSessionId.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, Id);
                        CreateParameter(command, "i_intOSPlatformCode", DbType.Int32, ParameterDirection.Input, null, OsPlatformCode);
                        // Versions are sent as their ToString text, for example Version(6, 1,
                        // 7601) becomes "6.1.7601". A null OsVersion throws NullReferenceException
                        // here, before execution.
                        CreateParameter(command, "i_strOSVersion", DbType.String, ParameterDirection.Input, 50, OsVersion.ToString());
                        // The service pack and culture names pass through SafeString with a limit
                        // of 50.
                        CreateParameter(command, "i_strOSServicePack", DbType.String, ParameterDirection.Input, 50, SafeString(OsServicePack, 50));
                        CreateParameter(command, "i_strOSCultureName", DbType.String, ParameterDirection.Input, 50, SafeString(OsCultureName, 50));
                        // Enum values are sent as their names, for example
                        // ProcessorArchitecture.Amd64 as "Amd64". SessionDetailsGet turns the
                        // names back into values with Enum.Parse.
                        CreateParameter(command, "i_strOSArchitectureName", DbType.String, ParameterDirection.Input, 50, OsArchitecture.ToString());
                        // The boot mode name is bound with no size, unlike the architecture names,
                        // which are limited to 50.
                        CreateParameter(command, "i_strOSBootModeName", DbType.String, ParameterDirection.Input, null, OsBootMode.ToString());
                        // The suite mask and product type are sent as raw integer codes.
                        CreateParameter(command, "i_intOSSuiteMaskCode", DbType.Int32, ParameterDirection.Input, null, OsSuiteMaskCode);
                        CreateParameter(command, "i_intOSProductTypeCode", DbType.Int32, ParameterDirection.Input, null, OsProductTypeCode);
                        // The runtime version is sent as text in the same way as the OS version,
                        // so a null runtimeVersion also throws before execution.
                        CreateParameter(command, "i_strRuntimeVersion", DbType.String, ParameterDirection.Input, 50, runtimeVersion.ToString());
                        CreateParameter(command, "i_strRuntimeArchitectureName", DbType.String, ParameterDirection.Input, 50, runtimeArchitecture.ToString());
                        CreateParameter(command, "i_strCurrentCultureName", DbType.String, ParameterDirection.Input, 50, SafeString(currentCultureName, 50));
                        CreateParameter(command, "i_strCurrentUICultureName", DbType.String, ParameterDirection.Input, 50, SafeString(currentUICultureName, 50));
                        // Memory is given in megabytes as an int. Processors and processor cores
                        // are separate counts.
                        CreateParameter(command, "i_intMemoryMB", DbType.Int32, ParameterDirection.Input, null, memoryMb);
                        CreateParameter(command, "i_intProcessors", DbType.Int32, ParameterDirection.Input, null, processors);
                        CreateParameter(command, "i_intProcessorCores", DbType.Int32, ParameterDirection.Input, null, processorCores);
                        // The interactive and terminal-server flags are sent as booleans.
                        CreateParameter(command, "i_bUserInteractive", DbType.Boolean, ParameterDirection.Input, null, userInteractive);
                        CreateParameter(command, "i_bTerminalServer", DbType.Boolean, ParameterDirection.Input, null, terminalServer);
                        // The screen width, height and colour depth are sent as integers without
                        // checks.
                        CreateParameter(command, "i_intScreenWidth", DbType.Int32, ParameterDirection.Input, null, screenWidth);
                        CreateParameter(command, "i_intScreenHeight", DbType.Int32, ParameterDirection.Input, null, screenHeight);
                        CreateParameter(command, "i_intColorDepth", DbType.Int32, ParameterDirection.Input, null, colorDepth);
                        // The command line has the largest limit in this class, 2048, and passes
                        // through SafeString with that limit.
                        CreateParameter(command, "i_strCommandLine", DbType.String, ParameterDirection.Input, 2048, SafeString(commandLine, 2048));

                        AddErrorOutputParameters(command);
                        // Nothing is read back apart from the error outputs.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Gets an existing session detail's attributes
        /// </summary>
        /// <param name="Id">The Id of the session detail</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Object>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "The only reference parameter is static, and Id is checked manually here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "The type name int is exactly correct since this method returns a recordset containing an integer")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021", Justification = "This is the only way to return multiple parameters from a stored procedure")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "GC.SuppressFinalize", Justification = "The database wrapper can't write to these objects, so this is ok")]
        public void SessionDetailsGet(Guid Id, out int OsPlatformCode, out Version OsVersion, out string OsServicePack, out string OsCultureName, out System.Reflection.ProcessorArchitecture OsArchitecture, out System.Windows.Forms.BootMode OsBootMode, out int OsSuiteMaskCode, out int OsProductTypeCode, out Version runtimeVersion, out System.Reflection.ProcessorArchitecture runtimeArchitecture, out string currentCultureName, out string currentUICultureName, out int memoryMb, out int processors, out int processorCores, out bool userInteractive, out bool terminalServer, out int screenWidth, out int screenHeight, out int colorDepth, out string commandLine)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionDetailsGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // One input and twenty-one outputs are bound, declared in the order of the
                        // out parameters.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, Id);

                        CreateParameter(command, "o_intOSPlatformCode", DbType.Int32, ParameterDirection.Output, null, null);
                        // The string outputs here have no declared size, unlike the sized string
                        // outputs in SessionGet.
                        CreateParameter(command, "o_strOSVersion", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strOSServicePack", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strOSCultureName", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strOSArchitectureName", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strOSBootModeName", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intOSSuiteMaskCode", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intOSProductTypeCode", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strRuntimeVersion", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strRuntimeArchitectureName", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strCurrentCultureName", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strCurrentUICultureName", DbType.String, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intMemoryMB", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intProcessors", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intProcessorCores", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_bUserInteractive", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_bTerminalServer", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intScreenWidth", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intScreenHeight", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intColorDepth", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strCommandLine", DbType.String, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);
                        // Every output is read after execution and converted below.
                        ExecuteNonQuery(command);

                        // Every value is unboxed or cast directly. A DBNull in any output throws
                        // InvalidCastException, including the strings, because DBNull is not a
                        // string.
                        OsPlatformCode = (int)command.Parameters["o_intOSPlatformCode"].Value;
                        string strOsVersion = (string)command.Parameters["o_strOSVersion"].Value;
                        // new Version parses the stored text: "6.1.7601" gives major 6, minor 1
                        // and build 7601. Text with fewer than two parts, or with parts that are
                        // not numbers, throws.
                        OsVersion = new Version(strOsVersion);
                        OsServicePack = (string)command.Parameters["o_strOSServicePack"].Value;
                        OsCultureName = (string)command.Parameters["o_strOSCultureName"].Value;
                        string strArchitecture = (string)command.Parameters["o_strOSArchitectureName"].Value;
                        // Enum.Parse with ignoreCase set turns the stored name back into the enum,
                        // so "amd64" and "Amd64" both give ProcessorArchitecture.Amd64. An unknown
                        // name throws ArgumentException.
                        OsArchitecture = (System.Reflection.ProcessorArchitecture)Enum.Parse(typeof(System.Reflection.ProcessorArchitecture), strArchitecture, true);
                        OsSuiteMaskCode = (int)command.Parameters["o_intOSSuiteMaskCode"].Value;
                        OsProductTypeCode = (int)command.Parameters["o_intOSProductTypeCode"].Value;
                        // The boot mode is read after the suite mask and product type, out of the
                        // declaration order. That makes no difference, since each value is fetched
                        // by name.
                        string strBootMode = (string)command.Parameters["o_strOSBootModeName"].Value;
                        // The boot mode is parsed the same way, against
                        // System.Windows.Forms.BootMode.
                        OsBootMode = (System.Windows.Forms.BootMode)Enum.Parse(typeof(System.Windows.Forms.BootMode), strBootMode, true);
                        string strRuntimeVersion = (string)command.Parameters["o_strRuntimeVersion"].Value;
                        // The runtime version is parsed from text in the same way as the OS
                        // version.
                        runtimeVersion = new Version(strRuntimeVersion);
                        string strRuntimeArchitecture = (string)command.Parameters["o_strRuntimeArchitectureName"].Value;
                        // The runtime architecture is parsed with the same case-insensitive
                        // Enum.Parse as the OS architecture.
                        runtimeArchitecture = (System.Reflection.ProcessorArchitecture)Enum.Parse(typeof(System.Reflection.ProcessorArchitecture), strRuntimeArchitecture, true);
                        currentCultureName = (string)command.Parameters["o_strCurrentCultureName"].Value;
                        currentUICultureName = (string)command.Parameters["o_strCurrentUICultureName"].Value;
                        memoryMb = (int)command.Parameters["o_intMemoryMB"].Value;
                        processors = (int)command.Parameters["o_intProcessors"].Value;
                        processorCores = (int)command.Parameters["o_intProcessorCores"].Value;
                        userInteractive = (bool)command.Parameters["o_bUserInteractive"].Value;
                        terminalServer = (bool)command.Parameters["o_bTerminalServer"].Value;
                        screenWidth = (int)command.Parameters["o_intScreenWidth"].Value;
                        screenHeight = (int)command.Parameters["o_intScreenHeight"].Value;
                        colorDepth = (int)command.Parameters["o_intColorDepth"].Value;
                        // The command line is cast directly like the other strings.
                        commandLine = (string)command.Parameters["o_strCommandLine"].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the core summary of a session as SessionAdd and SessionUpdate stored it.
        /// </summary>
        public void SessionGet(Guid Id, out string productName, out string applicationName, out string environmentName, out string promotionLevelName, out string applicationTypeName, out string applicationDescription, out string applicationVersion, out string caption, out string statusName, out string timeZoneCaption, out DateTimeOffset startDateTime, out DateTimeOffset endDateTime, out int durationSec, out string agentVersion, out string userName, out string userDomainName, out string hostName, out string dnsDomainName, out bool isNew, out bool isComplete, out bool hasData, out int messageCount, out int criticalMessageCount, out int errorMessageCount, out int warningMessageCount, out DateTimeOffset addedDateTime, out DateTimeOffset updatedDateTime, out string updateUser)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The session Id is the input. Thirty-two outputs follow, sized to match
                        // the limits SessionAdd uses for the same fields.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, Id);

                        CreateParameter(command, "o_strProductName", DbType.String, ParameterDirection.Output, 120, null);
                        CreateParameter(command, "o_strApplicationName", DbType.String, ParameterDirection.Output, 120, null);
                        CreateParameter(command, "o_strEnvironmentName", DbType.String, ParameterDirection.Output, 120, null);
                        CreateParameter(command, "o_strPromotionLevelName", DbType.String, ParameterDirection.Output, 120, null);
                        // The application type output is sized 50 here, while SessionAdd binds the
                        // same field with no size.
                        CreateParameter(command, "o_strApplicationTypeName", DbType.String, ParameterDirection.Output, 50, null);
                        CreateParameter(command, "o_strApplicationDescription", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command, "o_strApplicationVersion", DbType.String, ParameterDirection.Output, 50, null);
                        CreateParameter(command, "o_strCaption", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command, "o_strStatusName", DbType.String, ParameterDirection.Output, 50, null);
                        CreateParameter(command, "o_strTimeZoneCaption", DbType.String, ParameterDirection.Output, 120, null);
                        // Each timestamp comes back as a UTC time plus an offset in minutes, and
                        // the two are combined by ReadDateTimeOffset below.
                        CreateParameter(command, "o_dtStartDt", DbType.DateTime, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intStartDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_dtEndDt", DbType.DateTime, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intEndDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intDurationSec", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strAgentVersion", DbType.String, ParameterDirection.Output, 50, null);
                        CreateParameter(command, "o_strUserName", DbType.String, ParameterDirection.Output, 120, null);
                        CreateParameter(command, "o_strUserDomainName", DbType.String, ParameterDirection.Output, 50, null);
                        CreateParameter(command, "o_strHostName", DbType.String, ParameterDirection.Output, 120, null);
                        CreateParameter(command, "o_strDNSDomainName", DbType.String, ParameterDirection.Output, 512, null);
                        CreateParameter(command, "o_bIsNew", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_bIsComplete", DbType.Boolean, ParameterDirection.Output, null, null);
                        // o_bHasData has no counterpart among the inputs of SessionAdd or
                        // SessionUpdate. It is only read.
                        CreateParameter(command, "o_bHasData", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intMessageCount", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intCriticalMessageCount", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intErrorMessageCount", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intWarningMessageCount", DbType.Int32, ParameterDirection.Output, null, null);
                        // The added and updated timestamps are also read-only here: neither the
                        // add nor the update method takes them as inputs.
                        CreateParameter(command, "o_dtAddedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intAddedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_dtUpdatedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intUpdatedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strUpdatedUser", DbType.String, ParameterDirection.Output, 120, null);

                        AddErrorOutputParameters(command);
                        // An unknown session is reported through the error outputs and throws here.
                        ExecuteNonQuery(command);

                        // The string outputs use "as string", so a DBNull value becomes null
                        // instead of throwing.
                        productName = command.Parameters["o_strProductName"].Value as string;
                        applicationName = command.Parameters["o_strApplicationName"].Value as string;
                        environmentName = command.Parameters["o_strEnvironmentName"].Value as string;
                        promotionLevelName = command.Parameters["o_strPromotionLevelName"].Value as string;
                        applicationTypeName = command.Parameters["o_strApplicationTypeName"].Value as string;
                        applicationDescription = command.Parameters["o_strApplicationDescription"].Value as string;
                        applicationVersion = command.Parameters["o_strApplicationVersion"].Value as string;
                        caption = command.Parameters["o_strCaption"].Value as string;
                        statusName = command.Parameters["o_strStatusName"].Value as string;
                        timeZoneCaption = command.Parameters["o_strTimeZoneCaption"].Value as string;
                        // ReadDateTimeOffset pairs each UTC time with its offset output to rebuild
                        // the original local time.
                        startDateTime = ReadDateTimeOffset(command, "o_dtStartDt", "o_intStartDtOffset");
                        endDateTime = ReadDateTimeOffset(command, "o_dtEndDt", "o_intEndDtOffset");
                        // The duration, counts and flags are unboxed directly and so need non-null
                        // values.
                        durationSec = (int)command.Parameters["o_intDurationSec"].Value;
                        agentVersion = command.Parameters["o_strAgentVersion"].Value as string;
                        userName = command.Parameters["o_strUserName"].Value as string;
                        userDomainName = command.Parameters["o_strUserDomainName"].Value as string;
                        hostName = command.Parameters["o_strHostName"].Value as string;
                        dnsDomainName = command.Parameters["o_strDNSDomainName"].Value as string;
                        isNew = (bool)command.Parameters["o_bIsNew"].Value;
                        isComplete = (bool)command.Parameters["o_bIsComplete"].Value;
                        // hasData is read like the other flags and throws on DBNull.
                        hasData = (bool)command.Parameters["o_bHasData"].Value;
                        messageCount = (int)command.Parameters["o_intMessageCount"].Value;
                        criticalMessageCount = (int)command.Parameters["o_intCriticalMessageCount"].Value;
                        errorMessageCount = (int)command.Parameters["o_intErrorMessageCount"].Value;
                        warningMessageCount = (int)command.Parameters["o_intWarningMessageCount"].Value;
                        // The added and updated timestamps are rebuilt by the same helper as the
                        // start and end times.
                        addedDateTime = ReadDateTimeOffset(command, "o_dtAddedDt", "o_intAddedDtOffset");
                        updatedDateTime = ReadDateTimeOffset(command, "o_dtUpdatedDt", "o_intUpdatedDtOffset");
                        // The updating user is read with "as string", so a missing value becomes
                        // null.
                        updateUser = command.Parameters["o_strUpdatedUser"].Value as string;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a timestamp stored as a UTC time and the minutes of its offset.
        /// </summary>
        private static DateTimeOffset ReadDateTimeOffset(DbCommand command, string dateTimeName, string offsetName)
        {
            // Both outputs are unboxed directly, and a DBNull in either throws
            // InvalidCastException.
            int offsetMinutes = (int)command.Parameters[offsetName].Value;
            // The provider's DateTime may carry any kind; the next statement relabels it.
            DateTime utcDateTime = (DateTime)command.Parameters[dateTimeName].Value;
            // SpecifyKind marks the value as UTC, so the DateTimeOffset starts at offset zero, and
            // ToOffset then moves it to the stored offset without changing the instant. For
            // example, 08:00 with offset 120 gives 10:00 +02:00, and with -300 gives 03:00 -05:00.
            // Offsets beyond fourteen hours make ToOffset throw.
            return new DateTimeOffset(DateTime.SpecifyKind(utcDateTime, DateTimeKind.Utc)).ToOffset(TimeSpan.FromMinutes(offsetMinutes));
        }

        /// <summary>
        /// Adds a new session file
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "fileNamePath is checked for null and handled")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Int32>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Int32)", Justification = "sessionId is a struct, can't be null")]
        public void SessionFileAdd(Guid sessionId, string fileNamePath, long fileSize)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFileAdd", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        // fileNamePath is bound as given, with a limit of 1024 and without
                        // SafeString.
                        CreateParameter(command,"i_strFileNamePath", DbType.String, ParameterDirection.Input, 1024, fileNamePath);
                        // The parameter is Int32 while fileSize is a long, so sizes above
                        // int.MaxValue are replaced with int.MaxValue - 1. A 3,000,000,000 byte
                        // file is recorded as 2,147,483,646, and sizes up to 2,147,483,647 pass
                        // unchanged.
                        CreateParameter(command,"i_intFileSize", DbType.Int32, ParameterDirection.Input, null, (fileSize > int.MaxValue ? int.MaxValue - 1 : fileSize));

                        AddErrorOutputParameters(command);
                        // Nothing is read back apart from the error outputs.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the session file exists
        /// </summary>
        /// <param name="Id">The Id of the file</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Id is a struct so it can't be null")]
        public bool SessionFileExists( Guid Id)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFileExists", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The argument named Id is bound as i_uidSessionId.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, Id);

                        CreateParameter(command, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The flag is read by name and returned.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Gets an existing session file's attributes
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021", Justification = "Our only option for returning multiple output values here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Nulls are handled here now")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Garvatec.Data.DatabaseBase.ExecuteNonQuery(VistaDB.Provider.VistaDBCommand)", Justification = "There is nothing to do with the result as it's handled with output parameters")]
        public void SessionFileGet(Guid sessionId, out string fileNamePath, out long fileSize)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFileGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        // The outputs start as an empty string and 0 rather than null, and hold
                        // those values until the procedure writes them.
                        CreateParameter(command, "o_strFileNamePath", DbType.String, ParameterDirection.Output, 1024, string.Empty);
                        CreateParameter(command, "o_intFileSize", DbType.Int32, ParameterDirection.Output, null, 0);

                        AddErrorOutputParameters(command);
                        // Execution fills both outputs, which are read only afterwards.
                        ExecuteNonQuery(command);

                        // fileNamePath is cast directly, so a DBNull result throws
                        // InvalidCastException.
                        fileNamePath = (string)command.Parameters["o_strFileNamePath"].Value;
                        // The Int32 output is unboxed as int and widened to the long out
                        // parameter. Sizes written by SessionFileAdd are kept within Int32.
                        fileSize = (int)command.Parameters["o_intFileSize"].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Removes all of the session files from the folder, but leaves the rest of the data intact for reporting - returns true if it existed
        /// </summary>
        /// <param name="sessionId">The criteria: Session Id</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Id is a struct so it can't be null")]
        public bool SessionFileRemove(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFileRemove", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The session Id addresses the session's files. The returned flag follows
                        // the same existed-or-not convention as the other removals.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        CreateParameter(command, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The flag is read by name through ExecuteScalar<bool>.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Removes all of the session fragments, but leaves the rest of the data intact for reporting - returns true if it existed
        /// </summary>
        /// <param name="sessionId">The criteria: Session Id</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Nulls don't occur here.")]
        public bool SessionFragmentsRemove(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFragmentsRemove", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The fragments are addressed by session Id alone, so the whole set is
                        // covered by one call.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        CreateParameter(command, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The returned flag reports whether the procedure found fragments to
                        // remove.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the specified session - returns true if it existed
        /// </summary>
        /// <param name="Id">The criteria: Id</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Id is a struct so it can't be null")]
        public bool SessionRemove(Guid Id)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionRemove", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The session is addressed as i_uidId, like the folder removal, rather
                        // than i_uidSessionId.
                        CreateParameter(command, "i_uidId", DbType.Guid, ParameterDirection.Input, null, Id);

                        CreateParameter(command, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The method returns o_bExists as read back, so false means no session had
                        // that Id.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Updates a session
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Nulls are already checked for inside calls to SafeString function")]
        public void SessionUpdate(Guid Id, string productName, string applicationName, string environmentName, string promotionLevelName, string applicationTypeName, string applicationDescription, string applicationVersion, string caption, string statusName, string timeZoneCaption, DateTimeOffset startDateTime, DateTimeOffset? endDateTime, int durationSec, string agentVersion, string userName, string userDomainName, string hostName, string dnsDomainName, bool isNew, bool isComplete, int messageCount, int criticalMessageCount, int errorMessageCount, int warningMessageCount, string updateUser)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionUpdate", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The inputs mirror SessionAdd parameter for parameter, with the same
                        // SafeString limits on the same fields.
                        CreateParameter(command, "i_uidId", DbType.Guid, ParameterDirection.Input, null, Id);
                        CreateParameter(command, "i_strProductName", DbType.String, ParameterDirection.Input, 120, SafeString(productName, 120));
                        CreateParameter(command, "i_strApplicationName", DbType.String, ParameterDirection.Input, 120, SafeString(applicationName, 120));
                        CreateParameter(command, "i_strEnvironmentName", DbType.String, ParameterDirection.Input, 120, SafeString(environmentName, 120));
                        CreateParameter(command, "i_strPromotionLevelName", DbType.String, ParameterDirection.Input, 120, SafeString(promotionLevelName, 120));
                        // The application type name is bound as given, with no size and without
                        // SafeString, as in SessionAdd.
                        CreateParameter(command, "i_strApplicationTypeName", DbType.String, ParameterDirection.Input, null, applicationTypeName);
                        CreateParameter(command, "i_strApplicationDescription", DbType.String, ParameterDirection.Input, 1024, SafeString(applicationDescription, 1024));
                        CreateParameter(command, "i_strApplicationVersion", DbType.String, ParameterDirection.Input, 50, SafeString(applicationVersion, 50));
                        CreateParameter(command, "i_strCaption", DbType.String, ParameterDirection.Input, 1024, SafeString(caption, 1024));
                        // statusName is bound here with no size, whereas SessionAdd gives it a
                        // size of 50.
                        CreateParameter(command, "i_strStatusName", DbType.String, ParameterDirection.Input, null, statusName);
                        CreateParameter(command, "i_strTimeZoneCaption", DbType.String, ParameterDirection.Input, 120, SafeString(timeZoneCaption, 120));
                        // The start time is split into its UTC time and whole-minute offset, as in
                        // SessionAdd.
                        CreateParameter(command, "i_dtStartDt", DbType.DateTime, ParameterDirection.Input, null, startDateTime.UtcDateTime);
                        CreateParameter(command, "i_intStartDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)startDateTime.Offset.TotalMinutes);
                        // endDateTime is nullable here, unlike in SessionAdd. A null end sends
                        // null for both the time and its offset; a present end is split into UTC
                        // time and offset minutes.
                        CreateParameter(command, "i_dtEndDt", DbType.DateTime, ParameterDirection.Input, null, endDateTime.HasValue ? (object)endDateTime.Value.UtcDateTime : null);
                        // The offset is boxed as object, so both branches of the conditional share
                        // a type.
                        CreateParameter(command, "i_intEndDtOffset", DbType.Int32, ParameterDirection.Input, null, endDateTime.HasValue ? (object)endDateTime.Value.Offset.TotalMinutes : null);
                        CreateParameter(command, "i_intDurationSec", DbType.Int32, ParameterDirection.Input, null, durationSec);
                        CreateParameter(command, "i_strAgentVersion", DbType.String, ParameterDirection.Input, 50, SafeString(agentVersion, 50));
                        CreateParameter(command, "i_strUserName", DbType.String, ParameterDirection.Input, 120, SafeString(userName, 120));
                        CreateParameter(command, "i_strUserDomainName", DbType.String, ParameterDirection.Input, 50, SafeString(userDomainName, 50));
                        CreateParameter(command, "i_strHostName", DbType.String, ParameterDirection.Input, 120, SafeString(hostName, 120));
                        CreateParameter(command, "i_strDNSDomainName", DbType.String, ParameterDirection.Input, 512, SafeString(dnsDomainName, 512));
                        // Both flags are sent in full, so this update overwrites whatever the
                        // dedicated flag methods last set.
                        CreateParameter(command, "i_bIsNew", DbType.Boolean, ParameterDirection.Input, null, isNew);
                        CreateParameter(command, "i_bIsComplete", DbType.Boolean, ParameterDirection.Input, null, isComplete);
                        CreateParameter(command, "i_intMessageCount", DbType.Int32, ParameterDirection.Input, null, messageCount);
                        CreateParameter(command, "i_intCriticalMessageCount", DbType.Int32, ParameterDirection.Input, null, criticalMessageCount);
                        CreateParameter(command, "i_intErrorMessageCount", DbType.Int32, ParameterDirection.Input, null, errorMessageCount);
                        CreateParameter(command, "i_intWarningMessageCount", DbType.Int32, ParameterDirection.Input, null, warningMessageCount);
                        // The updating user passes through SafeString with a limit of 120.
                        CreateParameter(command, "i_strUpdatedUser", DbType.String, ParameterDirection.Input, 120, SafeString(updateUser, 120));

                        AddErrorOutputParameters(command);
                        // The method returns nothing, so the caller cannot tell from the result
                        // whether a row was changed.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the IsComplete status of a session.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Guaranteed not null here")]
        public bool SessionIsCompleteUpdate(Guid id, bool isComplete)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionIsCompleteUpdate", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        CreateParameter(command, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        // Only the Id and the flag are sent. The rest of the session row is not
                        // part of this call.
                        CreateParameter(command, "i_bIsComplete", DbType.Boolean, ParameterDirection.Input, null, isComplete);

                        // The method returns o_bChanged exactly as the procedure sets it.
                        CreateParameter(command, "o_bChanged", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The flag is read by name through ExecuteScalar<bool>.
                        bool changed = ExecuteScalar<bool>(command, "o_bChanged");

                        return changed;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the IsNew status of a session.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Guaranteed not null here")]
        public bool SessionIsNewUpdate(Guid id, bool isNew)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionIsNewUpdate", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        CreateParameter(command, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        // Only the Id and the IsNew flag are sent, mirroring
                        // SessionIsCompleteUpdate.
                        CreateParameter(command, "i_bIsNew", DbType.Boolean, ParameterDirection.Input, null, isNew);

                        CreateParameter(command, "o_bChanged", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The o_bChanged flag is read back and returned as is.
                        bool changed = ExecuteScalar<bool>(command, "o_bChanged");

                        return changed;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of all known session identifiers sorted by start date.
        /// </summary>
        /// <returns>
        /// <remarks>This method returns the list of all known session identifiers sorted by start date.</remarks>
        /// </returns>
        public DataSet SessionIdsGet()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionIdsGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // ExecuteQueryNoErrorHandling is used and no error outputs are added. The
                        // folder-scoped Id lists and the product list use the same combination.
                        return ExecuteQueryNoErrorHandling(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of session identifiers found directly within this folder, sorted by start date.
        /// </summary>
        /// <param name="folderId">The critiera: Folder Id</param>
        /// <returns>
        /// <remarks>This method returns the list of session identifiers found directly within this folder, sorted by start date.</remarks>
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Guid>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "The foldId is a struct and can't be null")]
        public DataSet SessionIdsGetByFolder(Guid folderId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // The procedure is msp_SessionsGetByFolder, without "Ids" in its name,
                    // although the method is named SessionIdsGetByFolder.
                    using ( DbCommand command = CreateCommand("msp_SessionsGetByFolder", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The folder Id is the only input, and no error outputs are attached.
                        CreateParameter(command, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);

                        // The rows come back from ExecuteQueryNoErrorHandling, as for
                        // SessionIdsGet.
                        return ExecuteQueryNoErrorHandling(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of session identifiers found within this folder or any subfolders, sorted by start date.
        /// </summary>
        /// <param name="folderId">The critiera: Folder Id</param>
        /// <returns>
        /// <remarks>This method returns the list of session identifiers found within this folder or any subfolders, sorted by start date.</remarks>
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Guid>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "The folderId is a struct and can't be null")]
        public DataSet SessionIdsGetByFolderRecursive(Guid folderId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // Only the procedure, msp_SessionsGetByFolderRecursive, sets this method apart
                    // from SessionIdsGetByFolder. The inputs are identical.
                    using ( DbCommand command = CreateCommand("msp_SessionsGetByFolderRecursive", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        CreateParameter(command, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);

                        // The rows are returned through ExecuteQueryNoErrorHandling.
                        return ExecuteQueryNoErrorHandling(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of sessions with the indicated status, sorted by start date, with parent folder and tags
        /// </summary>
        /// <param name="statusName">The criteria: StatusName</param>
        public DataSet SessionsGetByStatus(string statusName)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionsGetByStatus", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The status name is bound with no size and without SafeString.
                        CreateParameter(command, "i_strStatusName", DbType.String, ParameterDirection.Input, null, statusName);

                        AddErrorOutputParameters(command);
                        // The matching sessions come back as a DataSet through ExecuteQuery.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the unique session records for sessions added or updated after the indicated date
        /// </summary>
        /// <param name="updatedDt">The criteria: UpdatedDt</param>
        /// <param name="sessions">The number of matching sessions (which may be much larger than the number of returned records for a very long series of consecutive sessions)</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.DateTime>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.DateTime)", Justification = "updtedDt is a struct and as such can't be null")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "The type long is exactly correct since this method returns a record set containing a distinct 64 bit integer count")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021", Justification = "Required to return multiple values")]
        public DataSet SessionsGetByUpdatedDt(DateTime updatedDt, out long sessions)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionsGetByUpdatedDt", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The cutoff gets the same ToUniversalTime conversion as in
                        // SessionsDetailsesGetByUpdatedDt.
                        CreateParameter(command, "i_dtUpdatedDt", DbType.DateTime, ParameterDirection.Input, null, updatedDt.ToUniversalTime());

                        // o_lSessions is Int64. Per the parameter doc, it is a total count that
                        // can exceed the number of rows returned.
                        CreateParameter(command, "o_lSessions", DbType.Int64, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);
                        // The rows are filled before the output is read.
                        DataSet dsData = ExecuteQuery(command);

                        // The count is unboxed as long only after ExecuteQuery returns, because it
                        // is written during execution.
                        sessions = (long)command.Parameters["o_lSessions"].Value;

                        return dsData;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the unique category names as records with Id and Name fields, containing the log message
        /// </summary>
        /// <returns>
        /// <remarks>
        /// This method returns the unique category names as records with Id and Name fields, containing the log message 
        /// categories for messages across all sessions that are indexed in the repository.
        /// </remarks>
        /// </returns>
        public DataSet GetSessionsLogMessagesByCategory()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // This runs repository-wide through msp_SessionsLogMessageCategoriesGet. Its
                    // per-session counterpart is LogMessageCategoriesGet.
                    using ( DbCommand command = CreateCommand("msp_SessionsLogMessageCategoriesGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        AddErrorOutputParameters(command);
                        // The category rows are returned as a DataSet.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// This routine acquires a list of all currently in use log message classes across all indexed sessions.
        /// </summary>
        /// <returns>
        /// <remarks>This method returns the unique class names as records with Id and Name fields, containing the log message 
        /// classes across all sessions that are indexed in the repository.</remarks>
        /// </returns>
        public DataSet GetSessionsLogMessagesByClass()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // This is the repository-wide form of LogMessageClassesGet, run through
                    // msp_SessionsLogMessageClassesGet.
                    using ( DbCommand command = CreateCommand("msp_SessionsLogMessageClassesGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        AddErrorOutputParameters(command);
                        // The class rows are returned through ExecuteQuery.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns every distinct product name and version of active indexed sessions
        /// </summary>
        public DataSet SessionProductsGet()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionProductsGet", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // There are no inputs and no error outputs, so ExecuteQueryNoErrorHandling
                        // returns the product rows as they come.
                        return ExecuteQueryNoErrorHandling(command);
                    }
                }
            }
        }

        /// <summary>Reads the user profile with the specified user name</summary>
        /// <param name="userName">The unique name of the user</param>
        /// <param name="userId">The unique Id of the user profile</param>
        /// <param name="userCaption">The display caption of the user</param>
        /// <param name="lastAccessDt">When the user last used the repository</param>
        public void UserProfileGetByUserName(string userName, out Guid userId, out string userCaption, out DateTimeOffset lastAccessDt)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_UserProfileGetByUserName", connection, CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        // The user name is limited to 120 characters and is bound without
                        // SafeString.
                        CreateParameter(command, "i_strUserName", DbType.String, ParameterDirection.Input, 120, userName);

                        CreateParameter(command, "o_uidUserId", DbType.Guid, ParameterDirection.Output, null, null);
                        // The caption is sized 256, and the last access time comes back split into
                        // a UTC time and an offset.
                        CreateParameter(command, "o_strUserCaption", DbType.String, ParameterDirection.Output, 256, null);
                        CreateParameter(command, "o_dtLastAccessDt", DbType.DateTime, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_intLastAccessDtOffset", DbType.Int32, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);
                        // All three values are read after execution.
                        ExecuteNonQuery(command);

                        // userId is unboxed directly, so a DBNull here throws
                        // InvalidCastException.
                        userId = (Guid)command.Parameters["o_uidUserId"].Value;
                        // The caption uses "as string", so a missing caption becomes null.
                        userCaption = command.Parameters["o_strUserCaption"].Value as string;
                        // The last access time is rebuilt by ReadDateTimeOffset from its two
                        // outputs.
                        lastAccessDt = ReadDateTimeOffset(command, "o_dtLastAccessDt", "o_intLastAccessDtOffset");
                    }
                }
            }
        }

        /// <summary>Returns true if the specified user profile exists in the repository</summary>
        /// <param name="userName">The unique name of the user to test for</param>
        public bool UserProfileExistsByUserName(string userName)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_UserProfileExistsByUserName", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        // The user name is the key, limited to 120.
                        CreateParameter(command, "i_strUserName", DbType.String, ParameterDirection.Input, 120, userName);

                        CreateParameter(command, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);

                        AddErrorOutputParameters(command);

                        // The existence flag comes back through ExecuteScalar<bool>.
                        bool exists = ExecuteScalar<bool>(command, "o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a session to the user profile's recently accessed sessions list if both the profile exists.
        /// </summary>
        /// <param name="userId">The unique Id of the user profile</param>
        /// <param name="sessionId">The unique identifier of the session profile</param>
        /// <param name="lastAccessDateTime">The timestamp of the last access of that session, to determine the relative order when viewing the session</param>
        /// <param name="userRecentSessionId">The unique identifier assigned to the record - for safety replaced with unique value if non-unique</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Guaranteed not null here.")]
        public void UserProfileRecentSessionAddSafe(Guid userRecentSessionId, Guid userId, Guid sessionId, DateTimeOffset lastAccessDateTime)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_UserProfileRecentSessionAddSafe", connection,CommandType.StoredProcedure) )
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // The record's own Id comes first. Per the parameter doc, the procedure
                        // may replace it if it is not unique.
                        CreateParameter(command, "i_uidUserRecentSessionId", DbType.Guid, ParameterDirection.Input, null, userRecentSessionId);
                        CreateParameter(command, "i_uidUserId", DbType.Guid, ParameterDirection.Input, null, userId);
                        // The user and session Ids name the pair being recorded.
                        CreateParameter(command, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        // The access time is split into a UTC time and an offset. The UTC part
                        // orders the recent list.
                        CreateParameter(command, "i_dtLastAccessDt", DbType.DateTime, ParameterDirection.Input, null, lastAccessDateTime.UtcDateTime);
                        // The offset is cast to int, which is exact for whole-minute offsets.
                        CreateParameter(command, "i_intLastAccessDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)lastAccessDateTime.Offset.TotalMinutes);

                        AddErrorOutputParameters(command);
                        // Nothing is read back apart from the error outputs.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }


        /// <summary>
        /// Adds a new folder
        /// </summary>
        /// <param name="id">The identifier</param>
        /// <param name="name">The name</param>
        /// <param name="parentFolderId">The parent folder</param>
        /// <param name="typeName">Static or dynamic type</param>
        /// <param name="selectCriteriaXML">Dynamic search criteria</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Nulls are not allowed, but handled internally.")]
        public void FolderAdd(Guid id, string name, Guid? parentFolderId, string typeName, string selectCriteriaXML)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // The two-argument CreateCommand is used here, and the error outputs are
                    // declared by hand.
                    using ( DbCommand command = CreateCommand("msp_FolderAdd", connection) )
                    {
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        // The folder name is limited to 80 characters and is bound without
                        // SafeString.
                        CreateParameter(command,"i_strName", DbType.String, ParameterDirection.Input, 80, name);
                        // A null parent is sent as null. FoldersGet uses the same null to select
                        // folders without a parent.
                        CreateParameter(command,"i_uidParentFolderId", DbType.Guid, ParameterDirection.Input, null, parentFolderId.HasValue ? (object)parentFolderId.Value : null);
                        // The type name is limited to 50 characters.
                        CreateParameter(command,"i_strTypeName", DbType.String, ParameterDirection.Input, 50, typeName);
                        // The XML criteria are bound with no size limit.
                        CreateParameter(command,"i_strSelectCriteriaXML", DbType.String, ParameterDirection.Input, null, selectCriteriaXML);

                        // The three error outputs are declared by hand.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back after execution.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the folder exists
        /// </summary>
        /// <param name="id">The criteria: Folder Id</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Nulls can't occur here.")]
        public bool FolderExists(Guid id)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_FolderExists", connection) )
                    {
                        // Besides the Id, the existence flag and the three error outputs are
                        // declared by hand.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // ExecuteScalar<bool> reads o_bExists by name, and the flag is returned as
                        // is.
                        bool exists = ExecuteScalar<bool>(command,"o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of folders with the indicated parent folder sorted by display order
        /// If no parent folder is specified, those folders that don't have a parent folder are returned.
        /// </summary>
        /// <param name="parentFolderId">The criteria: Parent Folder Id</param>
        /// <returns>
        /// <remarks>
        /// This method returns the list of folders with the indicated parent folder sorted by display order
        /// If no parent folder is specified, those folders that don't have a parent folder are returned.
        /// </remarks>
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Guid>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Null's already checked and handled before being called here.")]
        public DataSet FoldersGet(Guid? parentFolderId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_FoldersGet", connection) )
                    {
                        // A null parentFolderId is sent as null, and a present one as its Guid.
                        CreateParameter(command,"i_uidParentFolderId", DbType.Guid, ParameterDirection.Input, null, parentFolderId.HasValue ? (object)parentFolderId.Value : null);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The folder rows come back through ExecuteQuery as a DataSet.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Updates an existing folder
        /// </summary>
        /// <param name="id">The identifier</param>
        /// <param name="name">The name</param>
        /// <param name="parentFolderId">The parent folder</param>
        /// <param name="selectCriteriaXML">Dynamic search criteria</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Nulls are not allowed, but handled internally.")]
        public void FolderUpdate(Guid id, string name, Guid? parentFolderId, string selectCriteriaXML)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_FolderUpdate", connection) )
                    {
                        // The Id addresses the folder. There is no typeName input, so this method
                        // cannot change a folder's type.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        // The name has the same 80-character limit as in FolderAdd.
                        CreateParameter(command,"i_strName", DbType.String, ParameterDirection.Input, 80, name);
                        // The parent is sent as null when absent, as in FolderAdd.
                        CreateParameter(command,"i_uidParentFolderId", DbType.Guid, ParameterDirection.Input, null, parentFolderId.HasValue ? (object)parentFolderId.Value : null);
                        // The criteria XML is bound with no size.
                        CreateParameter(command,"i_strSelectCriteriaXML", DbType.String, ParameterDirection.Input, null, selectCriteriaXML);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a folder session relationship - assumes the folder and session both exist
        /// </summary>
        /// <param name="id">The identifier</param>
        /// <param name="folderId">The parent folder</param>
        /// <param name="sessionId">Session to connect to folder</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Nulls not allowed for id, folderId or sessionId")]
        public void FolderSessionAdd(Guid id, Guid folderId, Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_FolderSessionAdd", connection) )
                    {
                        // The relationship has its own Id in addition to the folder and session it
                        // links.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                        // Per the summary, both the folder and the session must already exist;
                        // this method does not check either.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back after the relationship is added.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// This routine acquires a list of all currently in use log message classes for messages in the indicated session.
        /// </summary>
        /// <param name="sessionId">The Id of the session to get the information for</param>
        /// <returns>
        /// <remarks>This method returns the unique class names as records with Id and Name fields, containing the log message 
        /// classes for messages in this session.</remarks>
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Collector.Public.InternalVista.Data.DataParameterCollection.Add<System.Guid>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "The sessionId is a struct and can't be null")]
        public DataSet LogMessageClassesGet(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_LogMessageClassesGet",connection) )
                    {
                        // The session Id scopes the classes returned.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The class rows are returned through ExecuteQuery.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the session exists
        /// </summary>
        /// <param name="id">The criteria: id</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Nulls can't occur here.")]
        public bool SessionExists(Guid id)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionExists", connection) )
                    {
                        // The Id is bound as i_uidId, and o_bExists carries the answer.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The flag is read by name through ExecuteScalar<bool>.
                        bool exists = ExecuteScalar<bool>(command,"o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of all known session records sorted by start date.
        /// </summary>
        /// <returns>
        /// <remarks>This method returns the list of all known session records sorted by start date.</remarks>
        /// </returns>
        public DataSet SessionsGet()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionsGet", connection) )
                    {
                        // Only the error outputs are bound, so every session record comes back.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The session rows are returned as a DataSet.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the session analysis exists
        /// </summary>
        /// <param name="sessionId">The criteria: SessionId</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Nulls can't occur here.")]
        public bool SessionAnalysisExists(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisExists", connection) )
                    {
                        // The analysis is looked up by session Id.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        CreateParameter(command,"o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The flag is returned as read.
                        bool exists = ExecuteScalar<bool>(command,"o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Sets a session file analysis result
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="analysisVersion">The version of the analysis used to classify this file</param>
        /// <param name="oSFamilyName">The OS family of the machine that generated the log file
        /// May be sent as null to leave the current value unchanged</param>
        /// <param name="oSEditionName">The OS edition of the machine that generated the log file
        /// May be sent as null to leave the current value unchanged</param>
        /// <param name="oSServicePack">The OS Service Pack of the machine that generated the log file
        /// May be sent as null to leave the current value unchanged</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "SessionId is a struct, can't be null")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Nulls are already checked for and converted before use")]
        public void SessionAnalysisSet(Guid sessionId, string analysisVersion, string oSFamilyName, string oSEditionName, string oSServicePack)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionAnalysisSet", connection) )
                    {
                        // The session Id identifies the analysis being set.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        // The analysis version is limited to 50 characters and bound as given.
                        CreateParameter(command,"i_strAnalysisVersion", DbType.String, ParameterDirection.Input, 50, analysisVersion);
                        // The OS strings are bound without SafeString. Per the parameter doc, null
                        // leaves the stored value unchanged.
                        CreateParameter(command,"i_strOSFamilyName", DbType.String, ParameterDirection.Input, 120, oSFamilyName);
                        CreateParameter(command,"i_strOSEditionName", DbType.String, ParameterDirection.Input, 120, oSEditionName);
                        CreateParameter(command,"i_strOSServicePack", DbType.String, ParameterDirection.Input, 120, oSServicePack);

                        // The error outputs are declared by hand.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back after the analysis is set.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the session details exist
        /// </summary>
        /// <param name="sessionId">The criteria: SessionId</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Nulls can't occur here.")]
        public bool SessionDetailsExists(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionDetailsExists", connection) )
                    {
                        // The details are looked up by session Id.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        CreateParameter(command,"o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The existence flag comes back through ExecuteScalar<bool>.
                        bool exists = ExecuteScalar<bool>(command,"o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of all known session detail records.
        /// </summary>
        /// <returns>
        /// <remarks>This method returns the list of all known session detail records.</remarks>
        /// </returns>
        public DataSet SessionDetailsesGet()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionDetailsesGet", connection) )
                    {
                        // Only the error outputs are bound, so all detail records come back.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The rows are returned through ExecuteQuery.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new session fragment (which defines a file segment holding a portion of a session data)
        /// </summary>
        /// <param name="id">The id of the fragment</param>
        /// <param name="sessionId">The session this is a fragment for</param>
        /// <param name="sequence">The order number of this fragment within the overall session data</param>
        /// <param name="startDt">The first date time holding data in this file fragment</param>
        /// <param name="endDt">The last date time holding data in this file fragment</param>
        /// <param name="fileExists">True if a file exists, false if all the data records have been removed and all the Id placeholders remain</param>
        /// <param name="fileSize">The size of the storage file in bytes</param>
        /// <param name="fileNamePath">The full path and file name of the file on disk</param>
        /// <param name="analysisRequired">True if this file still needs to be analyzed, otherwise false</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Id and sessionId are structs and can't be null")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Handled explicitly in code already")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Int32>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Int32)", Justification = "Handled explicitly in code already.")]
        public void SessionFragmentAdd(Guid id, Guid sessionId, int sequence, DateTimeOffset startDt, DateTimeOffset endDt, bool fileExists, int fileSize, string fileNamePath, bool analysisRequired)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFragmentAdd", connection) )
                    {
                        // The fragment Id and its session Id come first.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        // The sequence places this fragment within the session's data and is sent
                        // as given.
                        CreateParameter(command,"i_intSequence", DbType.Int32, ParameterDirection.Input, null, sequence);
                        // The start time is split into UTC time and offset minutes, as for session
                        // times.
                        CreateParameter(command,"i_dtStartDt", DbType.DateTime, ParameterDirection.Input, null, startDt.UtcDateTime);
                        CreateParameter(command,"i_intStartDtOffset", DbType.Int32, ParameterDirection.Input, null, startDt.Offset.TotalMinutes);
                        // The end time is split the same way.
                        CreateParameter(command,"i_dtEndDt", DbType.DateTime, ParameterDirection.Input, null, endDt.UtcDateTime);
                        CreateParameter(command,"i_intEndDtOffset", DbType.Int32, ParameterDirection.Input, null, endDt.Offset.TotalMinutes);
                        // Whether the file exists is sent as a flag.
                        CreateParameter(command,"i_bFileExists", DbType.Boolean, ParameterDirection.Input, null, fileExists);
                        // The file size is already an int in this method, so no capping happens
                        // here.
                        CreateParameter(command,"i_intFileSize", DbType.Int32, ParameterDirection.Input, null, fileSize);
                        // The path is limited to 1024 characters and bound without SafeString.
                        CreateParameter(command,"i_strFileNamePath", DbType.String, ParameterDirection.Input, 1024, fileNamePath);
                        // The analysis flag is sent as given.
                        CreateParameter(command,"i_bAnalysisRequired", DbType.Boolean, ParameterDirection.Input, null, analysisRequired);

                        // The error outputs are declared by hand.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back after execution.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the session fragment exists
        /// </summary>
        /// <param name="id">The criteria: id</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Id is a struct, so it can't be null")]
        public bool SessionFragmentExists(Guid id)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFragmentExists", connection) )
                    {
                        // The fragment is looked up by its own Id.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The flag is read by name and returned.
                        bool exists = ExecuteScalar<bool>(command,"o_bExists");

                        return exists;
                    }
                }
            }
        }

        /// <summary>
        /// Gets an existing session fragment's attributes
        /// </summary>
        /// <param name="id">The criteria: id</param>
        /// <param name="sessionId">The session this is a fragment for</param>
        /// <param name="sequence">The order number of this fragment within the overall session data</param>
        /// <param name="startDt">The first date time holding data in this file fragment</param>
        /// <param name="endDt">The last date time holding data in this file fragment</param>
        /// <param name="fileExists">True if a file exists, false if all the data records have been removed and all the Id placeholders remain</param>
        /// <param name="fileSize">The size of the storage file in bytes</param>
        /// <param name="fileNamePath">The full path and file name of the file on disk</param>
        /// <param name="analysisRequired">True if this file still needs to be analyzed, otherwise false</param>
        /// <param name="addedDt">The date this file was added to the session</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Object>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "ID is a struct, can't be null.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "The wrapper holds no unmanaged memory, and is only used here because the guidelines say to rethrow the database wrapper type")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "The type int is exactly correct - this maps to a database date time type")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "The major functions of the method are wrapped in a try/catch block, but the analyzer doesn't recognize this")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021", Justification = "Output parameter is required to return multiple return values, which is impossible otherwise.")]
        public void SessionFragmentGet(Guid id, out Guid sessionId, out int sequence, out DateTimeOffset startDt, out DateTimeOffset endDt, out bool fileExists, out int fileSize, out string fileNamePath, out bool analysisRequired, out DateTimeOffset addedDt)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFragmentGet", connection) )
                    {
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);

                        // Twelve outputs are bound, each timestamp as a DateTime with its offset
                        // in minutes.
                        CreateParameter(command,"o_uidSessionId", DbType.Guid, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intSequence", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_dtStartDt", DbType.DateTime, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intStartDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_dtEndDt", DbType.DateTime, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intEndDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bFileExists", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intFileSize", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strFileNamePath", DbType.String, ParameterDirection.Output, 1024, null);
                        // The added time is read here but is not an input of SessionFragmentAdd or
                        // SessionFragmentUpdate.
                        CreateParameter(command,"o_dtAddedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_intAddedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_bAnalysisRequired", DbType.Boolean, ParameterDirection.Output, null, null);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // This uses the same try structure as the metric readers: open the
                        // connection, execute directly, check the error flag, then read.
                        try
                        {
                            // The connection is opened only if it is closed, because execution
                            // below bypasses the base-class helpers.
                            if (command.Connection.State != ConnectionState.Open)
                                command.Connection.Open();

                            command.ExecuteNonQuery();

                            // The error flag is checked before any fragment data is read.
                            bool bError = (bool)command.Parameters["o_bError"].Value;
                            if (bError)
                            {
                                string strErrorMessage = (string)command.Parameters["o_strErrorMessage"].Value;
                                int intErrCode = (int)command.Parameters["o_intErrCode"].Value;
                                // The procedure's error code and message are wrapped in a
                                // GarvatecDatabaseException.
                                throw new GarvatecDatabaseException(intErrCode, strErrorMessage, null);
                            }

                            // The session Id and sequence are unboxed directly.
                            sessionId = (Guid)command.Parameters["o_uidSessionId"].Value;
                            sequence = (int)command.Parameters["o_intSequence"].Value;
                            // The start time is rebuilt by adding the offset minutes to the stored
                            // time and pairing the result with a TimeSpan of that many minutes.
                            // For example, 08:00 with offset 120 becomes 10:00 +02:00. This
                            // differs from ReadDateTimeOffset, which converts with ToOffset
                            // instead.
                            startDt = new DateTimeOffset(((DateTime)command.Parameters["o_dtstartDt"].Value).AddMinutes((int)command.Parameters["o_intStartDtOffset"].Value), new TimeSpan(0, (int)command.Parameters["o_intStartDtOffset"].Value, 0));
                            // The end time is rebuilt in the same way from its own time and offset
                            // outputs.
                            endDt = new DateTimeOffset(((DateTime)command.Parameters["o_dtendDt"].Value).AddMinutes((int)command.Parameters["o_intEndDtOffset"].Value), new TimeSpan(0, (int)command.Parameters["o_intEndDtOffset"].Value, 0));
                            fileExists = (bool)command.Parameters["o_bFileExists"].Value;
                            // The size is unboxed as int, and the path is cast directly, so a
                            // DBNull in either throws.
                            fileSize = (int)command.Parameters["o_intFileSize"].Value;
                            fileNamePath = (string)command.Parameters["o_strFileNamePath"].Value;
                            analysisRequired = (bool)command.Parameters["o_bAnalysisRequired"].Value;
                            // The added time follows the same add-then-pair construction as the
                            // start and end times.
                            addedDt = new DateTimeOffset(((DateTime)command.Parameters["o_dtaddedDt"].Value).AddMinutes((int)command.Parameters["o_intAddedDtOffset"].Value), new TimeSpan(0, (int)command.Parameters["o_intAddedDtOffset"].Value, 0));
                        }
                        catch (VistaDB.Diagnostic.VistaDBSQLException vistaDbException)
                        {
                            // A VistaDB exception is converted through CreateDatabaseException.
                            throw CreateDatabaseException(vistaDbException);
                        }
                        catch (System.Data.SqlClient.SqlException sqlException)
                        {
                            // A SqlClient exception is converted the same way.
                            throw CreateDatabaseException(sqlException);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of all known session fragment records sorted by start date.
        /// </summary>
        /// <param name="sessionId">The session to get fragments for</param>
        /// <returns>
        /// <remarks>This method returns the list of all known session fragment records sorted by start date.</remarks>
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Collector.Public.InternalVista.Data.DataParameterCollection.Add<System.Guid>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "The sessionId is a struct and can't be null")]
        public DataSet SessionFragmentsGet(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFragmentsGet", connection) )
                    {
                        // The session Id selects the fragments.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The fragment rows come back through ExecuteQuery.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Updates an existing session fragment's attributes
        /// </summary>
        /// <param name="id">The id of the fragment</param>
        /// <param name="sequence">The order number of this fragment within the overall session data</param>
        /// <param name="startDt">The first date time holding data in this file fragment</param>
        /// <param name="endDt">The last date time holding data in this file fragment</param>
        /// <param name="fileExists">True if a file exists, false if all the data records have been removed and all the Id placeholders remain</param>
        /// <param name="fileSize">The size of the storage file in bytes</param>
        /// <param name="fileNamePath">The full path and file name of the file on disk</param>
        /// <param name="analysisRequired">True if this file still needs to be analyzed, otherwise false</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Id is a struct, can't be null.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.Int32>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Int32)", Justification = "Handled internally as a .Net struct.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Handled in code already")]
        public void SessionFragmentUpdate(Guid id, int sequence, DateTimeOffset startDt, DateTimeOffset endDt, bool fileExists, int fileSize, string fileNamePath, bool analysisRequired)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionFragmentUpdate", connection) )
                    {
                        // The update is addressed by fragment Id. It takes no session Id, so this
                        // method cannot move a fragment to another session.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"i_intSequence", DbType.Int32, ParameterDirection.Input, null, sequence);
                        // The start and end times are split into UTC time and offset minutes, as
                        // in SessionFragmentAdd.
                        CreateParameter(command,"i_dtStartDt", DbType.DateTime, ParameterDirection.Input, null, startDt.UtcDateTime);
                        CreateParameter(command,"i_intStartDtOffset", DbType.Int32, ParameterDirection.Input, null, startDt.Offset.TotalMinutes);
                        CreateParameter(command,"i_dtEndDt", DbType.DateTime, ParameterDirection.Input, null, endDt.UtcDateTime);
                        CreateParameter(command,"i_intEndDtOffset", DbType.Int32, ParameterDirection.Input, null, endDt.Offset.TotalMinutes);
                        CreateParameter(command,"i_bFileExists", DbType.Boolean, ParameterDirection.Input, null, fileExists);
                        // The file size is sent as an int, and the path is limited to 1024
                        // characters.
                        CreateParameter(command,"i_intFileSize", DbType.Int32, ParameterDirection.Input, null, fileSize);
                        CreateParameter(command,"i_strFileNamePath", DbType.String, ParameterDirection.Input, 1024, fileNamePath);
                        CreateParameter(command,"i_bAnalysisRequired", DbType.Boolean, ParameterDirection.Input, null, analysisRequired);

                        // The error outputs are declared by hand.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back after the update.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new session property
        /// </summary>
        /// <param name="id">The id of the property</param>
        /// <param name="sessionId">The session guid for the session property</param>
        /// <param name="name">The property name</param>
        /// <param name="value">The property value</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "Id and sessionId are structs and can't be null")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.String)", Justification = "Handled in code already")]
        public void SessionPropertyAdd(Guid id, Guid sessionId, string name, string value)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionPropertyAdd", connection) )
                    {
                        // The property Id and its session Id come first.
                        CreateParameter(command,"i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                        // The name is limited to 120 characters and the value to 1024, both bound
                        // as given.
                        CreateParameter(command,"i_strName", DbType.String, ParameterDirection.Input, 120, name);
                        CreateParameter(command,"i_strValue", DbType.String, ParameterDirection.Input, 1024, value);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back after the add.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of session properties for the specified session
        /// </summary>
        /// <param name="sessionId">The session to get properties for</param>
        /// <returns>
        /// <remarks>This method returns the list of session properties for the specified session</remarks>
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Collector.Public.InternalVista.Data.DataParameterCollection.Add<System.Guid>(System.String,System.Data.SqlDbType,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "The sessionId is a struct and can't be null")]
        public DataSet SessionPropertysGet(Guid sessionId)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionPropertysGet", connection) )
                    {
                        // The session Id selects the properties.
                        CreateParameter(command,"i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);

                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The property rows are returned through ExecuteQuery.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list of active indexed session statuses
        /// </summary>
        /// <returns>
        /// <remarks>This method returns the list of active indexed session statuses</remarks>
        /// </returns>
        public DataSet SessionStatusesGet()
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    using ( DbCommand command = CreateCommand("msp_SessionStatusesGet", connection) )
                    {
                        // Only the error outputs are bound.
                        CreateParameter(command,"o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command,"o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command,"o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // The status rows come back through ExecuteQuery.
                        return ExecuteQuery(command);
                    }
                }
            }
        }

        /// <summary>Adds a new user profile</summary>
        /// <param name="userId">The internal, unique Id of this user profile</param>
        /// <param name="userName">The name of the user associated with this profile</param>
        /// <param name="userCaption">The caption assigned to the profile</param>
        /// <param name="lastAccessDt">The last time the profile was accessed</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "Garvatec.Data.InterprocessLock.Vista.Extensions.DataParameterCollection.Add<System.String>(System.String,System.String,System.Int32,System.Data.ParameterDirection,System.Int32,System.Guid)", Justification = "The userId is a struct so it can't be null")]
        public void UserProfileAdd(Guid userId, string userName, string userCaption, DateTimeOffset lastAccessDt)
        {
            using (IDisposable lockObject = GetLock())
            {
                using ( DbConnection connection = CreateConnection() )
                {
                    // The stored-procedure type is passed to CreateCommand here and is not set
                    // again, and the error outputs are declared by hand rather than through
                    // AddErrorOutputParameters.
                    using ( DbCommand command = CreateCommand("msp_UserProfileAdd", connection,CommandType.StoredProcedure) )
                    {
                        CreateParameter(command, "i_uidUserId", DbType.Guid, ParameterDirection.Input, null, userId);
                        // The name is limited to 120 characters and the caption to 256, matching
                        // UserProfileGetByUserName.
                        CreateParameter(command, "i_strUserName", DbType.String, ParameterDirection.Input, 120, userName);
                        CreateParameter(command, "i_strUserCaption", DbType.String, ParameterDirection.Input, 256, userCaption);
                        // The last access time is split into UTC time and offset minutes, which
                        // ReadDateTimeOffset later rejoins.
                        CreateParameter(command, "i_dtLastAccessDt", DbType.DateTime, ParameterDirection.Input, null, lastAccessDt.UtcDateTime);
                        CreateParameter(command, "i_intLastAccessDtOffset", DbType.Int32, ParameterDirection.Input, null, lastAccessDt.Offset.TotalMinutes);

                        // The three error outputs follow the inputs.
                        CreateParameter(command, "o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
                        CreateParameter(command, "o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
                        CreateParameter(command, "o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                        // Nothing is read back after the profile is added.
                        ExecuteNonQuery(command);
                    }
                }
            }
        }
    }
}
