using System;
using System.Collections.Generic;

using Garvatec;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// The portion of the Session Entity that is likely to change (between Versions of a session)
    /// </summary>
    public class SessionDetail
    {
        /// <summary>
        /// The collections, timestamps and OperatingSystem start non-null, so a new detail can be
        /// filled in directly.
        /// </summary>
        public SessionDetail()
        {
            Session_Property = new HashSet<SessionProperty>();
            StartedOn = new DateOffset();
            EndedOn = new DateOffset();
            // OperatingSystem starts with a null Version, so rendering it as text throws until
            // Version is set.
            OperatingSystem = new OperatingSystem();
        }

        /// <summary>
        /// The unique ID for this session detail entity
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the application product from which this session was recorded.
        /// The combination of Product Name, Application Name, and Application Version specifies the entire package of application that was monitored with this session.
        /// </summary>
        public String ProductName { get; set; }

        /// <summary>
        /// The application product name from which this session was recorded.
        /// The combination of Product Name, Application Name, and Application Version specifies the entire package of application that was monitored with this session.
        /// </summary>
        public String ApplicationName { get; set; }

        /// <summary>
        /// The version of the application that this session was recorded from.
        /// The combination of Product Name, Application Name, and Application Version specifies the entire package of application that was monitored with this session.
        /// Though stored as a string, it will always represent a System.Version number and can be converted into a true Version instance.
        /// </summary>
        public String ApplicationVersion { get; set; }

        /// <summary>
        /// The application type describes how the application was being run.  Types include Unknown, Windows WPF, Windows Forms, Console, IIS, Service, and IIS Core.
        /// The value is unknown if the agent and version associated with this session did not record the application type.
        /// </summary>
        public Guid ApplicationTypeId { get; set; }

        /// <summary>
        /// The description of the application from which this session was recorded.
        /// </summary>
        public String ApplicationDescription { get; set; }

        /// <summary>
        /// A short caption that describes this session.
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// The latest status of this session.
        /// </summary>
        public Guid StatusId { get; set; }

        /// <summary>
        /// The time zone caption of the current zone of the machine that recorded this session.
        /// Within the analysis library this maps to a .NET TimeZoneInfo object.
        /// </summary>
        public String TimeZoneCaption { get; set; }

        /// <summary>
        /// The number of seconds in duration of the session (calculated).
        /// </summary>
        public int DurationSec { get; set; }

        /// <summary>
        /// The version of the Garvatec Agent that was used to record this session.
        /// </summary>
        public String AgentVersion { get; set; }

        /// <summary>
        /// The user name who was logged into the machine that created this session
        /// </summary>
        public String UserName { get; set; }

        /// <summary>
        /// The Windows domain the user was logged in under on the machine that created this session.
        /// If blank, the user is logged in to a local account.
        /// </summary>
        public String UserDomainName { get; set; }

        /// <summary>
        /// The host name of the machine that created this session.
        /// </summary>
        public String HostName { get; set; }

        /// <summary>
        /// The DNS domain of the machine that created this session.
        /// </summary>
        public String DnsDomainName { get; set; }

        /// <summary>
        /// The total count of all messages collected for this session
        /// </summary>
        public int MessageCount { get; set; }

        /// <summary>
        /// The count of all messages collected for this session with severity of Critical
        /// </summary>
        public int CriticalMessageCount { get; set; }

        /// <summary>
        /// The count of all messages collected for this session with severity of Error
        /// </summary>
        public int ErrorMessageCount { get; set; }

        /// <summary>
        /// The count of all messages collected for this session with severity of Warning
        /// </summary>
        public int WarningMessageCount { get; set; }

        /// <summary>
        /// The OS culture name.
        /// </summary>
        public String OsCultureName { get; set; }

        /// <summary>
        /// The operating system architecture of the machine that created this session.  Native .NET values are X86, X64, Ia64 (or Unknown) - the Vax and Other architecture values are added as well.
        /// </summary>
        public Guid OsArchitectureId { get; set; }

        /// <summary>
        /// The operating system boot mode of the machine that created this session.  Native Windows OSs will be either Normal or SafeMode, Vax OSs may also be Minimum, SafeMode, or SafeMode with Networking.
        /// </summary>
        public Guid OsBootModeId { get; set; }

        /// <summary>
        /// The version of the .NET runtime that was used to run the application that created this session.
        /// </summary>
        public String RuntimeVersion { get; set; }

        /// <summary>
        /// The runtime architecture of the .NET runtime that was used to run the application that created this session. Native .NET values are X86, X64, Ia64 (or Unknown) - the Vax and Other architecture values are added as well.
        /// </summary>
        public Guid RuntimeArchitectureId { get; set; }

        /// <summary>
        /// The culture name of the current culture of the application that created this session.
        /// </summary>
        public String CurrentCultureName { get; set; }

        /// <summary>
        /// The culture name of the current user interface culture of the application that created this session.
        /// </summary>
        public String CurrentUiCultureName { get; set; }

        /// <summary>
        /// The total physical memory in megabytes of the machine that created this session.
        /// </summary>
        public int MemoryMb { get; set; }

        /// <summary>
        /// The number of processors in the machine that created this session.
        /// </summary>
        public int Processors { get; set; }

        /// <summary>
        /// The number of processor cores in the machine that created this session.
        /// </summary>
        public int ProcessorCores { get; set; }

        /// <summary>
        /// True if the application was running in user interactive mode, false otherwise.
        /// </summary>
        public Boolean UserInteractive { get; set; }

        /// <summary>
        /// True if the application was running on a terminal server, false otherwise.
        /// </summary>
        public Boolean TerminalServer { get; set; }

        /// <summary>
        /// The number of pixels in the width of the main monitor of the client that created this session, if this was a user interactive application.
        /// </summary>
        public int ScreenWidth { get; set; }

        /// <summary>
        /// The number of pixels in the height of the main monitor of the client that created this session, if this was a user interactive application.
        /// </summary>
        public int ScreenHeight { get; set; }

        /// <summary>
        /// The BPP of the main monitor of the client that created this session, if this was a user interactive application.
        /// </summary>
        public int ColorDepth { get; set; }

        /// <summary>
        /// The entire command line that was used to start this process which created the session.
        /// </summary>
        public String CommandLine { get; set; }

        /// <summary>
        /// The time that this session was first started on
        /// </summary>
        public DateOffset StartedOn { get; set; }

        /// <summary>
        /// The time that this session ended on (or the last time there was any activity on the session).
        /// </summary>
        public DateOffset EndedOn { get; set; }

        /// <summary>
        /// If set, the name of the promotion level currently associated with this session.
        /// </summary>
        public String PromotionLevelName { get; set; }
        
        /// <summary>
        /// If set, the name of the environment currently associated with this session.
        /// </summary>
        public String EnvironmentName { get; set; }

        /// <summary>
        /// The operating system description of the operating system that this session was recorded upon.
        /// Though stored as a string, it will represent the OSVersionInfo object and can be converted into one.
        /// </summary>
        public OperatingSystem OperatingSystem { get; set; }

        /// <summary>
        /// The Application Type associated with this session (combination of OS and runtime information).
        /// </summary>
        public virtual ApplicationType ApplicationType { get; set; }

        /// <summary>
        /// The runtime architecture that was used to run the application session.  The Architectures table is just used to encode a TypeArchitecture enumeration value into the database.
        /// </summary>
        public virtual ProcessorArchitecture RuntimeArchitecture { get; set; }

        /// <summary>
        /// The operating system architecture that the application session ran on.  The Architectures table is just used to encode a TypeArchitecture enumeration value into the database.
        /// </summary>
        public virtual ProcessorArchitecture OperatingSystemArchitecture { get; set; }

        /// <summary>
        /// The session that this detail belongs to (one-to-one across versions)
        /// </summary>
        public virtual Session Session { get; set; }

        /// <summary>
        /// The categorization of this session, giving its application version, environment and
        /// promotion level.
        /// </summary>
        public virtual SessionCategorization Categorization { get; set; }

        /// <summary>
        /// A reference to the session analysis of this session (kept separate to optimize storage and optimize getting details without the analysis).
        /// Null if the session is new and has not been analyzed.
        /// </summary>
        public virtual SessionAnalysis SessionAnalysis { get; set; }
        
        /// <summary>
        /// The properties belonging to this session (version of the session detail).  These are here and not on the Session
        /// object because they are included in every version in case they changed between versions.
        /// </summary>
        public virtual ICollection<SessionProperty> Session_Property { get; set; }
    }
}
