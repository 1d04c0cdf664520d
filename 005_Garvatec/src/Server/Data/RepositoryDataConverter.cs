/*
 * Builds the XML transfer objects for folders, sessions, session files and session properties from
 * repository rows, or from queries on a Repository. The table-based methods read fixed column
 * names such as Session_Id, Version and Deleted, and they return null rather than an empty array
 * when there are no rows. The full-session overload joins the detail, file, fragment and property
 * tables to each session row by Session_Id through SelectSessionRows. RepositoryToSessionXml
 * instead runs three repository queries under one index query lock. The private Read helpers turn
 * missing values into null, 0, false or DateTimeOffset.MinValue, and two parsers map
 * synchronization mode names without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// Converts repository data into its XML transfer objects.
    /// </summary>
    public static class RepositoryDataConverter
    {
        /// <summary>
        /// Creates a folder transfer object from repository values.
        /// </summary>
        public static FolderXml DBToFolderXml(Guid id, long version, bool deleted, bool includeDetails, string name, Guid? parentFolderId,
            string folderTypeName, string selectCriteriaXml, DateTimeOffset? updateDt, string updateUser, DataTable sessions)
        {
            // Id, version and deleted flag are always filled in; everything else is only written
            // when includeDetails is true.
            FolderXml folder = new FolderXml();
            folder.id = id.ToString();
            folder.version = version;
            folder.deleted = deleted;

            if (includeDetails)
            {
                FolderDetailXml folderDetail = new FolderDetailXml();
                folder.folderDetail = folderDetail;
                folderDetail.name = name;
                // A folder with no parent gets a null parentFolderId string instead of an empty
                // Guid.
                folderDetail.parentFolderId = parentFolderId.HasValue ? parentFolderId.Value.ToString() : null;
                folderDetail.folderType = DataConverter.ToFolderType(folderTypeName);
                folderDetail.selectionCriteriaXml = selectCriteriaXml;
                // When includeDetails is true, updateDt must have a value, because Nullable.Value
                // throws InvalidOperationException on null.
                folderDetail.updatedDt = DataConverter.ToDateTimeOffsetXml(updateDt.Value);
                folderDetail.updateUser = updateUser;

                // With no sessions table, folderDetail.sessions is left unset; an empty table also
                // ends up as null, because DBToSessionsXml returns null for zero rows.
                if (sessions != null)
                {
                    folderDetail.sessions = DBToSessionsXml(sessions);
                }
            }

            return folder;
        }

        /// <summary>
        /// Creates folder transfer objects (without details) from a table of folders.
        /// </summary>
        /// <returns>Null if there are no folders.</returns>
        public static FolderXml[] DBToFoldersXml(DataTable folders)
        {
            // Callers get null, not a zero-length array, for a missing or empty table.
            if (folders == null || folders.Rows.Count == 0)
                return null;

            List<FolderXml> folderList = new List<FolderXml>(folders.Rows.Count);

            // Columns are looked up once and reused for every row. The casts below need non-null
            // values, with Version stored as a 64-bit integer, or they throw InvalidCastException.
            DataColumn idColumn = folders.Columns["Folder_Id"];
            DataColumn versionColumn = folders.Columns["Version"];
            DataColumn deletedColumn = folders.Columns["Deleted"];

            foreach (DataRow row in folders.Rows)
            {
                Guid id = (Guid)row[idColumn];
                long version = (long)row[versionColumn];
                bool deleted = (bool)row[deletedColumn];

                // Passing includeDetails as false builds a header-only folder, so all of the
                // detail arguments are ignored.
                folderList.Add(DBToFolderXml(id, version, deleted, false, null, null, null, null, null, null, null));
            }

            return folderList.ToArray();
        }

        /// <summary>
        /// Creates session transfer objects from a table of sessions.
        /// </summary>
        /// <returns>Null if there are no sessions.</returns>
        public static SessionXml[] DBToSessionsXml(DataTable sessions)
        {
            if (sessions == null || sessions.Rows.Count == 0)
                return null;

            List<SessionXml> sessionList = new List<SessionXml>(sessions.Rows.Count);

            // Same header-only pattern as DBToFoldersXml: Session_Id must hold a Guid, Version a
            // long and Deleted a bool in every row.
            DataColumn idColumn = sessions.Columns["Session_Id"];
            DataColumn versionColumn = sessions.Columns["Version"];
            DataColumn deletedColumn = sessions.Columns["Deleted"];

            foreach (DataRow row in sessions.Rows)
            {
                Guid id = (Guid)row[idColumn];
                long version = (long)row[versionColumn];
                bool deleted = (bool)row[deletedColumn];

                // The three-argument ToSessionXml builds a session that carries only its identity,
                // version and deleted flag.
                SessionXml session = DataConverter.ToSessionXml(id, version, deleted);
                sessionList.Add(session);
            }

            return sessionList.ToArray();
        }

        /// <summary>
        /// Creates complete session transfer objects from a table of sessions and the tables of their details,
        /// single-stream files, fragment files and properties, matched to each session by its Session_Id column.
        /// </summary>
        /// <returns>Null if there are no sessions.</returns>
        public static SessionXml[] DBToSessionsXml(DataTable sessions, DataTable sessionDetails, DataTable sessionFiles,
            DataTable sessionFragments, DataTable sessionProperties)
        {
            if (sessions == null || sessions.Rows.Count == 0)
                return null;

            List<SessionXml> sessionList = new List<SessionXml>(sessions.Rows.Count);
            foreach (DataRow row in sessions.Rows)
            {
                // Columns are looked up by name on each row here, because the detail tables are
                // searched separately for every session.
                Guid id = (Guid)row["Session_Id"];
                long version = (long)row["Version"];
                bool deleted = (bool)row["Deleted"];

                // A deleted session, or one whose detail has not been stored yet, goes out as its header alone.
                DataRow[] detailRows = SelectSessionRows(sessionDetails, id);
                if (deleted || detailRows.Length == 0)
                {
                    sessionList.Add(DataConverter.ToSessionXml(id, version, deleted));
                    continue;
                }

                // When several detail rows share a Session_Id, only the first one is used.
                DataRow d = detailRows[0];
                DataRow[] fileRows = SelectSessionRows(sessionFiles, id);
                // Is_Complete, Is_New, Added_Dt and Updated_Dt come from the session row, and all
                // other values come from the detail row. Is_New is negated before it is passed, so
                // a session with Is_New true passes false. The data flag is true when at least one
                // file row matches, and the size comes from the first file row only, or is 0 when
                // there are none.
                SessionXml session = DataConverter.ToSessionXml(id, version, false, ReadBool(row, "Is_Complete"), !ReadBool(row, "Is_New"),
                    ReadDateTimeOffset(row, "Added_Dt"), ReadDateTimeOffset(row, "Updated_Dt"), null,
                    ReadString(d, "Product_Name"), ReadString(d, "Application_Name"), ReadString(d, "Environment_Name"),
                    ReadString(d, "Promotion_Level_Name"), ReadString(d, "Application_Version"), ReadString(d, "Application_Type_Name"),
                    ReadString(d, "Application_Description"), ReadString(d, "Caption"), ReadString(d, "Status_Name"),
                    ReadString(d, "Time_Zone_Caption"), ReadDateTimeOffset(d, "Start_Dt"), ReadDateTimeOffset(d, "End_Dt"),
                    ReadInt(d, "Duration_Sec"), ReadString(d, "Agent_Version"), ReadString(d, "User_Name"),
                    ReadString(d, "User_Domain_Name"), ReadString(d, "Host_Name"), ReadString(d, "DNS_Domain_Name"),
                    ReadInt(d, "Message_Count"), ReadInt(d, "Critical_Message_Count"), ReadInt(d, "Error_Message_Count"),
                    ReadInt(d, "Warning_Message_Count"), ReadInt(d, "OS_Platform_Code"), ReadString(d, "OS_Version"),
                    ReadString(d, "OS_Service_Pack"), ReadString(d, "OS_Culture_Name"), ReadString(d, "OS_Architecture_Name"),
                    ReadString(d, "OS_Boot_Mode_Name"), ReadInt(d, "OS_Suite_Mask_Code"), ReadInt(d, "OS_Product_Type_Code"),
                    ReadString(d, "Runtime_Version"), ReadString(d, "Runtime_Architecture_Name"), ReadString(d, "Current_Culture_Name"),
                    ReadString(d, "Current_UI_Culture_Name"), ReadInt(d, "Memory_MB"), ReadInt(d, "Processors"),
                    ReadInt(d, "Processor_Cores"), ReadBool(d, "User_Interactive"), ReadBool(d, "Terminal_Server"),
                    ReadInt(d, "Screen_Width"), ReadInt(d, "Screen_Height"), ReadInt(d, "Color_Depth"), ReadString(d, "Command_Line"),
                    fileRows.Length > 0, fileRows.Length > 0 ? ReadInt(fileRows[0], "File_Size") : 0, null);

                // Properties and fragment files are attached after the session is built; each
                // stays null when no rows match this session.
                session.sessionDetail.properties = DBToSessionPropertiesXml(SelectSessionRows(sessionProperties, id));
                session.files = DBToSessionFilesXml(SelectSessionRows(sessionFragments, id));
                sessionList.Add(session);
            }

            return sessionList.ToArray();
        }

        /// <summary>
        /// Scans every row of the table on each call, so the full overload does one pass per
        /// session per table. For example, 100 sessions against 1,000 fragment rows means 100,000
        /// comparisons for that table alone. A null table yields an empty array, so callers can
        /// index Length safely.
        /// </summary>
        private static DataRow[] SelectSessionRows(DataTable table, Guid sessionId)
        {
            if (table == null)
                return new DataRow[0];

            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in table.Rows)
            {
                // Every row must hold a non-null Guid in Session_Id, or the cast throws.
                if ((Guid)row["Session_Id"] == sessionId)
                    rows.Add(row);
            }
            return rows.ToArray();
        }

        private static string ReadString(DataRow row, string column)
        {
            return DataSetTools.ReadNullableObject<string>(row[column]);
        }

        private static int ReadInt(DataRow row, string column)
        {
            // When the helper yields no value, the result becomes 0, so counts, sizes and offsets
            // are never null.
            return DataSetTools.ReadNullableValue<int>(row[column]) ?? 0;
        }

        private static bool ReadBool(DataRow row, string column)
        {
            // When the helper yields no value, the result becomes false.
            return DataSetTools.ReadNullableValue<bool>(row[column]) ?? false;
        }

        /// <summary>
        /// Reads a date kept in UTC in <paramref name="column"/> with its offset in minutes in the column of the
        /// same name ending in _Offset.
        /// </summary>
        private static DateTimeOffset ReadDateTimeOffset(DataRow row, string column)
        {
            // DataRow throws ArgumentException if the column does not exist. A null or DBNull
            // value maps to DateTimeOffset.MinValue instead of throwing.
            object value = row[column];
            if (value == null || value == DBNull.Value)
                return DateTimeOffset.MinValue;

            // The stored value is forced to UTC whatever its Kind, then shifted by the offset
            // column. For example, 14:00 with Start_Dt_Offset of -300 becomes 09:00 at -05:00,
            // which is the same instant. A null offset reads as 0 and leaves the value in UTC.
            DateTime utc = DateTime.SpecifyKind(Convert.ToDateTime(value), DateTimeKind.Utc);
            return new DateTimeOffset(utc).ToOffset(TimeSpan.FromMinutes(ReadInt(row, column + "_Offset")));
        }

        /// <summary>
        /// Creates a complete session transfer object for the specified session in the repository.
        /// </summary>
        public static SessionXml RepositoryToSessionXml(Repository repository, Guid sessionId)
        {
            DateTimeOffset sessionUpdateTime;
            // Same result as the three-argument overload, with the update time discarded.
            return RepositoryToSessionXml(repository, sessionId, out sessionUpdateTime);
        }

        /// <summary>
        /// Creates a complete session transfer object for the specified session in the repository.
        /// </summary>
        /// <param name="repository">The repository containing the session.</param>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="sessionUpdateTime">The time the session was last updated.</param>
        public static SessionXml RepositoryToSessionXml(Repository repository, Guid sessionId, out DateTimeOffset sessionUpdateTime)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");

            // An empty Guid is rejected with the same exception type as a null repository.
            if (sessionId == Guid.Empty)
                throw new ArgumentNullException("sessionId");

            string productName, applicationName, environmentName, promotionLevelName;
            ApplicationType applicationType;
            string applicationDescription;
            Version applicationVersion;
            string caption;
            SessionStatus status;
            string timeZoneCaption;
            DateTimeOffset startDateTime, endDateTime;
            int durationSec;
            Version agentVersion;
            string userName, userDomainName, hostName, dnsDomainName;
            bool isNew, isComplete, hasData;
            int messageCount, criticalMessageCount, errorMessageCount, warningMessageCount;
            DateTimeOffset addedDateTime, updatedDateTime;
            string updateUser;

            int osPlatformCode;
            Version osVersion;
            string osServicePack, osCultureName;
            ProcessorArchitecture osArchitecture;
            BootMode osBootMode;
            int osSuiteMaskCode, osProductTypeCode;
            Version runtimeVersion;
            ProcessorArchitecture runtimeArchitecture;
            string currentCultureName, currentUICultureName;
            int memoryMb, processors, processorCores;
            bool userInteractive, terminalServer;
            int screenWidth, screenHeight, colorDepth;
            string commandLine;

            // GetSession, GetSessionDetails and GetSessionProperties all run inside one query
            // lock, which the using block releases even if a query throws.
            using (InterprocessLock queryLock = repository.Index.GetQueryLock())
            {
                repository.GetSession(sessionId, out productName, out applicationName, out environmentName, out promotionLevelName,
                    out applicationType, out applicationDescription, out applicationVersion, out caption, out status,
                    out timeZoneCaption, out startDateTime, out endDateTime, out durationSec, out agentVersion, out userName,
                    out userDomainName, out hostName, out dnsDomainName, out isNew, out isComplete, out hasData,
                    out messageCount, out criticalMessageCount, out errorMessageCount, out warningMessageCount,
                    out addedDateTime, out updatedDateTime, out updateUser);

                // The update time is captured for the caller from the first query, before the
                // details are read.
                sessionUpdateTime = updatedDateTime;

                repository.GetSessionDetails(sessionId, out osPlatformCode, out osVersion, out osServicePack, out osCultureName,
                    out osArchitecture, out osBootMode, out osSuiteMaskCode, out osProductTypeCode, out runtimeVersion,
                    out runtimeArchitecture, out currentCultureName, out currentUICultureName, out memoryMb, out processors,
                    out processorCores, out userInteractive, out terminalServer, out screenWidth, out screenHeight,
                    out colorDepth, out commandLine);

                DataSet properties = repository.GetSessionProperties(sessionId);

                // Version is always 0 and deleted is always false here. The data flag is passed as
                // false and the size as 0 whatever hasData says. The four Version values must be
                // non-null, because ToString on null throws NullReferenceException.
                SessionXml session = DataConverter.ToSessionXml(sessionId, 0L, false, isComplete, !isNew, addedDateTime, updatedDateTime, updateUser,
                    productName, applicationName, environmentName, promotionLevelName, applicationVersion.ToString(),
                    applicationType.ToString(), applicationDescription, caption, status.ToString(), timeZoneCaption,
                    startDateTime, endDateTime, durationSec, agentVersion.ToString(), userName, userDomainName, hostName,
                    dnsDomainName, messageCount, criticalMessageCount, errorMessageCount, warningMessageCount,
                    osPlatformCode, osVersion.ToString(), osServicePack, osCultureName, osArchitecture.ToString(),
                    osBootMode.ToString(), osSuiteMaskCode, osProductTypeCode, runtimeVersion.ToString(),
                    runtimeArchitecture.ToString(), currentCultureName, currentUICultureName, memoryMb, processors,
                    processorCores, userInteractive, terminalServer, screenWidth, screenHeight, colorDepth, commandLine,
                    false, 0, (IDictionary<string, string>)null);

                // Only the first table of the returned DataSet is read. Select() with no filter
                // returns all of its rows as an array.
                session.sessionDetail.properties = DBToSessionPropertiesXml(properties.Tables[0].Select());

                return session;
            }
        }

        /// <summary>
        /// Creates session file transfer objects from rows of session fragments.
        /// </summary>
        /// <returns>Null if there are no fragments.</returns>
        public static SessionFileXml[] DBToSessionFilesXml(DataRow[] sessionFragments)
        {
            if (sessionFragments == null || sessionFragments.Length == 0)
                return null;

            List<SessionFileXml> fileList = new List<SessionFileXml>(sessionFragments.Length);

            // Column objects are taken from the first row's table, so every row passed in must
            // belong to that same table.
            DataTable table = sessionFragments[0].Table;
            DataColumn idColumn = table.Columns["Session_Fragment_File_Id"];
            DataColumn sequenceColumn = table.Columns["Sequence_Num"];
            DataColumn versionColumn = table.Columns["Version"];

            foreach (DataRow row in sessionFragments)
            {
                Guid id = (Guid)row[idColumn];
                // Sequence_Num must be stored as a 32-bit integer and Version as a 64-bit integer,
                // or the casts throw.
                int sequence = (int)row[sequenceColumn];
                long version = (long)row[versionColumn];

                SessionFileXml sessionFile = DataConverter.ToSessionFileXml(id, sequence, version);
                fileList.Add(sessionFile);
            }

            return fileList.ToArray();
        }

        /// <summary>
        /// Creates session property transfer objects from rows of session properties.
        /// </summary>
        /// <returns>Null if there are no properties.</returns>
        public static SessionPropertyXml[] DBToSessionPropertiesXml(DataRow[] properties)
        {
            if (properties == null || properties.Length == 0)
                return null;

            List<SessionPropertyXml> propertyList = new List<SessionPropertyXml>(properties.Length);

            // As with fragments, all rows must come from the same table as the first row.
            DataTable table = properties[0].Table;
            DataColumn idColumn = table.Columns["Session_Property_Id"];
            DataColumn nameColumn = table.Columns["Name"];
            DataColumn valueColumn = table.Columns["Value"];

            foreach (DataRow row in properties)
            {
                Guid id = (Guid)row[idColumn];
                // Name and Value may come through as null; only Session_Property_Id must be a
                // non-null Guid.
                string name = DataSetTools.ReadNullableObject<string>(row[nameColumn]);
                string value = DataSetTools.ReadNullableObject<string>(row[valueColumn]);

                SessionPropertyXml property = DataConverter.ToSessionPropertyXml(id, name, value);
                propertyList.Add(property);
            }

            return propertyList.ToArray();
        }

        /// <summary>
        /// Parses a synchronization mode name (ignoring case) into its XML value.
        /// </summary>
        public static SessionSynchronizationModeXml ToSessionSynchronizationModeXml(string modeName)
        {
            // Case is ignored, so "automatic" parses the same as "Automatic". Enum.Parse throws
            // ArgumentException for an unknown name and ArgumentNullException for null.
            return (SessionSynchronizationModeXml)Enum.Parse(typeof(SessionSynchronizationModeXml), modeName, true);
        }

        /// <summary>
        /// Parses a synchronization mode name (ignoring case) into its client value.
        /// </summary>
        public static Garvatec.Server.Client.SessionSynchronizationMode FromSessionSynchronizationModeXml(string modeName)
        {
            // The client enum has aliases, so "Full" parses to the same value as "Automatic", and
            // "none" to the same value as Manual.
            return (Garvatec.Server.Client.SessionSynchronizationMode)Enum.Parse(typeof(Garvatec.Server.Client.SessionSynchronizationMode), modeName, true);
        }
    }
}
