using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// The summary of a session as a repository index stores it: a row of the Session table and one of Session_Details.
    /// </summary>
    /// <remarks>Times are shown in the time zone the user's <see cref="UserDataPreferences"/> choose. The session and its
    /// properties are loaded on first use through the derived class.</remarks>
    public abstract class ReadOnlySessionSummary : ISessionSummary, IDynamicData
    {
        private readonly object m_Lock = new object();
        private readonly DataRow m_DetailsRow;
        private readonly UserDataPreferences m_DataPreferences;
        private DataRow m_SessionRow;
        private Dictionary<string, string> m_Properties;

        /// <summary>
        /// Raised after the summary was updated from a newer row of the index.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates a summary from the index's rows for the session.
        /// </summary>
        /// <param name="sessionRow">The session's row of the Session table.</param>
        /// <param name="sessionDetailsRow">The session's row of the Session_Details table.</param>
        /// <param name="dataPreferences">How times are to be shown; null shows them in this computer's time zone.</param>
        protected ReadOnlySessionSummary(DataRow sessionRow, DataRow sessionDetailsRow, UserDataPreferences dataPreferences)
        {
            if (sessionRow == null)
            {
                throw new ArgumentNullException("sessionRow");
            }

            if (sessionDetailsRow == null)
            {
                throw new ArgumentNullException("sessionDetailsRow");
            }

            m_SessionRow = sessionRow;
            m_DetailsRow = sessionDetailsRow;
            m_DataPreferences = dataPreferences;
        }

        /// <summary>
        /// Takes a newer row of the Session table for this session.
        /// </summary>
        /// <param name="sessionRow">The new row.</param>
        /// <param name="deferNotification">True to leave raising the change to the caller (it returns true then).</param>
        /// <returns>True if the row changed and the change notice was left to the caller.</returns>
        public bool Update(DataRow sessionRow, bool deferNotification)
        {
            if (sessionRow == null)
            {
                throw new ArgumentNullException("sessionRow");
            }

            lock (m_Lock)
            {
                if (RowsEqual(m_SessionRow, sessionRow))
                {
                    return false;
                }

                m_SessionRow = sessionRow;
            }

            if (deferNotification)
            {
                return true;
            }

            OnPropertyChanged(string.Empty);
            return false;
        }

        /// <summary>
        /// Loads the complete session.
        /// </summary>
        public ISession Session()
        {
            return OnSessionLoad(Id);
        }

        #region Session row

        /// <summary>The unique id of the session.</summary>
        public Guid Id
        {
            get { return (Guid)SessionValue("Session_Id"); }
        }

        /// <summary>The product the session's application belongs to.</summary>
        public string Product
        {
            get { return SessionText("Product_Name"); }
        }

        /// <summary>The application that recorded the session.</summary>
        public string Application
        {
            get { return SessionText("Application_Name"); }
        }

        /// <summary>The version of the application.</summary>
        public Version ApplicationVersion
        {
            get { return ReadVersion(SessionText("Application_Version")); }
        }

        /// <summary>The description of the application.</summary>
        public string ApplicationDescription
        {
            get { return SessionText("Application_Description"); }
        }

        /// <summary>The environment the application ran in.</summary>
        public string Environment
        {
            get { return OptionalText("Environment_Name"); }
        }

        /// <summary>The promotion level of the application.</summary>
        public string PromotionLevel
        {
            get { return OptionalText("Promotion_Level_Name"); }
        }

        /// <summary>How the session ended, or that it is still running.</summary>
        public SessionStatus Status
        {
            get { return (SessionStatus)Enum.Parse(typeof(SessionStatus), SessionText("Status_Name"), true); }
        }

        /// <summary>When the session started, in the session's own time zone.</summary>
        public DateTimeOffset StartDateTime
        {
            get { return ReadTimestamp("Start_Dt", "Start_Dt_Offset"); }
        }

        /// <summary>When the session ended (or was last heard of), in the session's own time zone.</summary>
        public DateTimeOffset EndDateTime
        {
            get { return ReadTimestamp("End_Dt", "End_Dt_Offset"); }
        }

        /// <summary>The start time in the time zone the user chose.</summary>
        public DateTimeOffset DisplayStartDateTime
        {
            get { return ToDisplayTime(StartDateTime); }
        }

        /// <summary>The end time in the time zone the user chose.</summary>
        public DateTimeOffset DisplayEndDateTime
        {
            get { return ToDisplayTime(EndDateTime); }
        }

        /// <summary>When the session was added to the repository, in the time zone the user chose.</summary>
        public DateTimeOffset DisplayAddedDateTime
        {
            get { return ToDisplayTime(ReadTimestamp("Added_Dt", "Added_Dt_Offset")); }
        }

        /// <summary>How long the session ran.</summary>
        public TimeSpan Duration
        {
            get { return TimeSpan.FromSeconds((int)SessionValue("Duration_Sec")); }
        }

        /// <summary>The name of the time zone the session was recorded in.</summary>
        public string TimeZoneCaption
        {
            get { return SessionText("Time_Zone_Caption"); }
        }

        /// <summary>The version of the agent that recorded the session.</summary>
        public Version AgentVersion
        {
            get { return ReadVersion(SessionText("Agent_Version")); }
        }

        /// <summary>The number of messages in the session.</summary>
        public int MessageCount
        {
            get { return (int)SessionValue("Message_Count"); }
        }

        /// <summary>The number of critical messages in the session.</summary>
        public int CriticalCount
        {
            get { return (int)SessionValue("Critical_Message_Count"); }
        }

        /// <summary>The number of error messages in the session.</summary>
        public int ErrorCount
        {
            get { return (int)SessionValue("Error_Message_Count"); }
        }

        /// <summary>The number of warning messages in the session.</summary>
        public int WarningCount
        {
            get { return (int)SessionValue("Warning_Message_Count"); }
        }

        /// <summary>True if the user has not looked at the session yet.</summary>
        public bool IsNew
        {
            get { return (bool)SessionValue("Is_New"); }
        }

        /// <summary>True if the repository holds the session's data; rows of an index without that column describe stored sessions.</summary>
        public bool HasData
        {
            get
            {
                DataRow row = m_SessionRow;
                return (row.Table.Columns.Contains("Has_Data") == false) || (row["Has_Data"] == DBNull.Value) || (bool)row["Has_Data"];
            }
        }

        /// <summary>True if the repository holds all of the session.</summary>
        public bool IsComplete
        {
            get { return (bool)SessionValue("Is_Complete"); }
        }

        /// <summary>The name of the computer the session ran on.</summary>
        public string HostName
        {
            get { return SessionText("Host_Name"); }
        }

        /// <summary>The DNS domain of the computer the session ran on.</summary>
        public string DnsDomainName
        {
            get { return SessionText("DNS_Domain_Name"); }
        }

        /// <summary>The user with its domain (domain\user), or the user alone when there is no domain.</summary>
        public string FullyQualifiedUserName
        {
            get
            {
                string domain = SessionText("User_Domain_Name");
                string user = SessionText("User_Name");
                return string.IsNullOrEmpty(domain) ? user : domain + "\\" + user;
            }
        }

        #endregion

        #region Details row

        /// <summary>The application's command line.</summary>
        public string CommandLine
        {
            get { return DetailsText("Command_Line"); }
        }

        /// <summary>The application's culture.</summary>
        public string CurrentCultureName
        {
            get { return DetailsText("Current_Culture_Name"); }
        }

        /// <summary>The application's user-interface culture.</summary>
        public string CurrentUICultureName
        {
            get { return DetailsText("Current_UI_Culture_Name"); }
        }

        /// <summary>The culture of the operating system.</summary>
        public string OSCultureName
        {
            get { return DetailsText("OS_Culture_Name"); }
        }

        /// <summary>The family of the operating system.</summary>
        public string OSFamilyName
        {
            get { return OSInfo.FamilyName; }
        }

        /// <summary>The edition of the operating system.</summary>
        public string OSEditionName
        {
            get { return OSInfo.EditionName; }
        }

        /// <summary>The operating system's full name with its service pack.</summary>
        public string OSFullNameWithServicePack
        {
            get { return OSInfo.FullNameWithServicePack; }
        }

        /// <summary>The operating system's platform code.</summary>
        public int OSPlatformCode
        {
            get { return (int)DetailsValue("OS_Platform_Code"); }
        }

        /// <summary>The version of the operating system.</summary>
        public Version OSVersion
        {
            get { return ReadVersion(DetailsText("OS_Version")); }
        }

        /// <summary>The operating system's service pack.</summary>
        public string OSServicePack
        {
            get { return DetailsText("OS_Service_Pack"); }
        }

        /// <summary>The operating system's suite mask.</summary>
        public int OSSuiteMask
        {
            get { return (int)DetailsValue("OS_Suite_Mask_Code"); }
        }

        /// <summary>The operating system's product type.</summary>
        public int OSProductType
        {
            get { return (int)DetailsValue("OS_Product_Type_Code"); }
        }

        /// <summary>The processor architecture of the operating system.</summary>
        public ProcessorArchitecture OSArchitecture
        {
            get { return (ProcessorArchitecture)Enum.Parse(typeof(ProcessorArchitecture), DetailsText("OS_Architecture_Name"), true); }
        }

        /// <summary>How the operating system was started.</summary>
        public BootMode OSBootMode
        {
            get { return (BootMode)Enum.Parse(typeof(BootMode), DetailsText("OS_Boot_Mode_Name"), true); }
        }

        /// <summary>The version of the runtime.</summary>
        public Version RuntimeVersion
        {
            get { return ReadVersion(DetailsText("Runtime_Version")); }
        }

        /// <summary>The processor architecture the application ran as.</summary>
        public ProcessorArchitecture RuntimeArchitecture
        {
            get { return (ProcessorArchitecture)Enum.Parse(typeof(ProcessorArchitecture), DetailsText("Runtime_Architecture_Name"), true); }
        }

        /// <summary>The computer's memory in megabytes.</summary>
        public int MemoryMB
        {
            get { return (int)DetailsValue("Memory_MB"); }
        }

        /// <summary>The number of processors.</summary>
        public int Processors
        {
            get { return (int)DetailsValue("Processors"); }
        }

        /// <summary>The number of processor cores.</summary>
        public int ProcessorCores
        {
            get { return (int)DetailsValue("Processor_Cores"); }
        }

        /// <summary>True if the application ran with a user present.</summary>
        public bool UserInteractive
        {
            get { return (bool)DetailsValue("User_Interactive"); }
        }

        /// <summary>True if the application ran in a terminal server session.</summary>
        public bool TerminalServer
        {
            get { return (bool)DetailsValue("Terminal_Server"); }
        }

        /// <summary>The width of the screen in pixels.</summary>
        public int ScreenWidth
        {
            get { return (int)DetailsValue("Screen_Width"); }
        }

        /// <summary>The height of the screen in pixels.</summary>
        public int ScreenHeight
        {
            get { return (int)DetailsValue("Screen_Height"); }
        }

        /// <summary>The color depth of the screen.</summary>
        public int ColorDepth
        {
            get { return (int)DetailsValue("Color_Depth"); }
        }

        #endregion

        /// <summary>
        /// The session's properties, loaded on first use.
        /// </summary>
        public IDictionary<string, string> Properties
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_Properties == null)
                    {
                        Dictionary<string, string> properties = new Dictionary<string, string>();
                        OnPropertiesLoad(properties);
                        m_Properties = properties;
                    }

                    return m_Properties;
                }
            }
        }

        /// <summary>
        /// Fills in the session's properties; the base has none to add.
        /// </summary>
        protected virtual void OnPropertiesLoad(IDictionary<string, string> properties)
        {
        }

        /// <summary>
        /// Loads the complete session.
        /// </summary>
        protected abstract ISession OnSessionLoad(Guid id);

        /// <summary>
        /// Raises <see cref="PropertyChanged"/>.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private OSVersionInfo OSInfo
        {
            get { return new OSVersionInfo(OSPlatformCode, OSVersion, OSServicePack, OSSuiteMask, OSProductType); }
        }

        private object SessionValue(string column)
        {
            return m_SessionRow[column];
        }

        private string SessionText(string column)
        {
            object value = m_SessionRow[column];
            return (value == DBNull.Value) ? null : (string)value;
        }

        /// <summary>
        /// The index stores an absent environment or promotion level as an empty string; summaries give null for it.
        /// </summary>
        private string OptionalText(string column)
        {
            string value = SessionText(column);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private object DetailsValue(string column)
        {
            return m_DetailsRow[column];
        }

        private string DetailsText(string column)
        {
            object value = m_DetailsRow[column];
            return (value == DBNull.Value) ? null : (string)value;
        }

        /// <summary>
        /// Reads a timestamp the index stores as a UTC time and the minutes of its offset.
        /// </summary>
        private DateTimeOffset ReadTimestamp(string dateTimeColumn, string offsetColumn)
        {
            DataRow row = m_SessionRow;
            DateTime utcDateTime = DateTime.SpecifyKind((DateTime)row[dateTimeColumn], DateTimeKind.Utc);
            return new DateTimeOffset(utcDateTime).ToOffset(TimeSpan.FromMinutes((int)row[offsetColumn]));
        }

        private DateTimeOffset ToDisplayTime(DateTimeOffset value)
        {
            TimeZonePreference preference = (m_DataPreferences == null) ? TimeZonePreference.DisplayClientTimeZone : m_DataPreferences.DisplayTimeOption;
            switch (preference)
            {
                case TimeZonePreference.DisplaySourceTimeZone:
                    return value;
                case TimeZonePreference.ExplicitTimeZone:
                    TimeZoneInfo zone = m_DataPreferences.DisplayTimeZone;
                    return (zone == null) ? value.ToLocalTime() : TimeZoneInfo.ConvertTime(value, zone);
                default:
                    return value.ToLocalTime();
            }
        }

        private static Version ReadVersion(string text)
        {
            Version version;
            return Version.TryParse(text, out version) ? version : null;
        }

        private static bool RowsEqual(DataRow left, DataRow right)
        {
            if (left.ItemArray.Length != right.ItemArray.Length)
            {
                return false;
            }

            for (int index = 0; index < left.ItemArray.Length; index++)
            {
                if (Equals(left[index], right[index]) == false)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
