/*
 * Wraps the repository database's stored procedures in methods that all follow one pattern: take
 * the lock from GetLock, create a connection and a stored-procedure command, add named input and
 * output parameters with their DbType, direction and size, add the error output parameters, run
 * the command, then turn the output parameters into .NET values. The class keeps no fields of its
 * own, so on the C# side each call stands alone. Output values go through ReadValue for plain
 * structs, ReadDateTimeOffset for a UTC date paired with an offset in minutes, and DataSetTools
 * for strings and nullable values. List procedures hand back the DataSet that ExecuteQuery
 * produces.
 */
using System;
using System.Data;
using System.Data.Common;
using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// The repository database's stored-procedure layer: one method per procedure. Each call takes the
    /// interprocess lock, opens its own connection and command, and reports a failure the procedure
    /// signals through the error output parameters as an exception.
    /// </summary>
    internal class CentralRepositoryDatabase : DatabaseBase
    {
        /// <summary>
        /// Creates the layer over an open database provider.
        /// </summary>
        public CentralRepositoryDatabase(DatabaseProviderBase databaseProvider)
            : base(databaseProvider)
        {
        }

        /// <summary>
        /// Adds the row describing the repository itself.
        /// </summary>
        public void RepositoryAdd(Guid id, bool autoPruneData, long maximumSizeBytes, int minimumAgeDays, int maximumAgeDays, int clientRepositoryLimit, string sharedSecret, string defaultTimeZoneCode, Guid? defaultEnvironmentId, Guid? defaultPromotionLevelId)
        {
            // The lock is taken before the connection and command are created. Stacked using
            // blocks dispose in reverse order, so the command goes first, then the connection,
            // then the lock. The whole procedure call therefore runs under the lock, and the lock
            // is released on return or on an exception. The metaLock variable is never read; only
            // its scope matters.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_RepositoryAdd", conn, CommandType.StoredProcedure))
            {
                // Each parameter is added by name with its DbType, direction, size (null for
                // fixed-size types) and value. The i_ and o_ prefixes mark direction. Output names
                // must match the strings later passed to ReadValue, ReadDateTimeOffset and
                // cmd.Parameters, because values are read back by name.
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_bAutoPruneData", DbType.Boolean, ParameterDirection.Input, null, autoPruneData);
                // Sizes in bytes travel as Int64, so limits above 2,147,483,647 bytes (the Int32
                // maximum) can be stored.
                CreateParameter(cmd, "i_lMaximumSizeBytes", DbType.Int64, ParameterDirection.Input, null, maximumSizeBytes);
                CreateParameter(cmd, "i_intMinimumAgeDays", DbType.Int32, ParameterDirection.Input, null, minimumAgeDays);
                CreateParameter(cmd, "i_intMaximumAgeDays", DbType.Int32, ParameterDirection.Input, null, maximumAgeDays);
                CreateParameter(cmd, "i_intClientRepositoryLimit", DbType.Int32, ParameterDirection.Input, null, clientRepositoryLimit);
                // Free text such as the shared secret is given size 4000, while names and codes
                // elsewhere in this class are given 1024. This class makes no length check of its
                // own before handing the string to CreateParameter.
                CreateParameter(cmd, "i_strSharedSecret", DbType.String, ParameterDirection.Input, 4000, sharedSecret);
                CreateParameter(cmd, "i_strDefaultTimeZoneCode", DbType.String, ParameterDirection.Input, 1024, defaultTimeZoneCode);
                // A Guid? with no value is passed as null, and one with a value is passed as the
                // plain Guid. The cast to object gives both branches of the conditional a common
                // type, which C# needs before it will compile the expression.
                CreateParameter(cmd, "i_uidDefaultEnvironmentId", DbType.Guid, ParameterDirection.Input, null, defaultEnvironmentId.HasValue ? (object)defaultEnvironmentId.Value : null);
                CreateParameter(cmd, "i_uidDefaultPromotionLevelId", DbType.Guid, ParameterDirection.Input, null, defaultPromotionLevelId.HasValue ? (object)defaultPromotionLevelId.Value : null);
                // In every method the error output parameters are added after all the named ones,
                // so the procedure's own parameters come first in the collection.
                AddErrorOutputParameters(cmd);

                // ExecuteNonQuery is used wherever the procedure answers through output
                // parameters, or not at all. This procedure has no named outputs, so nothing is
                // read afterwards.
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads the row describing the repository.
        /// </summary>
        public void RepositoryGet(out Guid id, out bool autoPruneData, out long maximumSizeBytes, out int minimumAgeDays, out int maximumAgeDays, out int clientRepositoryLimit, out string sharedSecret, out string defaultTimeZoneCode, out Guid? defaultEnvironmentId, out Guid? defaultPromotionLevelId)
        {
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_RepositoryGet", conn, CommandType.StoredProcedure))
            {
                // Output parameters start with a null value. Their values exist only once the
                // command has run, so every read below comes after ExecuteNonQuery.
                CreateParameter(cmd, "o_uidId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bAutoPruneData", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_lMaximumSizeBytes", DbType.Int64, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intMinimumAgeDays", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intMaximumAgeDays", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intClientRepositoryLimit", DbType.Int32, ParameterDirection.Output, null, null);
                // The string outputs are given the same sizes as the matching inputs of
                // RepositoryAdd: 4000 for the secret and 1024 for the time zone code.
                CreateParameter(cmd, "o_strSharedSecret", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_strDefaultTimeZoneCode", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_uidDefaultEnvironmentId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_uidDefaultPromotionLevelId", DbType.Guid, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // ReadValue turns a null or DBNull output into the type's default. An output the
                // procedure leaves unset therefore comes back as Guid.Empty, false or 0 rather
                // than raising an exception.
                id = ReadValue<Guid>(cmd, "o_uidId");
                autoPruneData = ReadValue<bool>(cmd, "o_bAutoPruneData");
                maximumSizeBytes = ReadValue<long>(cmd, "o_lMaximumSizeBytes");
                minimumAgeDays = ReadValue<int>(cmd, "o_intMinimumAgeDays");
                maximumAgeDays = ReadValue<int>(cmd, "o_intMaximumAgeDays");
                clientRepositoryLimit = ReadValue<int>(cmd, "o_intClientRepositoryLimit");
                // Strings go through DataSetTools.ReadNullableObject because ReadValue accepts
                // only value types, as its where T : struct constraint requires.
                sharedSecret = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strSharedSecret"].Value);
                defaultTimeZoneCode = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strDefaultTimeZoneCode"].Value);
                // The two optional ids are read with ReadNullableValue, which yields a Guid?.
                // ReadValue would have turned DBNull into Guid.Empty, which cannot be told apart
                // from a real empty key.
                defaultEnvironmentId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidDefaultEnvironmentId"].Value);
                defaultPromotionLevelId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidDefaultPromotionLevelId"].Value);
            }
        }

        /// <summary>
        /// Saves the repository's settings; the shared secret is kept.
        /// </summary>
        public void RepositoryUpdate(Guid id, bool autoPruneData, long maximumSizeBytes, int minimumAgeDays, int maximumAgeDays, int clientRepositoryLimit, string defaultTimeZoneCode, Guid? defaultEnvironmentId, Guid? defaultPromotionLevelId)
        {
            // Sends the same inputs as RepositoryAdd, except i_strSharedSecret. Here the secret is
            // neither passed in nor read.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_RepositoryUpdate", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_bAutoPruneData", DbType.Boolean, ParameterDirection.Input, null, autoPruneData);
                CreateParameter(cmd, "i_lMaximumSizeBytes", DbType.Int64, ParameterDirection.Input, null, maximumSizeBytes);
                CreateParameter(cmd, "i_intMinimumAgeDays", DbType.Int32, ParameterDirection.Input, null, minimumAgeDays);
                CreateParameter(cmd, "i_intMaximumAgeDays", DbType.Int32, ParameterDirection.Input, null, maximumAgeDays);
                CreateParameter(cmd, "i_intClientRepositoryLimit", DbType.Int32, ParameterDirection.Input, null, clientRepositoryLimit);
                // The time zone code keeps size 1024, the same size as in RepositoryAdd and
                // RepositoryGet.
                CreateParameter(cmd, "i_strDefaultTimeZoneCode", DbType.String, ParameterDirection.Input, 1024, defaultTimeZoneCode);
                CreateParameter(cmd, "i_uidDefaultEnvironmentId", DbType.Guid, ParameterDirection.Input, null, defaultEnvironmentId.HasValue ? (object)defaultEnvironmentId.Value : null);
                CreateParameter(cmd, "i_uidDefaultPromotionLevelId", DbType.Guid, ParameterDirection.Input, null, defaultPromotionLevelId.HasValue ? (object)defaultPromotionLevelId.Value : null);
                // As in every method, the error outputs are added last, immediately before the
                // command runs.
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Replaces the secret clients authenticate with.
        /// </summary>
        public void RepositorySharedSecretSet(Guid id, string sharedSecret)
        {
            // Only the repository id and the new secret are sent. The other settings go through
            // RepositoryUpdate, which leaves the secret out.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_RepositorySharedSecretSet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                // The secret keeps size 4000 on every path that carries it: RepositoryAdd,
                // RepositoryGet and this method.
                CreateParameter(cmd, "i_strSharedSecret", DbType.String, ParameterDirection.Input, 4000, sharedSecret);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Takes the next folders version number.
        /// </summary>
        public long FoldersVersionAssign()
        {
            // All four version methods delegate to ExecuteVersionProcedure. They differ only in
            // the procedure name, and each gets its number from the same o_lResult output.
            return ExecuteVersionProcedure("msp_FoldersVersionAssign");
        }

        /// <summary>
        /// Takes the next sessions version number.
        /// </summary>
        public long SessionsVersionAssign()
        {
            // Same helper as FoldersVersionAssign, with the sessions procedure named instead.
            return ExecuteVersionProcedure("msp_SessionsVersionAssign");
        }

        /// <summary>
        /// Takes the next users version number.
        /// </summary>
        public long UsersVersionAssign()
        {
            // Same helper again, with the users procedure named.
            return ExecuteVersionProcedure("msp_UsersVersionAssign");
        }

        /// <summary>
        /// Returns the latest sessions version number handed out.
        /// </summary>
        public long SessionsVersionGet()
        {
            // This procedure reads a number rather than assigning one. It can still share the
            // helper because it answers through the same single o_lResult output and takes no
            // inputs.
            return ExecuteVersionProcedure("msp_SessionsVersionGet");
        }

        /// <summary>
        /// Runs one of the version procedures, which hand back their number in o_lResult.
        /// </summary>
        private long ExecuteVersionProcedure(string procedureName)
        {
            // The helper takes the lock itself, so the four public version methods need no locking
            // of their own.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand(procedureName, conn, CommandType.StoredProcedure))
            {
                // o_lResult is the only named parameter, since none of the version procedures
                // takes an input.
                CreateParameter(cmd, "o_lResult", DbType.Int64, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // An unset result comes back as 0. An Int64 value passes through
                // Convert.ChangeType unchanged.
                return ReadValue<long>(cmd, "o_lResult");
            }
        }

        /// <summary>
        /// Removes sessions that were never completed by an interrupted upload and left no data.
        /// </summary>
        public void PerformPartialSessionCleanup()
        {
            // This procedure takes no named parameters. Only the error outputs are added, so the
            // call reports nothing except failure.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_PerformPartialSessionCleanup", conn, CommandType.StoredProcedure))
            {
                AddErrorOutputParameters(cmd);

                // There is no output to read; the method returns once the command has run.
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes sessions older than the maximum age and returns the files they held.
        /// </summary>
        public DataSet PerformRepositoryAgePruning(int minimumAgeDays, int maximumAgeDays)
        {
            // The age limits arrive as arguments rather than being read from the repository row. A
            // caller that wants the stored limits can get them from RepositoryGet first.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_PerformRepositoryAgePruning", conn, CommandType.StoredProcedure))
            {
                // Both limits are Int32 day counts, passed through exactly as given.
                CreateParameter(cmd, "i_intMinimumAgeDays", DbType.Int32, ParameterDirection.Input, null, minimumAgeDays);
                CreateParameter(cmd, "i_intMaximumAgeDays", DbType.Int32, ParameterDirection.Input, null, maximumAgeDays);
                AddErrorOutputParameters(cmd);

                // ExecuteQuery returns a DataSet, and the command and connection are disposed only
                // after it returns. The DataSet therefore has to hold the rows on its own once the
                // connection is gone, as a DataSet does.
                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Removes the oldest sessions beyond the size limit (never younger than the minimum age) and returns the files they held.
        /// </summary>
        public DataSet PerformRepositorySizePruning()
        {
            // Unlike age pruning, this call takes no limits as arguments. Only the error outputs
            // are added before the query runs.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_PerformRepositorySizePruning", conn, CommandType.StoredProcedure))
            {
                AddErrorOutputParameters(cmd);

                // The rows come back as a DataSet, the same way they do for age pruning.
                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Re-applies the product and application mapping rules to every session.
        /// </summary>
        public void ProductApplicationMappingRecalculate()
        {
            // This call has no inputs or outputs besides the error ones. It runs entirely inside
            // the lock, so the lock is held for as long as the recalculation takes.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ProductApplicationMappingRecalculate", conn, CommandType.StoredProcedure))
            {
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Adds a client repository or updates it when it exists.
        /// </summary>
        public void ClientRepositorySet(Guid id, string hostName, string computerKey, long sessionsVersion, string publicKey, string statusName)
        {
            // ClientRepositorySet sends exactly the same parameters as ClientRepositoryUpdate;
            // only the procedure name differs.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientRepositorySet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_strHostName", DbType.String, ParameterDirection.Input, 1024, hostName);
                CreateParameter(cmd, "i_strComputerKey", DbType.String, ParameterDirection.Input, 1024, computerKey);
                // The sessions version is an Int64, the same type the version methods return.
                CreateParameter(cmd, "i_lSessionsVersion", DbType.Int64, ParameterDirection.Input, null, sessionsVersion);
                // The public key is given size 4000, like the other long text fields in this
                // class.
                CreateParameter(cmd, "i_strPublicKey", DbType.String, ParameterDirection.Input, 4000, publicKey);
                CreateParameter(cmd, "i_strStatusName", DbType.String, ParameterDirection.Input, 1024, statusName);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Updates an existing client repository.
        /// </summary>
        public void ClientRepositoryUpdate(Guid id, string hostName, string computerKey, long sessionsVersion, string publicKey, string statusName)
        {
            // The parameter list matches ClientRepositorySet entry for entry. A change to one list
            // must be made in the other as well.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientRepositoryUpdate", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_strHostName", DbType.String, ParameterDirection.Input, 1024, hostName);
                CreateParameter(cmd, "i_strComputerKey", DbType.String, ParameterDirection.Input, 1024, computerKey);
                CreateParameter(cmd, "i_lSessionsVersion", DbType.Int64, ParameterDirection.Input, null, sessionsVersion);
                CreateParameter(cmd, "i_strPublicKey", DbType.String, ParameterDirection.Input, 4000, publicKey);
                CreateParameter(cmd, "i_strStatusName", DbType.String, ParameterDirection.Input, 1024, statusName);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads a client repository; an unknown id is an error.
        /// </summary>
        public void ClientRepositoryGet(Guid id, out string hostName, out string computerKey, out DateTimeOffset addedDt, out DateTimeOffset updatedDt, out long sessionsVersion, out string publicKey, out string statusName)
        {
            // An input id followed by output parameters: the usual shape of the Get methods in
            // this class.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientRepositoryGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "o_strHostName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strComputerKey", DbType.String, ParameterDirection.Output, 1024, null);
                // Each date output comes as a pair: the DateTime, stored in UTC, and an Int32
                // offset in minutes. ReadDateTimeOffset joins the pair back together.
                CreateParameter(cmd, "o_dtAddedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intAddedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_dtUpdatedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intUpdatedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_lSessionsVersion", DbType.Int64, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strPublicKey", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_strStatusName", DbType.String, ParameterDirection.Output, 1024, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Strings are read straight from the parameter values through DataSetTools.
                hostName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strHostName"].Value);
                computerKey = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strComputerKey"].Value);
                // If the date output is unset, addedDt and updatedDt come back as
                // DateTimeOffset.MinValue rather than raising an exception.
                addedDt = ReadDateTimeOffset(cmd, "o_dtAddedDt", "o_intAddedDtOffset");
                updatedDt = ReadDateTimeOffset(cmd, "o_dtUpdatedDt", "o_intUpdatedDtOffset");
                // An unset sessions version comes back as 0.
                sessionsVersion = ReadValue<long>(cmd, "o_lSessionsVersion");
                publicKey = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strPublicKey"].Value);
                statusName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strStatusName"].Value);
            }
        }

        /// <summary>
        /// True when the client repository is known.
        /// </summary>
        public bool ClientRepositoryExists(Guid id)
        {
            // The Exists methods share one shape: an input key and a single Boolean output named
            // o_bResult.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientRepositoryExists", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                // The flag is declared as Boolean. What the provider hands back may be an integer,
                // which ReadValue converts.
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // A flag the procedure leaves null or DBNull reads as false, so "unset" and "not
                // found" look the same to the caller.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Removes a client repository.
        /// </summary>
        public void ClientRepositoryRemove(Guid id)
        {
            // Only the key and the error outputs are sent, and nothing is read back.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientRepositoryRemove", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Lists every client repository.
        /// </summary>
        public DataSet ClientRepositorysGet()
        {
            // The method and procedure names are used exactly as written. The list comes back
            // through ExecuteQuery.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientRepositorysGet", conn, CommandType.StoredProcedure))
            {
                AddErrorOutputParameters(cmd);

                // The DataSet is returned directly; this class does not shape its rows.
                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists every client repository with the number and size of the sessions it sent.
        /// </summary>
        public DataSet ClientRepositoryStatisticsGet()
        {
            // This procedure takes no inputs; the statistics come back as a DataSet.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientRepositoryStatisticsGet", conn, CommandType.StoredProcedure))
            {
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the stored daily submission counts.
        /// </summary>
        public DataSet RepositorySubmissionMetricsGet()
        {
            // The stored counts come back as a DataSet, and there are no named parameters.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_RepositorySubmissionMetricsGet", conn, CommandType.StoredProcedure))
            {
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Recounts the sessions received per day from the range start up to the effective date.
        /// </summary>
        public void RepositorySubmissionMetricCalculate(DateTime effectiveDt, DateTime rangeStartDt)
        {
            // Both dates are sent in a single call, and the recount runs under the lock.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_RepositorySubmissionMetricCalculate", conn, CommandType.StoredProcedure))
            {
                // These are DateTime inputs, passed as given: unlike the DateTimeOffset inputs
                // elsewhere in this class, they get no UTC conversion and no offset partner. Their
                // Kind is not changed here.
                CreateParameter(cmd, "i_dtEffectiveDt", DbType.DateTime, ParameterDirection.Input, null, effectiveDt);
                // The range start gets the same treatment as the effective date, passed with no
                // conversion.
                CreateParameter(cmd, "i_dtRangeStartDt", DbType.DateTime, ParameterDirection.Input, null, rangeStartDt);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Recounts the sessions and events of an application over one period.
        /// </summary>
        public void ApplicationMetricSet(Guid applicationId, string intervalName, DateTime periodStartDt, DateTime periodEndDt)
        {
            // The application is identified by its Guid, and the period by its two DateTime bounds
            // and an interval name.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ApplicationMetricSet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidApplicationId", DbType.Guid, ParameterDirection.Input, null, applicationId);
                // The interval name is a string of size 1024. This class places no check on its
                // content.
                CreateParameter(cmd, "i_strIntervalName", DbType.String, ParameterDirection.Input, 1024, intervalName);
                // The period bounds are passed as plain DateTime values with no offset, the same
                // way as in RepositorySubmissionMetricCalculate.
                CreateParameter(cmd, "i_dtPeriodStartDt", DbType.DateTime, ParameterDirection.Input, null, periodStartDt);
                CreateParameter(cmd, "i_dtPeriodEndDt", DbType.DateTime, ParameterDirection.Input, null, periodEndDt);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the sessions the repository asked a client host to send.
        /// </summary>
        public DataSet ClientHostRequestedSessionsGet(Guid clientHostId)
        {
            // The client host's Guid is the only input.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientHostRequestedSessionsGet", conn, CommandType.StoredProcedure))
            {
                // The key goes in as a Guid input, and the rows come back through ExecuteQuery.
                CreateParameter(cmd, "i_uidClientHostId", DbType.Guid, ParameterDirection.Input, null, clientHostId);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Records which client host sent a session and from where.
        /// </summary>
        public void ClientHostSessionSet(Guid clientHostId, Guid sessionId, string networkAddress)
        {
            // Three inputs, no outputs besides the error ones.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ClientHostSessionSet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidClientHostId", DbType.Guid, ParameterDirection.Input, null, clientHostId);
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                // The network address is a string of size 1024, the same as host names elsewhere
                // in this class.
                CreateParameter(cmd, "i_strNetworkAddress", DbType.String, ParameterDirection.Input, 1024, networkAddress);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Adds a user profile.
        /// </summary>
        public void UserProfileAdd(Guid id, long version, string name, string caption, bool isEmailUser, string email, string settings, bool displayWelcome)
        {
            // The caller supplies the version; this method calls no version procedure.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_UserProfileAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                // The version is an Int64, like the values UsersVersionAssign returns.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                CreateParameter(cmd, "i_strName", DbType.String, ParameterDirection.Input, 1024, name);
                // The caption is given size 4000 while the name is given 1024, matching the
                // pattern of free text against names used throughout this class.
                CreateParameter(cmd, "i_strCaption", DbType.String, ParameterDirection.Input, 4000, caption);
                CreateParameter(cmd, "i_bIsEmailUser", DbType.Boolean, ParameterDirection.Input, null, isEmailUser);
                CreateParameter(cmd, "i_strEmail", DbType.String, ParameterDirection.Input, 1024, email);
                // Settings are passed as a single string of size 4000. This method neither parses
                // nor checks them.
                CreateParameter(cmd, "i_strSettings", DbType.String, ParameterDirection.Input, 4000, settings);
                CreateParameter(cmd, "i_bDisplayWelcome", DbType.Boolean, ParameterDirection.Input, null, displayWelcome);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads a user profile by key.
        /// </summary>
        public void UserProfileGet(Guid id, out long version, out string name, out string caption, out DateTimeOffset addedDt, out bool isEmailUser, out string email, out string settings, out bool displayWelcome)
        {
            // Looks up by Guid. UserProfileGetByName looks up by name and returns the Guid
            // instead.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_UserProfileGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "o_lVersion", DbType.Int64, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strCaption", DbType.String, ParameterDirection.Output, 4000, null);
                // Added date and offset form a pair, which ReadDateTimeOffset recombines after the
                // call.
                CreateParameter(cmd, "o_dtAddedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intAddedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bIsEmailUser", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strEmail", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strSettings", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_bDisplayWelcome", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Each value is read only after ExecuteNonQuery, when the outputs have been
                // filled.
                version = ReadValue<long>(cmd, "o_lVersion");
                name = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strName"].Value);
                caption = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strCaption"].Value);
                // If the added date is unset, the result is DateTimeOffset.MinValue.
                addedDt = ReadDateTimeOffset(cmd, "o_dtAddedDt", "o_intAddedDtOffset");
                isEmailUser = ReadValue<bool>(cmd, "o_bIsEmailUser");
                email = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strEmail"].Value);
                settings = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strSettings"].Value);
                displayWelcome = ReadValue<bool>(cmd, "o_bDisplayWelcome");
            }
        }

        /// <summary>
        /// Reads a user profile by name.
        /// </summary>
        public void UserProfileGetByName(string name, out Guid id, out long version, out string caption, out DateTimeOffset addedDt, out bool isEmailUser, out string email, out string settings, out bool displayWelcome)
        {
            // Sends the name and reads the same outputs as UserProfileGet, with the id added and
            // the name left out.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_UserProfileGetByName", conn, CommandType.StoredProcedure))
            {
                // The name is the lookup key here, so its size of 1024 also bounds what can be
                // looked up.
                CreateParameter(cmd, "i_strName", DbType.String, ParameterDirection.Input, 1024, name);
                CreateParameter(cmd, "o_uidId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_lVersion", DbType.Int64, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strCaption", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_dtAddedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intAddedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bIsEmailUser", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strEmail", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strSettings", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_bDisplayWelcome", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // An unset id comes back as Guid.Empty through ReadValue. Callers can test for
                // that to detect a name that matched nothing, if the procedure leaves the output
                // unset in that case.
                id = ReadValue<Guid>(cmd, "o_uidId");
                version = ReadValue<long>(cmd, "o_lVersion");
                caption = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strCaption"].Value);
                addedDt = ReadDateTimeOffset(cmd, "o_dtAddedDt", "o_intAddedDtOffset");
                isEmailUser = ReadValue<bool>(cmd, "o_bIsEmailUser");
                email = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strEmail"].Value);
                settings = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strSettings"].Value);
                displayWelcome = ReadValue<bool>(cmd, "o_bDisplayWelcome");
            }
        }

        /// <summary>
        /// Lists every user profile.
        /// </summary>
        public DataSet UserProfilesGet()
        {
            // No inputs; every profile comes back in one DataSet.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_UserProfilesGet", conn, CommandType.StoredProcedure))
            {
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// True when the folder exists and is not deleted.
        /// </summary>
        public bool FolderExists(Guid folderId)
        {
            // The input is named i_uidFolderId, unlike the i_uidId used for most other keys.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FolderExists", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Unset reads as false, in the same way as the other Exists methods.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Adds a folder.
        /// </summary>
        public void FolderAdd(Guid folderId, long version, string name, Guid? parentFolderId, string description, bool deleted, Guid addUserId)
        {
            // Folder rows carry a caller-supplied version, an optional parent and a deleted flag
            // from the moment they are created.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FolderAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                // The version is supplied by the caller; FoldersVersionAssign is not called here.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                CreateParameter(cmd, "i_strName", DbType.String, ParameterDirection.Input, 1024, name);
                // A parent without a value is sent as null rather than as Guid.Empty.
                CreateParameter(cmd, "i_uidParentFolderId", DbType.Guid, ParameterDirection.Input, null, parentFolderId.HasValue ? (object)parentFolderId.Value : null);
                CreateParameter(cmd, "i_strDescription", DbType.String, ParameterDirection.Input, 4000, description);
                CreateParameter(cmd, "i_bDeleted", DbType.Boolean, ParameterDirection.Input, null, deleted);
                // The adding user is sent as i_uidAddUserId. FolderUpdate sends its user as
                // i_uidUpdateUserId instead.
                CreateParameter(cmd, "i_uidAddUserId", DbType.Guid, ParameterDirection.Input, null, addUserId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Updates a folder.
        /// </summary>
        public void FolderUpdate(Guid folderId, long version, string name, Guid? parentFolderId, string description, bool deleted, Guid updateUserId)
        {
            // Same parameters as FolderAdd, except the final user parameter.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FolderUpdate", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                CreateParameter(cmd, "i_strName", DbType.String, ParameterDirection.Input, 1024, name);
                CreateParameter(cmd, "i_uidParentFolderId", DbType.Guid, ParameterDirection.Input, null, parentFolderId.HasValue ? (object)parentFolderId.Value : null);
                CreateParameter(cmd, "i_strDescription", DbType.String, ParameterDirection.Input, 4000, description);
                CreateParameter(cmd, "i_bDeleted", DbType.Boolean, ParameterDirection.Input, null, deleted);
                // The user parameter is the only name that differs from FolderAdd, so the two
                // procedures must agree on this one difference.
                CreateParameter(cmd, "i_uidUpdateUserId", DbType.Guid, ParameterDirection.Input, null, updateUserId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Marks a folder deleted under a new folders version.
        /// </summary>
        public void FolderMarkDeleted(Guid folderId, long version)
        {
            // Only the key and a version are sent; the other folder fields are left to the
            // procedure.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FolderMarkDeleted", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                // The version passed here is the number the change is recorded under.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads a folder.
        /// </summary>
        public void FolderGet(Guid folderId, out long version, out string name, out Guid? parentFolderId, out string description, out bool deleted, out Guid addUserId, out DateTimeOffset addedDt)
        {
            // The outputs mirror FolderAdd's inputs, plus the added date and its offset.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FolderGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                CreateParameter(cmd, "o_lVersion", DbType.Int64, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strName", DbType.String, ParameterDirection.Output, 1024, null);
                // The parent output is read back as a Guid?, so a folder with no parent can come
                // back without a value.
                CreateParameter(cmd, "o_uidParentFolderId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strDescription", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_bDeleted", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_uidAddUserId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_dtAddedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intAddedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                version = ReadValue<long>(cmd, "o_lVersion");
                name = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strName"].Value);
                // ReadNullableValue keeps the optional parent as a Guid?, where ReadValue would
                // have produced Guid.Empty.
                parentFolderId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidParentFolderId"].Value);
                description = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strDescription"].Value);
                deleted = ReadValue<bool>(cmd, "o_bDeleted");
                // The adding user is read with ReadValue, so an unset value becomes Guid.Empty.
                addUserId = ReadValue<Guid>(cmd, "o_uidAddUserId");
                // The added date is rebuilt from its UTC value and its offset; it is
                // DateTimeOffset.MinValue when unset.
                addedDt = ReadDateTimeOffset(cmd, "o_dtAddedDt", "o_intAddedDtOffset");
            }
        }

        /// <summary>
        /// Lists the folders changed after the given folders version.
        /// </summary>
        public DataSet FoldersGetByVersion(long version)
        {
            // Takes a single Int64 version and returns rows. SessionsGetByVersion works the same
            // way for sessions.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FoldersGetByVersion", conn, CommandType.StoredProcedure))
            {
                // The version is passed unchanged; this method does not compare it with anything.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the sessions in a folder.
        /// </summary>
        public DataSet FolderSessionsGet(Guid folderId)
        {
            // The folder key is the only input.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FolderSessionsGet", conn, CommandType.StoredProcedure))
            {
                // The input uses the folder-specific name, i_uidFolderId.
                CreateParameter(cmd, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Puts a session in a folder.
        /// </summary>
        public void FolderSessionAdd(Guid id, Guid folderId, Guid sessionId)
        {
            // The link row's own key is chosen by the caller and passed as i_uidId, along with the
            // folder and session it joins.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FolderSessionAdd", conn, CommandType.StoredProcedure))
            {
                // Three Guids are sent; the first is the key of the new link row.
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Takes a session out of a folder.
        /// </summary>
        public void FolderSessionRemove(Guid folderId, Guid sessionId)
        {
            // Removal names the folder and the session rather than the link row key given to
            // FolderSessionAdd.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_FolderSessionRemove", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFolderId", DbType.Guid, ParameterDirection.Input, null, folderId);
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// True when the mailbox exists.
        /// </summary>
        public bool MailboxExists(Guid id)
        {
            // An input key and a Boolean output, the same shape as the other Exists methods.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MailboxExists", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Unset reads as false.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Reads a mailbox.
        /// </summary>
        public void MailboxGet(Guid id, out string server, out int port, out string userName, out string password, out bool useSsl, out DateTimeOffset updatedDt)
        {
            // Reads the stored connection settings together with the time of their last update.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MailboxGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "o_strServer", DbType.String, ParameterDirection.Output, 1024, null);
                // The port is an Int32 output.
                CreateParameter(cmd, "o_intPort", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strUserName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strPassword", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_bUseSsl", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_dtUpdatedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intUpdatedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                server = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strServer"].Value);
                // An unset port comes back as 0 through ReadValue.
                port = ReadValue<int>(cmd, "o_intPort");
                userName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strUserName"].Value);
                password = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strPassword"].Value);
                // An unset SSL flag comes back as false.
                useSsl = ReadValue<bool>(cmd, "o_bUseSsl");
                // The update time is rebuilt from its UTC date and offset.
                updatedDt = ReadDateTimeOffset(cmd, "o_dtUpdatedDt", "o_intUpdatedDtOffset");
            }
        }

        /// <summary>
        /// Adds a mailbox or updates it when it exists.
        /// </summary>
        public void MailboxSet(Guid id, string server, int port, string userName, string password, bool useSsl)
        {
            // Sends every setting in a single call. The update time is not an input; MailboxGet
            // only reads it back.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MailboxSet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_strServer", DbType.String, ParameterDirection.Input, 1024, server);
                // The port is passed as an Int32 with no range check in this class.
                CreateParameter(cmd, "i_intPort", DbType.Int32, ParameterDirection.Input, null, port);
                CreateParameter(cmd, "i_strUserName", DbType.String, ParameterDirection.Input, 1024, userName);
                CreateParameter(cmd, "i_strPassword", DbType.String, ParameterDirection.Input, 1024, password);
                CreateParameter(cmd, "i_bUseSsl", DbType.Boolean, ParameterDirection.Input, null, useSsl);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes a mailbox and its tracking; false when there was none.
        /// </summary>
        public bool MailboxRemove(Guid id)
        {
            // Only the key goes in; the result flag comes back.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MailboxRemove", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // False both when the procedure sets the flag to false and when it leaves it
                // unset.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// True when the mailbox has been checked at least once.
        /// </summary>
        public bool MailboxTrackingExists(Guid id)
        {
            // Same shape as MailboxExists, applied to the tracking record.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MailboxTrackingExists", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Unset reads as false.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Reads the outcome of the last mailbox check.
        /// </summary>
        public void MailboxTrackingGet(Guid id, out DateTimeOffset lastContactDt, out bool isError, out string statusMessage, out DateTimeOffset updatedDt)
        {
            // Two date pairs come back: the last contact and the last update.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MailboxTrackingGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                // The last-contact date and its offset are separate outputs, rejoined after the
                // call.
                CreateParameter(cmd, "o_dtLastContactDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intLastContactDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bIsError", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strStatusMessage", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_dtUpdatedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intUpdatedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Each pair is rebuilt independently; an unset date gives DateTimeOffset.MinValue.
                lastContactDt = ReadDateTimeOffset(cmd, "o_dtLastContactDt", "o_intLastContactDtOffset");
                isError = ReadValue<bool>(cmd, "o_bIsError");
                statusMessage = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strStatusMessage"].Value);
                updatedDt = ReadDateTimeOffset(cmd, "o_dtUpdatedDt", "o_intUpdatedDtOffset");
            }
        }

        /// <summary>
        /// Records the outcome of a mailbox check.
        /// </summary>
        public void MailboxTrackingSet(Guid id, DateTimeOffset lastContactDt, bool isError, string statusMessage)
        {
            // Writes the outcome of a check. The update time is not an input; MailboxTrackingGet
            // only reads it back.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MailboxTrackingSet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                // The DateTimeOffset is split into its UTC DateTime and its offset. For example,
                // 09:30 at -05:00 is sent as 14:30 UTC with -300, and ReadDateTimeOffset turns
                // that pair back into 09:30 at -05:00.
                CreateParameter(cmd, "i_dtLastContactDt", DbType.DateTime, ParameterDirection.Input, null, lastContactDt.UtcDateTime);
                // DateTimeOffset offsets are whole minutes between -840 and 840, so casting
                // TotalMinutes to int loses nothing.
                CreateParameter(cmd, "i_intLastContactDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)lastContactDt.Offset.TotalMinutes);
                CreateParameter(cmd, "i_bIsError", DbType.Boolean, ParameterDirection.Input, null, isError);
                // The status message is free text of size 4000.
                CreateParameter(cmd, "i_strStatusMessage", DbType.String, ParameterDirection.Input, 4000, statusMessage);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// True when the session is stored.
        /// </summary>
        public bool SessionExists(Guid sessionId)
        {
            // The input is named i_uidSessionId, like all the session methods.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionExists", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Unset reads as false.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Adds a session.
        /// </summary>
        public void SessionAdd(Guid sessionId, long version, bool deleted, bool isComplete, bool isNew, Guid updateUserId)
        {
            // The caller supplies the version, together with three flags and the user.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                // The version is an Int64 supplied by the caller; SessionsVersionAssign is not
                // called here.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                CreateParameter(cmd, "i_bDeleted", DbType.Boolean, ParameterDirection.Input, null, deleted);
                CreateParameter(cmd, "i_bIsComplete", DbType.Boolean, ParameterDirection.Input, null, isComplete);
                // isNew is sent only as an input. SessionGet reads no flag of that name back.
                CreateParameter(cmd, "i_bIsNew", DbType.Boolean, ParameterDirection.Input, null, isNew);
                // The user goes in as i_uidUpdateUserId even when adding; there is no separate
                // add-user parameter.
                CreateParameter(cmd, "i_uidUpdateUserId", DbType.Guid, ParameterDirection.Input, null, updateUserId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Updates a session under a new sessions version.
        /// </summary>
        public void SessionUpdate(Guid sessionId, long version, bool deleted, bool isComplete, bool isNew, Guid updateUserId)
        {
            // Same parameters as SessionAdd; only the procedure name differs.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionUpdate", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                CreateParameter(cmd, "i_bDeleted", DbType.Boolean, ParameterDirection.Input, null, deleted);
                CreateParameter(cmd, "i_bIsComplete", DbType.Boolean, ParameterDirection.Input, null, isComplete);
                CreateParameter(cmd, "i_bIsNew", DbType.Boolean, ParameterDirection.Input, null, isNew);
                // Both SessionAdd and this method send the user under the same name.
                CreateParameter(cmd, "i_uidUpdateUserId", DbType.Guid, ParameterDirection.Input, null, updateUserId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads a session's state.
        /// </summary>
        public void SessionGet(Guid sessionId, out long version, out bool deleted, out bool isComplete, out bool isProcessed, out DateTimeOffset addedDt, out Guid updateUserId, out DateTimeOffset updatedDt)
        {
            // The outputs include two date pairs and a processed flag that SessionAdd and
            // SessionUpdate never send.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "o_lVersion", DbType.Int64, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bDeleted", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bIsComplete", DbType.Boolean, ParameterDirection.Output, null, null);
                // o_bIsProcessed has no matching input in SessionAdd or SessionUpdate.
                CreateParameter(cmd, "o_bIsProcessed", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_dtAddedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intAddedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_uidUpdateUserId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_dtUpdatedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intUpdatedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Every struct output goes through ReadValue, so unset values become 0, false or
                // Guid.Empty.
                version = ReadValue<long>(cmd, "o_lVersion");
                deleted = ReadValue<bool>(cmd, "o_bDeleted");
                isComplete = ReadValue<bool>(cmd, "o_bIsComplete");
                isProcessed = ReadValue<bool>(cmd, "o_bIsProcessed");
                // The added date and its offset are rejoined here.
                addedDt = ReadDateTimeOffset(cmd, "o_dtAddedDt", "o_intAddedDtOffset");
                updateUserId = ReadValue<Guid>(cmd, "o_uidUpdateUserId");
                // The updated date and its offset are rejoined separately from the added ones.
                updatedDt = ReadDateTimeOffset(cmd, "o_dtUpdatedDt", "o_intUpdatedDtOffset");
            }
        }

        /// <summary>
        /// Marks a session deleted, removes its rows and returns the file it held; false when there was no session.
        /// </summary>
        public bool SessionRemove(Guid sessionId, out string fileName)
        {
            // Returns both the flag and the file name from a single call, so the caller can act on
            // the file without a second query.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionRemove", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                // The file name output is given size 1024, the same as the file name input of
                // SessionFileSet.
                CreateParameter(cmd, "o_strFileName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // The file name is read before the flag and regardless of its value. A caller
                // should check the returned flag before using the name.
                fileName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strFileName"].Value);

                // False when the procedure sets false or leaves the flag unset.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// True when the session's details are stored.
        /// </summary>
        public bool SessionDetailExists(Guid sessionId)
        {
            // Same shape as SessionExists, applied to the details record.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionDetailExists", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Unset reads as false.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Adds the details of a session.
        /// </summary>
        public void SessionDetailAdd(Guid sessionId, string productName, string applicationName, string applicationVersion, string applicationTypeName, string applicationDescription, string caption, string statusName, string timeZoneCaption, DateTimeOffset startDt, DateTimeOffset endDt, int durationSec, string agentVersion, string userName, string userDomainName, string hostName, string dnsDomainName, int messageCount, int criticalMessageCount, int errorMessageCount, int warningMessageCount, int osPlatformCode, string osVersion, string osServicePack, string osCultureName, string osArchitectureName, string osBootModeName, int osSuiteMaskCode, int osProductTypeCode, string runtimeVersion, string runtimeArchitectureName, string currentCultureName, string currentUiCultureName, int memoryMb, int processors, int processorCores, bool userInteractive, bool terminalServer, int screenWidth, int screenHeight, int colorDepth, string commandLine, string promotionLevelName, string environmentName)
        {
            // Forwards every argument in the same order to SessionDetailRun, naming the add
            // procedure.
            SessionDetailRun("msp_SessionDetailAdd", sessionId, productName, applicationName, applicationVersion, applicationTypeName, applicationDescription, caption, statusName, timeZoneCaption, startDt, endDt, durationSec, agentVersion, userName, userDomainName, hostName, dnsDomainName, messageCount, criticalMessageCount, errorMessageCount, warningMessageCount, osPlatformCode, osVersion, osServicePack, osCultureName, osArchitectureName, osBootModeName, osSuiteMaskCode, osProductTypeCode, runtimeVersion, runtimeArchitectureName, currentCultureName, currentUiCultureName, memoryMb, processors, processorCores, userInteractive, terminalServer, screenWidth, screenHeight, colorDepth, commandLine, promotionLevelName, environmentName);
        }

        /// <summary>
        /// Updates the details of a session.
        /// </summary>
        public void SessionDetailUpdate(Guid sessionId, string productName, string applicationName, string applicationVersion, string applicationTypeName, string applicationDescription, string caption, string statusName, string timeZoneCaption, DateTimeOffset startDt, DateTimeOffset endDt, int durationSec, string agentVersion, string userName, string userDomainName, string hostName, string dnsDomainName, int messageCount, int criticalMessageCount, int errorMessageCount, int warningMessageCount, int osPlatformCode, string osVersion, string osServicePack, string osCultureName, string osArchitectureName, string osBootModeName, int osSuiteMaskCode, int osProductTypeCode, string runtimeVersion, string runtimeArchitectureName, string currentCultureName, string currentUiCultureName, int memoryMb, int processors, int processorCores, bool userInteractive, bool terminalServer, int screenWidth, int screenHeight, int colorDepth, string commandLine, string promotionLevelName, string environmentName)
        {
            // Identical forwarding with the update procedure named. Both public methods must keep
            // the same parameter order as SessionDetailRun.
            SessionDetailRun("msp_SessionDetailUpdate", sessionId, productName, applicationName, applicationVersion, applicationTypeName, applicationDescription, caption, statusName, timeZoneCaption, startDt, endDt, durationSec, agentVersion, userName, userDomainName, hostName, dnsDomainName, messageCount, criticalMessageCount, errorMessageCount, warningMessageCount, osPlatformCode, osVersion, osServicePack, osCultureName, osArchitectureName, osBootModeName, osSuiteMaskCode, osProductTypeCode, runtimeVersion, runtimeArchitectureName, currentCultureName, currentUiCultureName, memoryMb, processors, processorCores, userInteractive, terminalServer, screenWidth, screenHeight, colorDepth, commandLine, promotionLevelName, environmentName);
        }

        // Add and update take the same parameters; only the procedure differs.
        private void SessionDetailRun(string procedureName, Guid sessionId, string productName, string applicationName, string applicationVersion, string applicationTypeName, string applicationDescription, string caption, string statusName, string timeZoneCaption, DateTimeOffset startDt, DateTimeOffset endDt, int durationSec, string agentVersion, string userName, string userDomainName, string hostName, string dnsDomainName, int messageCount, int criticalMessageCount, int errorMessageCount, int warningMessageCount, int osPlatformCode, string osVersion, string osServicePack, string osCultureName, string osArchitectureName, string osBootModeName, int osSuiteMaskCode, int osProductTypeCode, string runtimeVersion, string runtimeArchitectureName, string currentCultureName, string currentUiCultureName, int memoryMb, int processors, int processorCores, bool userInteractive, bool terminalServer, int screenWidth, int screenHeight, int colorDepth, string commandLine, string promotionLevelName, string environmentName)
        {
            // The single place where the detail parameters are built. Any change to the detail
            // fields is made here and in SessionDetailGet.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand(procedureName, conn, CommandType.StoredProcedure))
            {
                // The session key goes first, followed by the detail fields in the order of the
                // method's parameters.
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_strProductName", DbType.String, ParameterDirection.Input, 1024, productName);
                CreateParameter(cmd, "i_strApplicationName", DbType.String, ParameterDirection.Input, 1024, applicationName);
                CreateParameter(cmd, "i_strApplicationVersion", DbType.String, ParameterDirection.Input, 1024, applicationVersion);
                CreateParameter(cmd, "i_strApplicationTypeName", DbType.String, ParameterDirection.Input, 1024, applicationTypeName);
                CreateParameter(cmd, "i_strApplicationDescription", DbType.String, ParameterDirection.Input, 4000, applicationDescription);
                CreateParameter(cmd, "i_strCaption", DbType.String, ParameterDirection.Input, 4000, caption);
                CreateParameter(cmd, "i_strStatusName", DbType.String, ParameterDirection.Input, 1024, statusName);
                CreateParameter(cmd, "i_strTimeZoneCaption", DbType.String, ParameterDirection.Input, 4000, timeZoneCaption);
                // Start and end are each split into a UTC DateTime and an offset in minutes. For
                // example, 08:00 at +01:00 is sent as 07:00 UTC with 60.
                CreateParameter(cmd, "i_dtStartDt", DbType.DateTime, ParameterDirection.Input, null, startDt.UtcDateTime);
                // The offset cast is exact, since DateTimeOffset offsets are whole minutes.
                CreateParameter(cmd, "i_intStartDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)startDt.Offset.TotalMinutes);
                CreateParameter(cmd, "i_dtEndDt", DbType.DateTime, ParameterDirection.Input, null, endDt.UtcDateTime);
                CreateParameter(cmd, "i_intEndDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)endDt.Offset.TotalMinutes);
                // The duration is passed as given. It is not derived from start and end here, so
                // the caller must keep the three consistent.
                CreateParameter(cmd, "i_intDurationSec", DbType.Int32, ParameterDirection.Input, null, durationSec);
                CreateParameter(cmd, "i_strAgentVersion", DbType.String, ParameterDirection.Input, 1024, agentVersion);
                CreateParameter(cmd, "i_strUserName", DbType.String, ParameterDirection.Input, 1024, userName);
                CreateParameter(cmd, "i_strUserDomainName", DbType.String, ParameterDirection.Input, 1024, userDomainName);
                CreateParameter(cmd, "i_strHostName", DbType.String, ParameterDirection.Input, 1024, hostName);
                CreateParameter(cmd, "i_strDnsDomainName", DbType.String, ParameterDirection.Input, 1024, dnsDomainName);
                // The message counts are Int32 values passed as given; this method does not check
                // that the severity counts add up to the total.
                CreateParameter(cmd, "i_intMessageCount", DbType.Int32, ParameterDirection.Input, null, messageCount);
                CreateParameter(cmd, "i_intCriticalMessageCount", DbType.Int32, ParameterDirection.Input, null, criticalMessageCount);
                CreateParameter(cmd, "i_intErrorMessageCount", DbType.Int32, ParameterDirection.Input, null, errorMessageCount);
                CreateParameter(cmd, "i_intWarningMessageCount", DbType.Int32, ParameterDirection.Input, null, warningMessageCount);
                // Platform, suite mask and product type are numeric codes passed through
                // unchanged.
                CreateParameter(cmd, "i_intOsPlatformCode", DbType.Int32, ParameterDirection.Input, null, osPlatformCode);
                CreateParameter(cmd, "i_strOsVersion", DbType.String, ParameterDirection.Input, 1024, osVersion);
                CreateParameter(cmd, "i_strOsServicePack", DbType.String, ParameterDirection.Input, 1024, osServicePack);
                CreateParameter(cmd, "i_strOsCultureName", DbType.String, ParameterDirection.Input, 1024, osCultureName);
                CreateParameter(cmd, "i_strOsArchitectureName", DbType.String, ParameterDirection.Input, 1024, osArchitectureName);
                CreateParameter(cmd, "i_strOsBootModeName", DbType.String, ParameterDirection.Input, 1024, osBootModeName);
                // The suite mask is sent as a single Int32 with no processing here.
                CreateParameter(cmd, "i_intOsSuiteMaskCode", DbType.Int32, ParameterDirection.Input, null, osSuiteMaskCode);
                CreateParameter(cmd, "i_intOsProductTypeCode", DbType.Int32, ParameterDirection.Input, null, osProductTypeCode);
                CreateParameter(cmd, "i_strRuntimeVersion", DbType.String, ParameterDirection.Input, 1024, runtimeVersion);
                CreateParameter(cmd, "i_strRuntimeArchitectureName", DbType.String, ParameterDirection.Input, 1024, runtimeArchitectureName);
                CreateParameter(cmd, "i_strCurrentCultureName", DbType.String, ParameterDirection.Input, 1024, currentCultureName);
                CreateParameter(cmd, "i_strCurrentUiCultureName", DbType.String, ParameterDirection.Input, 1024, currentUiCultureName);
                // Memory is sent as a whole number of megabytes in an Int32.
                CreateParameter(cmd, "i_intMemoryMb", DbType.Int32, ParameterDirection.Input, null, memoryMb);
                CreateParameter(cmd, "i_intProcessors", DbType.Int32, ParameterDirection.Input, null, processors);
                CreateParameter(cmd, "i_intProcessorCores", DbType.Int32, ParameterDirection.Input, null, processorCores);
                // The two environment flags go as Boolean inputs.
                CreateParameter(cmd, "i_bUserInteractive", DbType.Boolean, ParameterDirection.Input, null, userInteractive);
                CreateParameter(cmd, "i_bTerminalServer", DbType.Boolean, ParameterDirection.Input, null, terminalServer);
                // Screen width, height and color depth are Int32 values passed as given.
                CreateParameter(cmd, "i_intScreenWidth", DbType.Int32, ParameterDirection.Input, null, screenWidth);
                CreateParameter(cmd, "i_intScreenHeight", DbType.Int32, ParameterDirection.Input, null, screenHeight);
                CreateParameter(cmd, "i_intColorDepth", DbType.Int32, ParameterDirection.Input, null, colorDepth);
                // The command line is given size 4000, like the other free-text fields.
                CreateParameter(cmd, "i_strCommandLine", DbType.String, ParameterDirection.Input, 4000, commandLine);
                // Promotion level comes before environment here; SessionCategorizationAssign takes
                // them in the opposite order.
                CreateParameter(cmd, "i_strPromotionLevelName", DbType.String, ParameterDirection.Input, 1024, promotionLevelName);
                CreateParameter(cmd, "i_strEnvironmentName", DbType.String, ParameterDirection.Input, 1024, environmentName);
                // The error outputs are added after all 45 detail inputs, the same as in the other
                // methods.
                AddErrorOutputParameters(cmd);

                // No outputs are read; add and update report only failure.
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads the details of a session.
        /// </summary>
        public void SessionDetailGet(Guid sessionId, out string productName, out string applicationName, out string applicationVersion, out string applicationTypeName, out string applicationDescription, out string caption, out string statusName, out string timeZoneCaption, out DateTimeOffset startDt, out DateTimeOffset endDt, out int durationSec, out string agentVersion, out string userName, out string userDomainName, out string hostName, out string dnsDomainName, out int messageCount, out int criticalMessageCount, out int errorMessageCount, out int warningMessageCount, out int osPlatformCode, out string osVersion, out string osServicePack, out string osCultureName, out string osArchitectureName, out string osBootModeName, out int osSuiteMaskCode, out int osProductTypeCode, out string runtimeVersion, out string runtimeArchitectureName, out string currentCultureName, out string currentUiCultureName, out int memoryMb, out int processors, out int processorCores, out bool userInteractive, out bool terminalServer, out int screenWidth, out int screenHeight, out int colorDepth, out string commandLine, out string promotionLevelName, out string environmentName)
        {
            // The outputs mirror SessionDetailRun's inputs one for one, with o_ in place of i_ and
            // the same sizes.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionDetailGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                // Output string sizes are kept equal to the matching input sizes, so a stored
                // value fits on the way back.
                CreateParameter(cmd, "o_strProductName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strApplicationName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strApplicationVersion", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strApplicationTypeName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strApplicationDescription", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_strCaption", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_strStatusName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strTimeZoneCaption", DbType.String, ParameterDirection.Output, 4000, null);
                // Start and end come back as date and offset pairs, matching how SessionDetailRun
                // wrote them.
                CreateParameter(cmd, "o_dtStartDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intStartDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_dtEndDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intEndDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intDurationSec", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strAgentVersion", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strUserName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strUserDomainName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strHostName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strDnsDomainName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_intMessageCount", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intCriticalMessageCount", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intErrorMessageCount", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intWarningMessageCount", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intOsPlatformCode", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strOsVersion", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strOsServicePack", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strOsCultureName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strOsArchitectureName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strOsBootModeName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_intOsSuiteMaskCode", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intOsProductTypeCode", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strRuntimeVersion", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strRuntimeArchitectureName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strCurrentCultureName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strCurrentUiCultureName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_intMemoryMb", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intProcessors", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intProcessorCores", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bUserInteractive", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bTerminalServer", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intScreenWidth", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intScreenHeight", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intColorDepth", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strCommandLine", DbType.String, ParameterDirection.Output, 4000, null);
                CreateParameter(cmd, "o_strPromotionLevelName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strEnvironmentName", DbType.String, ParameterDirection.Output, 1024, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // All strings go through DataSetTools.ReadNullableObject.
                productName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strProductName"].Value);
                applicationName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strApplicationName"].Value);
                applicationVersion = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strApplicationVersion"].Value);
                applicationTypeName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strApplicationTypeName"].Value);
                applicationDescription = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strApplicationDescription"].Value);
                caption = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strCaption"].Value);
                statusName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strStatusName"].Value);
                timeZoneCaption = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strTimeZoneCaption"].Value);
                // Start and end are rebuilt to their original offset; for example, 07:00 UTC with
                // 60 becomes 08:00 at +01:00.
                startDt = ReadDateTimeOffset(cmd, "o_dtStartDt", "o_intStartDtOffset");
                endDt = ReadDateTimeOffset(cmd, "o_dtEndDt", "o_intEndDtOffset");
                // The duration is read as stored; it is not recomputed from start and end.
                durationSec = ReadValue<int>(cmd, "o_intDurationSec");
                agentVersion = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strAgentVersion"].Value);
                userName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strUserName"].Value);
                userDomainName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strUserDomainName"].Value);
                hostName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strHostName"].Value);
                dnsDomainName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strDnsDomainName"].Value);
                // Counts come back as Int32 through ReadValue, so an Int64 from the provider is
                // narrowed by Convert.ChangeType.
                messageCount = ReadValue<int>(cmd, "o_intMessageCount");
                criticalMessageCount = ReadValue<int>(cmd, "o_intCriticalMessageCount");
                errorMessageCount = ReadValue<int>(cmd, "o_intErrorMessageCount");
                warningMessageCount = ReadValue<int>(cmd, "o_intWarningMessageCount");
                osPlatformCode = ReadValue<int>(cmd, "o_intOsPlatformCode");
                osVersion = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strOsVersion"].Value);
                osServicePack = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strOsServicePack"].Value);
                osCultureName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strOsCultureName"].Value);
                osArchitectureName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strOsArchitectureName"].Value);
                osBootModeName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strOsBootModeName"].Value);
                osSuiteMaskCode = ReadValue<int>(cmd, "o_intOsSuiteMaskCode");
                osProductTypeCode = ReadValue<int>(cmd, "o_intOsProductTypeCode");
                runtimeVersion = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strRuntimeVersion"].Value);
                runtimeArchitectureName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strRuntimeArchitectureName"].Value);
                currentCultureName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strCurrentCultureName"].Value);
                currentUiCultureName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strCurrentUiCultureName"].Value);
                // An unset memory size reads as 0.
                memoryMb = ReadValue<int>(cmd, "o_intMemoryMb");
                processors = ReadValue<int>(cmd, "o_intProcessors");
                processorCores = ReadValue<int>(cmd, "o_intProcessorCores");
                // The flags read as false when unset.
                userInteractive = ReadValue<bool>(cmd, "o_bUserInteractive");
                terminalServer = ReadValue<bool>(cmd, "o_bTerminalServer");
                screenWidth = ReadValue<int>(cmd, "o_intScreenWidth");
                screenHeight = ReadValue<int>(cmd, "o_intScreenHeight");
                colorDepth = ReadValue<int>(cmd, "o_intColorDepth");
                // The command line is read as a string of up to 4000 characters.
                commandLine = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strCommandLine"].Value);
                promotionLevelName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strPromotionLevelName"].Value);
                environmentName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strEnvironmentName"].Value);
            }
        }

        /// <summary>
        /// Adds a name and value to a session.
        /// </summary>
        public void SessionPropertyAdd(Guid id, Guid sessionId, string name, string value)
        {
            // The property's own key is chosen by the caller and passed as i_uidId.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionPropertyAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_strName", DbType.String, ParameterDirection.Input, 1024, name);
                // Both name and value are given size 1024 here, unlike the 4000 used for most free
                // text.
                CreateParameter(cmd, "i_strValue", DbType.String, ParameterDirection.Input, 1024, value);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the properties of a session.
        /// </summary>
        public DataSet SessionPropertysGet(Guid sessionId)
        {
            // Lists by session key; the procedure name is used exactly as written.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionPropertysGet", conn, CommandType.StoredProcedure))
            {
                // Only the session key goes in.
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Files a session under its product, application, version, environment and promotion level, adding those that are new.
        /// </summary>
        public void SessionCategorizationAssign(Guid sessionId, string productName, string applicationName, string applicationTypeName, string applicationVersion, string environmentName, string promotionLevelName)
        {
            // The argument order differs from SessionDetailAdd: application type comes before
            // application version, and environment comes before promotion level. Callers passing
            // arguments by position must follow this signature.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionCategorizationAssign", conn, CommandType.StoredProcedure))
            {
                // Six names and the session key are the only inputs; no ids come back.
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_strProductName", DbType.String, ParameterDirection.Input, 1024, productName);
                CreateParameter(cmd, "i_strApplicationName", DbType.String, ParameterDirection.Input, 1024, applicationName);
                CreateParameter(cmd, "i_strApplicationTypeName", DbType.String, ParameterDirection.Input, 1024, applicationTypeName);
                CreateParameter(cmd, "i_strApplicationVersion", DbType.String, ParameterDirection.Input, 1024, applicationVersion);
                CreateParameter(cmd, "i_strEnvironmentName", DbType.String, ParameterDirection.Input, 1024, environmentName);
                CreateParameter(cmd, "i_strPromotionLevelName", DbType.String, ParameterDirection.Input, 1024, promotionLevelName);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the sessions changed after the given sessions version.
        /// </summary>
        public DataSet SessionsGetByVersion(long version)
        {
            // The five GetByVersion methods for session data share this shape: a single Int64
            // input and a DataSet back.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionsGetByVersion", conn, CommandType.StoredProcedure))
            {
                // The version is passed unchanged.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the details of the sessions changed after the given sessions version.
        /// </summary>
        public DataSet SessionDetailsGetByVersion(long version)
        {
            // Same single version input, naming the details procedure.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionDetailsGetByVersion", conn, CommandType.StoredProcedure))
            {
                // The input name is i_lVersion, the same as in the other GetByVersion methods.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the properties of the sessions changed after the given sessions version.
        /// </summary>
        public DataSet SessionPropertiesGetByVersion(long version)
        {
            // Same shape again; note the spelling "Properties" here against "Propertys" in
            // SessionPropertysGet.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionPropertiesGetByVersion", conn, CommandType.StoredProcedure))
            {
                // The single version input.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the files of the sessions changed after the given sessions version.
        /// </summary>
        public DataSet SessionFilesGetByVersion(long version)
        {
            // Same shape again, for whole-session files.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFilesGetByVersion", conn, CommandType.StoredProcedure))
            {
                // The single version input.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the fragment files of the sessions changed after the given sessions version.
        /// </summary>
        public DataSet SessionFragmentFilesGetByVersion(long version)
        {
            // Same shape again, for fragment files.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFragmentFilesGetByVersion", conn, CommandType.StoredProcedure))
            {
                // The single version input.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the products, applications and versions of the stored sessions with their counts.
        /// </summary>
        public DataSet SessionProductsGet()
        {
            // No inputs; the counts come back as a DataSet.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionProductsGet", conn, CommandType.StoredProcedure))
            {
                AddErrorOutputParameters(cmd);

                // The DataSet is returned as produced.
                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// True when the session has a whole-session file.
        /// </summary>
        public bool SessionFileExists(Guid sessionId)
        {
            // Same Exists shape, keyed by session.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFileExists", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Unset reads as false.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Reads the whole-session file of a session.
        /// </summary>
        public void SessionFileGet(Guid sessionId, out string fileName, out int fileSize)
        {
            // Two outputs: name and size.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFileGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "o_strFileName", DbType.String, ParameterDirection.Output, 1024, null);
                // File sizes here are Int32, so they run up to 2,147,483,647 bytes, unlike the
                // Int64 maximumSizeBytes of the repository row.
                CreateParameter(cmd, "o_intFileSize", DbType.Int32, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // The name is read through DataSetTools.
                fileName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strFileName"].Value);
                // An unset size reads as 0.
                fileSize = ReadValue<int>(cmd, "o_intFileSize");
            }
        }

        /// <summary>
        /// Records the whole-session file of a session.
        /// </summary>
        public void SessionFileSet(Guid sessionId, long version, string fileName, int fileSize, Guid updateUserId)
        {
            // Records the file with a caller-supplied version and the updating user.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFileSet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                // The version is supplied by the caller.
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                CreateParameter(cmd, "i_strFileName", DbType.String, ParameterDirection.Input, 1024, fileName);
                CreateParameter(cmd, "i_intFileSize", DbType.Int32, ParameterDirection.Input, null, fileSize);
                // The user goes in as i_uidUpdateUserId.
                CreateParameter(cmd, "i_uidUpdateUserId", DbType.Guid, ParameterDirection.Input, null, updateUserId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Forgets the whole-session file of a session; false when there was none.
        /// </summary>
        public bool SessionFileRemove(Guid sessionId)
        {
            // Only the session key goes in.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFileRemove", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // False when the procedure sets false or leaves the flag unset.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// True when the fragment file is recorded.
        /// </summary>
        public bool SessionFragmentFileExists(Guid fileId)
        {
            // Fragment files are keyed by their own Guid, named i_uidFileId, rather than by
            // session.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFragmentFileExists", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFileId", DbType.Guid, ParameterDirection.Input, null, fileId);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Unset reads as false.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Records a fragment file of a session.
        /// </summary>
        public void SessionFragmentFileAdd(Guid fileId, Guid sessionId, long version, int sequenceNum, string fileName, int fileSize, DateTimeOffset startDt, DateTimeOffset endDt, bool analysisRequired)
        {
            // The caller chooses the fragment's key. The session key, version and sequence number
            // place the fragment within its session.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFragmentFileAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFileId", DbType.Guid, ParameterDirection.Input, null, fileId);
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                // The sequence number is an Int32.
                CreateParameter(cmd, "i_intSequenceNum", DbType.Int32, ParameterDirection.Input, null, sequenceNum);
                CreateParameter(cmd, "i_strFileName", DbType.String, ParameterDirection.Input, 1024, fileName);
                CreateParameter(cmd, "i_intFileSize", DbType.Int32, ParameterDirection.Input, null, fileSize);
                // Start and end are split into UTC and offset, the same way as the session detail
                // dates.
                CreateParameter(cmd, "i_dtStartDt", DbType.DateTime, ParameterDirection.Input, null, startDt.UtcDateTime);
                CreateParameter(cmd, "i_intStartDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)startDt.Offset.TotalMinutes);
                CreateParameter(cmd, "i_dtEndDt", DbType.DateTime, ParameterDirection.Input, null, endDt.UtcDateTime);
                CreateParameter(cmd, "i_intEndDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)endDt.Offset.TotalMinutes);
                // The analysis flag goes as a Boolean input.
                CreateParameter(cmd, "i_bAnalysisRequired", DbType.Boolean, ParameterDirection.Input, null, analysisRequired);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Updates a fragment file of a session.
        /// </summary>
        public void SessionFragmentFileUpdate(Guid fileId, Guid sessionId, long version, int sequenceNum, string fileName, int fileSize, DateTimeOffset startDt, DateTimeOffset endDt, bool analysisRequired)
        {
            // Same parameters as SessionFragmentFileAdd; only the procedure differs.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFragmentFileUpdate", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFileId", DbType.Guid, ParameterDirection.Input, null, fileId);
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_lVersion", DbType.Int64, ParameterDirection.Input, null, version);
                CreateParameter(cmd, "i_intSequenceNum", DbType.Int32, ParameterDirection.Input, null, sequenceNum);
                CreateParameter(cmd, "i_strFileName", DbType.String, ParameterDirection.Input, 1024, fileName);
                // The size is an Int32 here as well.
                CreateParameter(cmd, "i_intFileSize", DbType.Int32, ParameterDirection.Input, null, fileSize);
                CreateParameter(cmd, "i_dtStartDt", DbType.DateTime, ParameterDirection.Input, null, startDt.UtcDateTime);
                CreateParameter(cmd, "i_intStartDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)startDt.Offset.TotalMinutes);
                CreateParameter(cmd, "i_dtEndDt", DbType.DateTime, ParameterDirection.Input, null, endDt.UtcDateTime);
                CreateParameter(cmd, "i_intEndDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)endDt.Offset.TotalMinutes);
                CreateParameter(cmd, "i_bAnalysisRequired", DbType.Boolean, ParameterDirection.Input, null, analysisRequired);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads a fragment file.
        /// </summary>
        public void SessionFragmentFileGet(Guid fileId, out Guid sessionId, out long version, out int sequenceNum, out string fileName, out int fileSize, out DateTimeOffset receivedDt, out DateTimeOffset startDt, out DateTimeOffset endDt, out bool analysisRequired)
        {
            // Reads one fragment by its key; the session key comes back as an output.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFragmentFileGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFileId", DbType.Guid, ParameterDirection.Input, null, fileId);
                CreateParameter(cmd, "o_uidSessionId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_lVersion", DbType.Int64, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intSequenceNum", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strFileName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_intFileSize", DbType.Int32, ParameterDirection.Output, null, null);
                // The received date has no matching input in Add or Update.
                CreateParameter(cmd, "o_dtReceivedDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intReceivedDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_dtStartDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intStartDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_dtEndDt", DbType.DateTime, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_intEndDtOffset", DbType.Int32, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bAnalysisRequired", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // An unset session key reads as Guid.Empty.
                sessionId = ReadValue<Guid>(cmd, "o_uidSessionId");
                version = ReadValue<long>(cmd, "o_lVersion");
                sequenceNum = ReadValue<int>(cmd, "o_intSequenceNum");
                fileName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strFileName"].Value);
                fileSize = ReadValue<int>(cmd, "o_intFileSize");
                // Three date pairs are rebuilt independently, each to its own offset.
                receivedDt = ReadDateTimeOffset(cmd, "o_dtReceivedDt", "o_intReceivedDtOffset");
                startDt = ReadDateTimeOffset(cmd, "o_dtStartDt", "o_intStartDtOffset");
                endDt = ReadDateTimeOffset(cmd, "o_dtEndDt", "o_intEndDtOffset");
                // Unset reads as false.
                analysisRequired = ReadValue<bool>(cmd, "o_bAnalysisRequired");
            }
        }

        /// <summary>
        /// Forgets a fragment file; false when there was none.
        /// </summary>
        public bool SessionFragmentFileRemove(Guid fileId)
        {
            // Keyed by the fragment's Guid.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFragmentFileRemove", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidFileId", DbType.Guid, ParameterDirection.Input, null, fileId);
                CreateParameter(cmd, "o_bResult", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // False when the procedure sets false or leaves the flag unset.
                return ReadValue<bool>(cmd, "o_bResult");
            }
        }

        /// <summary>
        /// Lists the fragment files of a session in sequence.
        /// </summary>
        public DataSet SessionFragmentFilesGet(Guid sessionId)
        {
            // Lists by session key.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionFragmentFilesGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Lists the fragment files of a session still waiting for analysis.
        /// </summary>
        public DataSet SessionAnalysisFragmentFilesGet(Guid sessionId)
        {
            // Same input as SessionFragmentFilesGet, naming the analysis procedure.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionAnalysisFragmentFilesGet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                AddErrorOutputParameters(cmd);

                return ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Records how far a session has been analysed.
        /// </summary>
        public void SessionAnalysisSet(Guid sessionId, string analysisVersion, string osFamilyName, string osEditionName, string osServicePack, long lastSequence, bool hasLocation, string country, string state, string city, string postalCode, int? timeZoneOffset)
        {
            // Writes analysis results, including an optional location and time zone offset.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionAnalysisSet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_strAnalysisVersion", DbType.String, ParameterDirection.Input, 1024, analysisVersion);
                CreateParameter(cmd, "i_strOsFamilyName", DbType.String, ParameterDirection.Input, 1024, osFamilyName);
                CreateParameter(cmd, "i_strOsEditionName", DbType.String, ParameterDirection.Input, 1024, osEditionName);
                CreateParameter(cmd, "i_strOsServicePack", DbType.String, ParameterDirection.Input, 1024, osServicePack);
                // The last sequence is an Int64, whereas fragment sequence numbers are sent as
                // Int32.
                CreateParameter(cmd, "i_lLastSequence", DbType.Int64, ParameterDirection.Input, null, lastSequence);
                // hasLocation travels beside the location strings; this method does not tie the
                // two together.
                CreateParameter(cmd, "i_bHasLocation", DbType.Boolean, ParameterDirection.Input, null, hasLocation);
                CreateParameter(cmd, "i_strCountry", DbType.String, ParameterDirection.Input, 1024, country);
                CreateParameter(cmd, "i_strState", DbType.String, ParameterDirection.Input, 1024, state);
                CreateParameter(cmd, "i_strCity", DbType.String, ParameterDirection.Input, 1024, city);
                CreateParameter(cmd, "i_strPostalCode", DbType.String, ParameterDirection.Input, 1024, postalCode);
                // A missing time zone offset is sent as null. The cast to object gives both
                // branches a common type.
                CreateParameter(cmd, "i_intTimeZoneOffset", DbType.Int32, ParameterDirection.Input, null, timeZoneOffset.HasValue ? (object)timeZoneOffset.Value : null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Starts a session's analysis over and returns the sequence it restarts from.
        /// </summary>
        public long SessionAnalysisReset(Guid sessionId, string analysisVersion, string osFamilyName, string osEditionName, string osServicePack, bool hasLocation, string country, string state, string city, string postalCode, int? timeZoneOffset)
        {
            // Takes SessionAnalysisSet's inputs minus i_lLastSequence, and returns a sequence
            // through o_lResult instead.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_SessionAnalysisReset", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_strAnalysisVersion", DbType.String, ParameterDirection.Input, 1024, analysisVersion);
                CreateParameter(cmd, "i_strOsFamilyName", DbType.String, ParameterDirection.Input, 1024, osFamilyName);
                CreateParameter(cmd, "i_strOsEditionName", DbType.String, ParameterDirection.Input, 1024, osEditionName);
                CreateParameter(cmd, "i_strOsServicePack", DbType.String, ParameterDirection.Input, 1024, osServicePack);
                CreateParameter(cmd, "i_bHasLocation", DbType.Boolean, ParameterDirection.Input, null, hasLocation);
                CreateParameter(cmd, "i_strCountry", DbType.String, ParameterDirection.Input, 1024, country);
                CreateParameter(cmd, "i_strState", DbType.String, ParameterDirection.Input, 1024, state);
                CreateParameter(cmd, "i_strCity", DbType.String, ParameterDirection.Input, 1024, city);
                CreateParameter(cmd, "i_strPostalCode", DbType.String, ParameterDirection.Input, 1024, postalCode);
                // Same null handling for the optional offset as in SessionAnalysisSet.
                CreateParameter(cmd, "i_intTimeZoneOffset", DbType.Int32, ParameterDirection.Input, null, timeZoneOffset.HasValue ? (object)timeZoneOffset.Value : null);
                // The returned sequence is an Int64 output.
                CreateParameter(cmd, "o_lResult", DbType.Int64, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // An unset result reads as 0.
                return ReadValue<long>(cmd, "o_lResult");
            }
        }

        /// <summary>
        /// Records a log event of a session and files it under the session event with the same fingerprint.
        /// </summary>
        public void LogEventSet(Guid sessionId, string severityName, string className, string categoryName, string caption, string title, string captionHash, string detailHash, int occurrences, DateTimeOffset firstOccurrenceDt, DateTimeOffset lastOccurrenceDt, string description, string details, string methodName, string fileName, int lineNumber, out Guid? eventIssueId, out Guid logEventId, out Guid sessionEventId, out Guid? issueId, out bool isNew, out bool isNewSessionEvent, out bool isSuppressed, out bool addedToReview, out bool exceptionInfoChanged)
        {
            // The single call with the most outputs: keys and flags describing how the event was
            // filed.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_LogEventSet", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_strSeverityName", DbType.String, ParameterDirection.Input, 1024, severityName);
                CreateParameter(cmd, "i_strClassName", DbType.String, ParameterDirection.Input, 1024, className);
                CreateParameter(cmd, "i_strCategoryName", DbType.String, ParameterDirection.Input, 1024, categoryName);
                CreateParameter(cmd, "i_strCaption", DbType.String, ParameterDirection.Input, 4000, caption);
                CreateParameter(cmd, "i_strTitle", DbType.String, ParameterDirection.Input, 1024, title);
                // Both hashes are computed by the caller and passed as strings of size 1024.
                CreateParameter(cmd, "i_strCaptionHash", DbType.String, ParameterDirection.Input, 1024, captionHash);
                CreateParameter(cmd, "i_strDetailHash", DbType.String, ParameterDirection.Input, 1024, detailHash);
                // The occurrence count is passed as an Int32.
                CreateParameter(cmd, "i_intOccurrences", DbType.Int32, ParameterDirection.Input, null, occurrences);
                // Both occurrence dates are split into UTC and offset before they are sent.
                CreateParameter(cmd, "i_dtFirstOccurrenceDt", DbType.DateTime, ParameterDirection.Input, null, firstOccurrenceDt.UtcDateTime);
                CreateParameter(cmd, "i_intFirstOccurrenceDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)firstOccurrenceDt.Offset.TotalMinutes);
                CreateParameter(cmd, "i_dtLastOccurrenceDt", DbType.DateTime, ParameterDirection.Input, null, lastOccurrenceDt.UtcDateTime);
                CreateParameter(cmd, "i_intLastOccurrenceDtOffset", DbType.Int32, ParameterDirection.Input, null, (int)lastOccurrenceDt.Offset.TotalMinutes);
                CreateParameter(cmd, "i_strDescription", DbType.String, ParameterDirection.Input, 4000, description);
                CreateParameter(cmd, "i_strDetails", DbType.String, ParameterDirection.Input, 4000, details);
                CreateParameter(cmd, "i_strMethodName", DbType.String, ParameterDirection.Input, 1024, methodName);
                CreateParameter(cmd, "i_strFileName", DbType.String, ParameterDirection.Input, 1024, fileName);
                CreateParameter(cmd, "i_intLineNumber", DbType.Int32, ParameterDirection.Input, null, lineNumber);
                // All nine outputs start out null.
                CreateParameter(cmd, "o_uidEventIssueId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_uidLogEventId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_uidSessionEventId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_uidIssueId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bIsNew", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bIsNewSessionEvent", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bIsSuppressed", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bAddedToReview", DbType.Boolean, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_bExceptionInfoChanged", DbType.Boolean, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Issue ids are read as Guid?, so an event with no issue can come back without a
                // value.
                eventIssueId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidEventIssueId"].Value);
                // Log event and session event ids are read with ReadValue, so unset values become
                // Guid.Empty.
                logEventId = ReadValue<Guid>(cmd, "o_uidLogEventId");
                sessionEventId = ReadValue<Guid>(cmd, "o_uidSessionEventId");
                issueId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidIssueId"].Value);
                // Each flag reads as false when unset.
                isNew = ReadValue<bool>(cmd, "o_bIsNew");
                isNewSessionEvent = ReadValue<bool>(cmd, "o_bIsNewSessionEvent");
                isSuppressed = ReadValue<bool>(cmd, "o_bIsSuppressed");
                addedToReview = ReadValue<bool>(cmd, "o_bAddedToReview");
                exceptionInfoChanged = ReadValue<bool>(cmd, "o_bExceptionInfoChanged");
            }
        }

        /// <summary>
        /// Removes the exceptions of a log event.
        /// </summary>
        public void ExceptionInfosRemove(Guid logEventId)
        {
            // Keyed by log event.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ExceptionInfosRemove", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidLogEventId", DbType.Guid, ParameterDirection.Input, null, logEventId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Adds one exception (outermost first) of a log event.
        /// </summary>
        public void ExceptionInfoAdd(Guid id, Guid logEventId, int sequence, string typeName, string source, string message, string stackTrace)
        {
            // The caller supplies the row key, the owning log event and a sequence position.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_ExceptionInfoAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_uidLogEventId", DbType.Guid, ParameterDirection.Input, null, logEventId);
                // The sequence is an Int32 giving the exception's position.
                CreateParameter(cmd, "i_intSequence", DbType.Int32, ParameterDirection.Input, null, sequence);
                CreateParameter(cmd, "i_strTypeName", DbType.String, ParameterDirection.Input, 1024, typeName);
                CreateParameter(cmd, "i_strSource", DbType.String, ParameterDirection.Input, 1024, source);
                CreateParameter(cmd, "i_strMessage", DbType.String, ParameterDirection.Input, 4000, message);
                CreateParameter(cmd, "i_strStackTrace", DbType.String, ParameterDirection.Input, 4000, stackTrace);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the metric definition of the session's application with the same name, adding it when there is none.
        /// </summary>
        public void MetricDefinitionAddOrGet(Guid id, Guid sessionId, string name, string metricType, string category, string counterName, string caption, string description, out Guid metricDefinitionId)
        {
            // Sends a candidate key together with the definition fields.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MetricDefinitionAddOrGet", conn, CommandType.StoredProcedure))
            {
                // The caller's id is the key a new definition would receive.
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_strName", DbType.String, ParameterDirection.Input, 1024, name);
                CreateParameter(cmd, "i_strMetricType", DbType.String, ParameterDirection.Input, 1024, metricType);
                CreateParameter(cmd, "i_strCategory", DbType.String, ParameterDirection.Input, 1024, category);
                CreateParameter(cmd, "i_strCounterName", DbType.String, ParameterDirection.Input, 1024, counterName);
                CreateParameter(cmd, "i_strCaption", DbType.String, ParameterDirection.Input, 4000, caption);
                CreateParameter(cmd, "i_strDescription", DbType.String, ParameterDirection.Input, 4000, description);
                // The key actually used comes back here and may differ from the id passed in.
                CreateParameter(cmd, "o_uidMetricDefinitionId", DbType.Guid, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // An unset result reads as Guid.Empty.
                metricDefinitionId = ReadValue<Guid>(cmd, "o_uidMetricDefinitionId");
            }
        }

        /// <summary>
        /// Adds the summary of one metric instance of a session.
        /// </summary>
        public void MetricInstanceAdd(Guid id, Guid metricDefinitionId, Guid sessionId, string instanceName, int sampleCount, double minValue, double maxValue, double averageValue, double percentileValue)
        {
            // Sends one summary row per call.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_MetricInstanceAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidId", DbType.Guid, ParameterDirection.Input, null, id);
                CreateParameter(cmd, "i_uidMetricDefinitionId", DbType.Guid, ParameterDirection.Input, null, metricDefinitionId);
                CreateParameter(cmd, "i_uidSessionId", DbType.Guid, ParameterDirection.Input, null, sessionId);
                CreateParameter(cmd, "i_strInstanceName", DbType.String, ParameterDirection.Input, 1024, instanceName);
                CreateParameter(cmd, "i_intSampleCount", DbType.Int32, ParameterDirection.Input, null, sampleCount);
                // The four statistics are sent as Double values, without checking here that min is
                // at most average and average at most max.
                CreateParameter(cmd, "i_dblMinValue", DbType.Double, ParameterDirection.Input, null, minValue);
                CreateParameter(cmd, "i_dblMaxValue", DbType.Double, ParameterDirection.Input, null, maxValue);
                CreateParameter(cmd, "i_dblAverageValue", DbType.Double, ParameterDirection.Input, null, averageValue);
                CreateParameter(cmd, "i_dblPercentileValue", DbType.Double, ParameterDirection.Input, null, percentileValue);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Opens an issue for a session event and returns its key.
        /// </summary>
        public Guid IssueAdd(Guid sessionEventId, string statusName, string caption, string description, string workaround, bool isPublic, string publicCaption, string publicDescription, string publicWorkaround, string systemNote, Guid? assignedUserId, Guid auditUserId)
        {
            // Creates the issue and returns its key. The procedure assigns the key; the caller
            // does not supply one.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_IssueAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidSessionEventId", DbType.Guid, ParameterDirection.Input, null, sessionEventId);
                CreateParameter(cmd, "i_strStatusName", DbType.String, ParameterDirection.Input, 1024, statusName);
                CreateParameter(cmd, "i_strCaption", DbType.String, ParameterDirection.Input, 4000, caption);
                CreateParameter(cmd, "i_strDescription", DbType.String, ParameterDirection.Input, 4000, description);
                CreateParameter(cmd, "i_strWorkaround", DbType.String, ParameterDirection.Input, 4000, workaround);
                CreateParameter(cmd, "i_bIsPublic", DbType.Boolean, ParameterDirection.Input, null, isPublic);
                CreateParameter(cmd, "i_strPublicCaption", DbType.String, ParameterDirection.Input, 4000, publicCaption);
                CreateParameter(cmd, "i_strPublicDescription", DbType.String, ParameterDirection.Input, 4000, publicDescription);
                CreateParameter(cmd, "i_strPublicWorkaround", DbType.String, ParameterDirection.Input, 4000, publicWorkaround);
                CreateParameter(cmd, "i_strSystemNote", DbType.String, ParameterDirection.Input, 4000, systemNote);
                // Without an assigned user, null is sent.
                CreateParameter(cmd, "i_uidAssignedUserId", DbType.Guid, ParameterDirection.Input, null, assignedUserId.HasValue ? (object)assignedUserId.Value : null);
                CreateParameter(cmd, "i_uidAuditUserId", DbType.Guid, ParameterDirection.Input, null, auditUserId);
                // The new key comes back in o_uidResult.
                CreateParameter(cmd, "o_uidResult", DbType.Guid, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // An unset result reads as Guid.Empty.
                return ReadValue<Guid>(cmd, "o_uidResult");
            }
        }

        /// <summary>
        /// Adds a note to an issue and returns its key.
        /// </summary>
        public Guid IssueNoteAdd(Guid issueId, string note, string categoryName, Guid auditUserId)
        {
            // Returns the new note's key, which the procedure assigns.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_IssueNoteAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidIssueId", DbType.Guid, ParameterDirection.Input, null, issueId);
                CreateParameter(cmd, "i_strNote", DbType.String, ParameterDirection.Input, 4000, note);
                CreateParameter(cmd, "i_strCategoryName", DbType.String, ParameterDirection.Input, 1024, categoryName);
                CreateParameter(cmd, "i_uidAuditUserId", DbType.Guid, ParameterDirection.Input, null, auditUserId);
                // The key output.
                CreateParameter(cmd, "o_uidResult", DbType.Guid, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                return ReadValue<Guid>(cmd, "o_uidResult");
            }
        }

        /// <summary>
        /// Attaches a session event to an issue.
        /// </summary>
        public void IssueSessionEventAdd(Guid issueId, Guid sessionEventId, string systemNote, Guid auditUserId)
        {
            // Links existing rows; nothing is returned.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_IssueSessionEventAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidIssueId", DbType.Guid, ParameterDirection.Input, null, issueId);
                CreateParameter(cmd, "i_uidSessionEventId", DbType.Guid, ParameterDirection.Input, null, sessionEventId);
                CreateParameter(cmd, "i_strSystemNote", DbType.String, ParameterDirection.Input, 4000, systemNote);
                CreateParameter(cmd, "i_uidAuditUserId", DbType.Guid, ParameterDirection.Input, null, auditUserId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Makes a closed issue active again.
        /// </summary>
        public void IssueReopen(Guid issueId, string systemNote, Guid auditUserId)
        {
            // Sends the issue, a note and the auditing user.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_IssueReopen", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidIssueId", DbType.Guid, ParameterDirection.Input, null, issueId);
                CreateParameter(cmd, "i_strSystemNote", DbType.String, ParameterDirection.Input, 4000, systemNote);
                CreateParameter(cmd, "i_uidAuditUserId", DbType.Guid, ParameterDirection.Input, null, auditUserId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Queues a processing event; with duplicates refused an equal waiting event is reused.
        /// </summary>
        public void EventQueueAdd(Guid repositoryId, string sourceName, string eventName, Guid? sourceItemId, Guid? sourceUserId, bool allowDuplicateEvent, out long? queueIdent)
        {
            // The output identity is read as a nullable Int64.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_EventQueueAdd", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidRepositoryId", DbType.Guid, ParameterDirection.Input, null, repositoryId);
                CreateParameter(cmd, "i_strSourceName", DbType.String, ParameterDirection.Input, 1024, sourceName);
                CreateParameter(cmd, "i_strEventName", DbType.String, ParameterDirection.Input, 1024, eventName);
                CreateParameter(cmd, "i_uidSourceItemId", DbType.Guid, ParameterDirection.Input, null, sourceItemId.HasValue ? (object)sourceItemId.Value : null);
                CreateParameter(cmd, "i_uidSourceUserId", DbType.Guid, ParameterDirection.Input, null, sourceUserId.HasValue ? (object)sourceUserId.Value : null);
                // The duplicate flag goes to the procedure as a Boolean; reuse of a waiting event
                // happens there, not in this class.
                CreateParameter(cmd, "i_bAllowDuplicateEvent", DbType.Boolean, ParameterDirection.Input, null, allowDuplicateEvent);
                // The queue identity comes back as an Int64 output.
                CreateParameter(cmd, "o_lQueueIdent", DbType.Int64, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Read as long?, so an unset identity comes back without a value instead of as 0.
                queueIdent = DataSetTools.ReadNullableValue<long>(cmd.Parameters["o_lQueueIdent"].Value);
            }
        }

        /// <summary>
        /// Hands the oldest waiting event to the named worker; the identity is null when none waits.
        /// </summary>
        public void EventQueueDequeue(string processingHost, int processingPid, out long? queueIdent, out Guid? repositoryId, out string sourceName, out string eventName, out Guid? sourceItemId, out Guid? sourceUserId, out DateTime? queueEntryDt)
        {
            // The worker is identified by host name and process id.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_EventQueueDequeue", conn, CommandType.StoredProcedure))
            {
                // EventQueueRequeue takes the same host and pid pair.
                CreateParameter(cmd, "i_strProcessingHost", DbType.String, ParameterDirection.Input, 1024, processingHost);
                CreateParameter(cmd, "i_intProcessingPid", DbType.Int32, ParameterDirection.Input, null, processingPid);
                CreateParameter(cmd, "o_lQueueIdent", DbType.Int64, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_uidRepositoryId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_strSourceName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_strEventName", DbType.String, ParameterDirection.Output, 1024, null);
                CreateParameter(cmd, "o_uidSourceItemId", DbType.Guid, ParameterDirection.Output, null, null);
                CreateParameter(cmd, "o_uidSourceUserId", DbType.Guid, ParameterDirection.Output, null, null);
                // The entry date is a plain DateTime output with no offset partner. It is read
                // with ReadNullableValue, not ReadDateTimeOffset.
                CreateParameter(cmd, "o_dtQueueEntryDt", DbType.DateTime, ParameterDirection.Output, null, null);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);

                // Every output is read as nullable, so an empty queue can leave all of them
                // without a value.
                queueIdent = DataSetTools.ReadNullableValue<long>(cmd.Parameters["o_lQueueIdent"].Value);
                repositoryId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidRepositoryId"].Value);
                sourceName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strSourceName"].Value);
                eventName = DataSetTools.ReadNullableObject<String>(cmd.Parameters["o_strEventName"].Value);
                sourceItemId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidSourceItemId"].Value);
                sourceUserId = DataSetTools.ReadNullableValue<Guid>(cmd.Parameters["o_uidSourceUserId"].Value);
                // The DateTime is returned without any Kind conversion.
                queueEntryDt = DataSetTools.ReadNullableValue<DateTime>(cmd.Parameters["o_dtQueueEntryDt"].Value);
            }
        }

        /// <summary>
        /// Holds an event back until it is requeued.
        /// </summary>
        public void EventQueuePend(long queueIdent)
        {
            // Keyed by queue identity.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_EventQueuePend", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_lQueueIdent", DbType.Int64, ParameterDirection.Input, null, queueIdent);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes a processed event.
        /// </summary>
        public void EventQueueRemove(long queueIdent)
        {
            // Keyed by queue identity.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_EventQueueRemove", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_lQueueIdent", DbType.Int64, ParameterDirection.Input, null, queueIdent);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Puts the events a worker holds back in the queue.
        /// </summary>
        public void EventQueueRequeue(string processingHost, int processingPid)
        {
            // Uses the same host and pid pair that EventQueueDequeue records.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_EventQueueRequeue", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_strProcessingHost", DbType.String, ParameterDirection.Input, 1024, processingHost);
                CreateParameter(cmd, "i_intProcessingPid", DbType.Int32, ParameterDirection.Input, null, processingPid);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Puts every held event of a repository back in the queue.
        /// </summary>
        public void EventQueueRepositoryRequeue(Guid repositoryId)
        {
            // Keyed by repository.
            using (InterprocessLock metaLock = GetLock())
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand("msp_EventQueueRepositoryRequeue", conn, CommandType.StoredProcedure))
            {
                CreateParameter(cmd, "i_uidRepositoryId", DbType.Guid, ParameterDirection.Input, null, repositoryId);
                AddErrorOutputParameters(cmd);

                ExecuteNonQuery(cmd);
            }
        }
        /// <summary>
        /// Converts one output parameter to a struct, applied after the command has run.
        /// </summary>
        private static T ReadValue<T>(DbCommand command, string name) where T : struct
        {
            // The parameter is looked up by name. The name must match the one given to
            // CreateParameter.
            object value = command.Parameters[name].Value;
            // Null and DBNull both count as unset and give default(T), for example false, 0 or
            // Guid.Empty. A Guid otherwise comes from a Guid value or a byte array. An array that
            // is not 16 bytes long makes the Guid constructor throw ArgumentException, and any
            // other type gives InvalidCastException.
            if ((value == null) || (value == DBNull.Value))
                return default(T);

            // SQLite hands integers back as Int64 and flags as integers, so values are converted
            // to the declared type rather than cast.
            if (typeof(T) == typeof(Guid))
                return (T)(object)((value is Guid) ? (Guid)value : new Guid((byte[])value));

            // For example, an Int64 of 7 read as int gives 7, an Int64 of 0 read as bool gives
            // false, and 2 gives true. An Int64 above 2,147,483,647 read as int throws
            // OverflowException.
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Rebuilds a DateTimeOffset from a date output and its offset output.
        /// </summary>
        private static DateTimeOffset ReadDateTimeOffset(DbCommand command, string dateTimeName, string offsetName)
        {
            // Dates are stored in UTC with the offset in minutes beside them.
            object dateValue = command.Parameters[dateTimeName].Value;
            // An unset date gives DateTimeOffset.MinValue.
            if ((dateValue == null) || (dateValue == DBNull.Value))
                return DateTimeOffset.MinValue;

            // An unset offset reads as 0, so the date is returned in UTC. An offset outside -840
            // to 840 makes ToOffset throw.
            int offsetMinutes = ReadValue<int>(command, offsetName);
            // Forcing Kind to Utc makes the DateTimeOffset constructor use offset zero. With Kind
            // left Unspecified it would apply the machine's local offset. A string value is parsed
            // by Convert.ToDateTime with the current culture.
            DateTime utcDateTime = DateTime.SpecifyKind(Convert.ToDateTime(dateValue), DateTimeKind.Utc);
            // ToOffset keeps the instant and changes only the offset. For example, 14:30 UTC with
            // -300 becomes 09:30 at -05:00.
            return new DateTimeOffset(utcDateTime).ToOffset(TimeSpan.FromMinutes(offsetMinutes));
        }
    }
}
