/*
 * Wraps one stored procedure per method, covering an event queue and customer records, on
 * whichever database provider the base class was given. Every method follows the same sequence:
 * take the interprocess lock, create a connection, build a stored-procedure command, add named
 * parameters, execute, then read any output parameters. The lock is held for the whole round trip.
 * The nested using blocks release the command first, then the connection, then the lock. The queue
 * methods pass the host and process id to dequeue and requeue, and pass back the queue identifier
 * from add or dequeue to pend and remove.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using VistaDB.Diagnostic;
using Garvatec.Data;
namespace Garvatec.Server.Data.Internal
{
	/// <summary>
	/// Holds no state of its own beyond what the base class keeps from the provider, so each call
	/// opens and disposes its own lock, connection and command.
	/// </summary>
	internal class ManagementDatabase : DatabaseBase
	{
		public ManagementDatabase(DatabaseProviderBase databaseProvider)
            : base(databaseProvider)
		{
		}

		/// <summary>
		/// Enqueues an event and returns the identifier the procedure assigns through an output
		/// parameter.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public void EventQueueAdd(Guid repositoryId, string sourceName, string eventName, Nullable<Guid> sourceItemId, Nullable<Guid> sourceUserId, Boolean allowDuplicateEvent, out Nullable<Int64> queueIdent)
		{
			// The lock is taken before the connection opens and is released only after both the
			// connection and the command are disposed, so no other lock holder can run a procedure
			// during this call.
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_EventQueueAdd", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_uidRepositoryId", DbType.Guid, ParameterDirection.Input, null, repositoryId);
				// Size 50 caps the text passed for the source and event names.
				CreateParameter(cmd, "i_strSourceName", DbType.String, ParameterDirection.Input, 50, sourceName);
				CreateParameter(cmd, "i_strSourceEventName", DbType.String, ParameterDirection.Input, 50, eventName);
				// The nullable item and user ids are handed over as they are, so a missing id
				// reaches the procedure as an absent value rather than an empty Guid.
				CreateParameter(cmd, "i_uidSourceItemId", DbType.Guid, ParameterDirection.Input, null, sourceItemId);
				CreateParameter(cmd, "i_uidSourceUserId", DbType.Guid, ParameterDirection.Input, null, sourceUserId);
				CreateParameter(cmd, "i_bAllowDuplicateEvent", DbType.Boolean, ParameterDirection.Input, null, allowDuplicateEvent);
				CreateParameter(cmd, "o_lQueueIdent", DbType.Int64, ParameterDirection.Output, null, null);

                // Uses the no-error-handling execution, and declares no error output parameters,
                // unlike the customer methods below.
                this.ExecuteNonQueryNoErrorHandling(cmd);
				
				// Output values exist only after the command has run. ReadNullableValue maps a
				// database null to a null Int64, so queueIdent can be null.
				queueIdent = DataSetTools.ReadNullableValue<Int64>(cmd.Parameters["o_lQueueIdent"].Value);
			}
		}

		/// <summary>
		/// Passes the caller's host and pid to the procedure and returns the fields of one queue
		/// entry through seven output parameters.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public void EventQueueDequeue(String processingHost, Int32 processingPid, out Nullable<Int64> queueIdent, out Nullable<Guid> repositoryId, out String sourceName, out String eventName, out Nullable<Guid> sourceItemId, out Nullable<Guid> sourceUserId, out Nullable<DateTime> queueEntryDt)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_EventQueueDequeue", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_strProcessingHost", DbType.String, ParameterDirection.Input, 50, processingHost);
				CreateParameter(cmd, "i_intProcessingPid", DbType.Int32, ParameterDirection.Input, null, processingPid);
				CreateParameter(cmd, "o_lQueueIdent", DbType.Int64, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_uidRepositoryId", DbType.Guid, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_strSourceName", DbType.String, ParameterDirection.Output, 50, null);
				CreateParameter(cmd, "o_strSourceEventName", DbType.String, ParameterDirection.Output, 50, null);
				CreateParameter(cmd, "o_uidSourceItemId", DbType.Guid, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_uidSourceUserId", DbType.Guid, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_dtQueueEntryDt", DbType.DateTime, ParameterDirection.Output, null, null);

                this.ExecuteNonQueryNoErrorHandling(cmd);
				
				// Each field is read through ReadNullableValue or ReadNullableObject, so any
				// output the procedure leaves unset comes back as null instead of failing a cast.
				queueIdent = DataSetTools.ReadNullableValue<Int64>(cmd.Parameters["o_lQueueIdent"].Value);
				repositoryId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidRepositoryId"].Value);
				sourceName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strSourceName"].Value);
				eventName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strSourceEventName"].Value);
				sourceItemId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidSourceItemId"].Value);
				sourceUserId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidSourceUserId"].Value);
				queueEntryDt = DataSetTools.ReadNullableValue<DateTime>(cmd.Parameters["o_dtQueueEntryDt"].Value);
			}
		}

		/// <summary>
		/// Takes a queue identifier as returned by EventQueueAdd or EventQueueDequeue.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public void EventQueuePend(Int64 queueIdent)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_EventQueuePend", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_lQueueIdent", DbType.Int64, ParameterDirection.Input, null, queueIdent);

                this.ExecuteNonQueryNoErrorHandling(cmd);
			}
		}

		/// <summary>
		/// Same parameter shape as EventQueuePend; only the procedure name differs.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public void EventQueueRemove(Int64 queueIdent)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_EventQueueRemove", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_lQueueIdent", DbType.Int64, ParameterDirection.Input, null, queueIdent);

                this.ExecuteNonQueryNoErrorHandling(cmd);
			}
		}

		/// <summary>
		/// Takes the same host and pid pair that EventQueueDequeue sends, with the same size 50
		/// limit on the host name.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public void EventQueueRequeue(String processingHost, Int32 processingPid)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_EventQueueRequeue", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_strProcessingHost", DbType.String, ParameterDirection.Input, 50, processingHost);
				CreateParameter(cmd, "i_intProcessingPid", DbType.Int32, ParameterDirection.Input, null, processingPid);

                this.ExecuteNonQueryNoErrorHandling(cmd);
			}
		}

		/// <summary>
		/// Keyed by repository id instead of host and pid.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public void EventQueueRepositoryRequeue(Guid repositoryId)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_EventQueueRepositoryRequeue", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_uidRepositoryId", DbType.Guid, ParameterDirection.Input, null, repositoryId);

                this.ExecuteNonQueryNoErrorHandling(cmd);
			}
		}

		/// <summary>
		/// Splits the DateTimeOffset into its clock-time DateTime and its offset in minutes. For
		/// example, an offset of +02:00 sends 120 and an offset of -05:30 sends -330.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public void CustomerAdd(Guid id, String name, DateTimeOffset serviceExpirationDt, String repositoryPath)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_CustomerAdd", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
				CreateParameter(cmd, "i_strName", DbType.String, ParameterDirection.Input, 50, name);
				CreateParameter(cmd, "i_dtServiceExpirationDt", DbType.DateTime, ParameterDirection.Input, null, serviceExpirationDt.DateTime);
				CreateParameter(cmd, "i_intServiceExpirationDtOffset", DbType.Int32, ParameterDirection.Input, null, serviceExpirationDt.Offset.TotalMinutes);
				CreateParameter(cmd, "i_strRepositoryPath", DbType.String, ParameterDirection.Input, 1024, repositoryPath);
				// The three error outputs are declared but not read in this method. Execution goes
				// through the base ExecuteNonQuery rather than the no-error-handling variant.
				CreateParameter(cmd, "o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
				CreateParameter(cmd, "o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                this.ExecuteNonQuery(cmd);
			}
		}

		/// <summary>
		/// Returns the procedure's existence flag.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public Boolean CustomerExists(Guid id)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_CustomerExists", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
				CreateParameter(cmd, "o_bExists", DbType.Boolean, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
				CreateParameter(cmd, "o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                // The parameter name passed to ExecuteScalar picks o_bExists as the value that is
                // returned.
                return this.ExecuteScalar<Boolean>(cmd, "o_bExists");
			}
		}

		/// <summary>
		/// Runs the command directly instead of through a base helper, because several outputs must
		/// be read after the error flag is checked.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
        public void CustomerGet(Guid id, out String name, out DateTimeOffset serviceExpirationDt, out String repositoryPath)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_CustomerGet", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
				CreateParameter(cmd, "o_strName", DbType.String, ParameterDirection.Output, 50, null);
				CreateParameter(cmd, "o_dtServiceExpirationDt", DbType.DateTime, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_intServiceExpirationDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_strRepositoryPath", DbType.String, ParameterDirection.Output, 1024, null);
				CreateParameter(cmd, "o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
				CreateParameter(cmd, "o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

				try
				{
					// Opens the connection only when it is not already open, so a connection
					// handed back open by CreateConnection is not opened twice.
					if (cmd.Connection.State != ConnectionState.Open)
					{
						cmd.Connection.Open();
					}

					cmd.ExecuteNonQuery();

					Boolean error;

					// The error flag is checked before any customer field is read. That way a
					// failure reported by the procedure is raised as GarvatecDatabaseException
					// with its code and message.
					error = (Boolean)cmd.Parameters["o_bError"].Value;

					if (error)
					{
						// Message and code are read only on the error path, where they become the
						// exception's contents.
						string errMessage = (string)cmd.Parameters["o_strErrorMessage"].Value;
						int errCode = (int)cmd.Parameters["o_intErrCode"].Value;

						throw new GarvatecDatabaseException(errCode, errMessage, null);
					}

					name = (String)cmd.Parameters["o_strName"].Value;
					// Rebuilds the offset from minutes. For example, 120 becomes new TimeSpan(0,
					// 120, 0), which is two hours, matching the encoding that CustomerAdd and
					// CustomerUpdate write.
					serviceExpirationDt = new DateTimeOffset((DateTime)cmd.Parameters["o_dtserviceExpirationDt"].Value, new TimeSpan(0, (int)cmd.Parameters["o_intServiceExpirationDtOffset"].Value, 0));
					repositoryPath = (String)cmd.Parameters["o_strRepositoryPath"].Value;
				}
				catch (VistaDBSQLException ex)
				{
					throw CreateDatabaseException(ex);
				}
				catch (SqlException ex)
				{
					throw CreateDatabaseException(ex);
				}
			}
		}

		/// <summary>
		/// Takes no input and declares only the three error outputs.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
		public DataSet CustomersGet()
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_CustomersGet", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
				CreateParameter(cmd, "o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

				// ExecuteQuery returns a DataSet that is already filled. It stays usable after the
				// using blocks close the connection and release the lock.
				return ExecuteQuery(cmd);
			}
		}

		/// <summary>
		/// Takes the same parameters in the same order as CustomerAdd; id selects the record to
		/// change.
		/// </summary>
		[Garvatec.Monitor.PostSharp.GFeature]
		public void CustomerUpdate(Guid id, String name, DateTimeOffset serviceExpirationDt, String repositoryPath)
		{
			using (InterprocessLock metaLock = GetLock())
			using (DbConnection conn = CreateConnection())
			using (DbCommand cmd = CreateCommand("msp_CustomerUpdate", conn, CommandType.StoredProcedure))
			{
				CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
				CreateParameter(cmd, "i_strName", DbType.String, ParameterDirection.Input, 50, name);
				CreateParameter(cmd, "i_dtServiceExpirationDt", DbType.DateTime, ParameterDirection.Input, null, serviceExpirationDt.DateTime);
				// Uses the same minute-offset encoding as CustomerAdd, so CustomerGet can rebuild
				// the DateTimeOffset.
				CreateParameter(cmd, "i_intServiceExpirationDtOffset", DbType.Int32, ParameterDirection.Input, null, serviceExpirationDt.Offset.TotalMinutes);
				CreateParameter(cmd, "i_strRepositoryPath", DbType.String, ParameterDirection.Input, 1024, repositoryPath);
				CreateParameter(cmd, "o_bError", DbType.Boolean, ParameterDirection.Output, null, null);
				CreateParameter(cmd, "o_strErrorMessage", DbType.String, ParameterDirection.Output, 1024, null);
				CreateParameter(cmd, "o_intErrCode", DbType.Int32, ParameterDirection.Output, null, null);

                this.ExecuteNonQuery(cmd);
			}
		}
	}
}
