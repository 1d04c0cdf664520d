using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The summary of one session, taken from the header of its latest file.
    /// </summary>
    public class SessionSummary : ISessionSummary
    {
        private readonly object m_Lock = new object();
        private SessionHeader m_Header;
        private OSVersionInfo m_OSVersionInfo;
        private Session m_Session;
        private bool m_IsNew;
        private DateTimeOffset? m_AddedDateTime;

        /// <summary>
        /// Raised when a value of the summary changes, e.g. when a later file of the session is read.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates the summary of the session whose header is given.
        /// </summary>
        public SessionSummary(SessionHeader header)
        {
            if (header == null)
            {
                throw new ArgumentNullException("header");
            }

            m_Header = header;
        }

        /// <summary>
        /// Creates the summary of a session read from files.
        /// </summary>
        internal SessionSummary(SessionHeader header, Session session)
            : this(header)
        {
            m_Session = session;
        }

        /// <summary>The session's unique id.</summary>
        public Guid Id
        {
            get { return Header.Id; }
        }

        /// <summary>The product the recording program belongs to.</summary>
        public string Product
        {
            get { return Header.Product; }
        }

        /// <summary>The recording program's name within its product.</summary>
        public string Application
        {
            get { return Header.Application; }
        }

        /// <summary>The version of the recording program.</summary>
        public Version ApplicationVersion
        {
            get { return Header.ApplicationVersion; }
        }

        /// <summary>A description of the recording program.</summary>
        public string ApplicationDescription
        {
            get { return Header.ApplicationDescription; }
        }

        /// <summary>The kind of program that recorded the session.</summary>
        public ApplicationType ApplicationType
        {
            get { return Header.ApplicationType; }
        }

        /// <summary>The environment the program ran in.</summary>
        public string Environment
        {
            get { return Header.Environment; }
        }

        /// <summary>The promotion level the program ran at.</summary>
        public string PromotionLevel
        {
            get { return Header.PromotionLevel; }
        }

        /// <summary>A caption for the session.</summary>
        public string Caption
        {
            get { return Header.Caption; }
        }

        /// <summary>How the session ended, or that it is still running.</summary>
        public SessionStatus Status
        {
            get { return Header.Status; }
        }

        /// <summary>When the session started.</summary>
        public DateTimeOffset StartDateTime
        {
            get { return Header.StartDateTime; }
        }

        /// <summary>When the session last recorded something, or ended.</summary>
        public DateTimeOffset EndDateTime
        {
            get { return Header.EndDateTime; }
        }

        /// <summary>The start time to show a user.</summary>
        public DateTimeOffset DisplayStartDateTime
        {
            get { return Header.StartDateTime; }
        }

        /// <summary>The end time to show a user.</summary>
        public DateTimeOffset DisplayEndDateTime
        {
            get { return Header.EndDateTime; }
        }

        /// <summary>
        /// When the session was added to the repository that holds it; until a repository says so,
        /// the time the session last recorded something.
        /// </summary>
        public DateTimeOffset DisplayAddedDateTime
        {
            get { return m_AddedDateTime ?? Header.EndDateTime; }
            set
            {
                m_AddedDateTime = value;
                OnPropertyChanged("DisplayAddedDateTime");
            }
        }

        /// <summary>How long the session ran.</summary>
        public TimeSpan Duration
        {
            get { return Header.Duration; }
        }

        /// <summary>
        /// How long the session ran, as hh:mm:ss, or dd:hh:mm:ss from a full day on, whole seconds only,
        /// the way the session lists show durations.
        /// </summary>
        public string DurationShort
        {
            get
            {
                TimeSpan duration = Duration;
                if (duration.Days > 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}:{3:00}", duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
                }

                return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", duration.Hours, duration.Minutes, duration.Seconds);
            }
        }

        /// <summary>The name of the time zone the session was recorded in.</summary>
        public string TimeZoneCaption
        {
            get { return Header.TimeZoneCaption; }
        }

        /// <summary>The version of the agent that wrote the session.</summary>
        public Version AgentVersion
        {
            get { return Header.AgentVersion; }
        }

        /// <summary>The number of messages the session recorded.</summary>
        public int MessageCount
        {
            get { return Header.MessageCount; }
        }

        /// <summary>The number of critical messages.</summary>
        public int CriticalCount
        {
            get { return Header.CriticalCount; }
        }

        /// <summary>The number of error messages.</summary>
        public int ErrorCount
        {
            get { return Header.ErrorCount; }
        }

        /// <summary>The number of warning messages.</summary>
        public int WarningCount
        {
            get { return Header.WarningCount; }
        }

        /// <summary>True for a session the user has not looked at yet.</summary>
        public bool IsNew
        {
            get { return m_IsNew; }
            set
            {
                if (m_IsNew != value)
                {
                    m_IsNew = value;
                    OnPropertyChanged("IsNew");
                }
            }
        }

        /// <summary>True when the session's data, not only its summary, is at hand.</summary>
        public bool HasData
        {
            get { return m_Session != null; }
        }

        /// <summary>True when the session's final file has been read.</summary>
        public bool IsComplete
        {
            get { return Header.IsLastFile; }
        }

        /// <summary>The user the program ran as.</summary>
        public string UserName
        {
            get { return Header.UserName; }
        }

        /// <summary>The domain of the user the program ran as.</summary>
        public string UserDomainName
        {
            get { return Header.UserDomainName; }
        }

        /// <summary>The user the program ran as, with its domain.</summary>
        public string FullyQualifiedUserName
        {
            get { return Header.FullyQualifiedUserName; }
        }

        /// <summary>The name of the computer the session ran on.</summary>
        public string HostName
        {
            get { return Header.HostName; }
        }

        /// <summary>The DNS domain of the computer the session ran on.</summary>
        public string DnsDomainName
        {
            get { return Header.DnsDomainName; }
        }

        /// <summary>The command line the program was started with.</summary>
        public string CommandLine
        {
            get { return Header.CommandLine; }
        }

        /// <summary>The program's culture.</summary>
        public string CurrentCultureName
        {
            get { return Header.CurrentCultureName; }
        }

        /// <summary>The program's user-interface culture.</summary>
        public string CurrentUICultureName
        {
            get { return Header.CurrentUICultureName; }
        }

        /// <summary>The operating system's culture.</summary>
        public string OSCultureName
        {
            get { return Header.OSCultureName; }
        }

        /// <summary>The family of the operating system.</summary>
        public string OSFamilyName
        {
            get { return OSVersionInfo.FamilyName; }
        }

        /// <summary>The edition of the operating system.</summary>
        public string OSEditionName
        {
            get { return OSVersionInfo.EditionName; }
        }

        /// <summary>The operating system's full name with its service pack.</summary>
        public string OSFullNameWithServicePack
        {
            get { return OSVersionInfo.FullNameWithServicePack; }
        }

        /// <summary>The operating system's platform code.</summary>
        public int OSPlatformCode
        {
            get { return Header.OSPlatformCode; }
        }

        /// <summary>The operating system's version.</summary>
        public Version OSVersion
        {
            get { return Header.OSVersion; }
        }

        /// <summary>The operating system's service pack.</summary>
        public string OSServicePack
        {
            get { return Header.OSServicePack; }
        }

        /// <summary>The operating system's suite mask.</summary>
        public int OSSuiteMask
        {
            get { return Header.OSSuiteMask; }
        }

        /// <summary>The operating system's product type.</summary>
        public int OSProductType
        {
            get { return Header.OSProductType; }
        }

        /// <summary>The processor architecture of the operating system.</summary>
        public ProcessorArchitecture OSArchitecture
        {
            get { return Header.OSArchitecture; }
        }

        /// <summary>The boot mode of the operating system.</summary>
        public BootMode OSBootMode
        {
            get { return Header.OSBootMode; }
        }

        /// <summary>The version of the runtime the program ran on.</summary>
        public Version RuntimeVersion
        {
            get { return Header.RuntimeVersion; }
        }

        /// <summary>The processor architecture of the program's process.</summary>
        public ProcessorArchitecture RuntimeArchitecture
        {
            get { return Header.RuntimeArchitecture; }
        }

        /// <summary>The computer's memory in megabytes.</summary>
        public int MemoryMB
        {
            get { return Header.MemoryMB; }
        }

        /// <summary>The number of processors.</summary>
        public int Processors
        {
            get { return Header.Processors; }
        }

        /// <summary>The number of processor cores.</summary>
        public int ProcessorCores
        {
            get { return Header.ProcessorCores; }
        }

        /// <summary>True when a user could interact with the program.</summary>
        public bool UserInteractive
        {
            get { return Header.UserInteractive; }
        }

        /// <summary>True when the program ran in a terminal-server session.</summary>
        public bool TerminalServer
        {
            get { return Header.TerminalServer; }
        }

        /// <summary>The width of the primary screen in pixels.</summary>
        public int ScreenWidth
        {
            get { return Header.ScreenWidth; }
        }

        /// <summary>The height of the primary screen in pixels.</summary>
        public int ScreenHeight
        {
            get { return Header.ScreenHeight; }
        }

        /// <summary>The colour depth of the primary screen in bits.</summary>
        public int ColorDepth
        {
            get { return Header.ColorDepth; }
        }

        /// <summary>The properties the program recorded for the session.</summary>
        public IDictionary<string, string> Properties
        {
            get { return Header.Properties; }
        }

        /// <summary>
        /// The session this summary belongs to, or null when only the summary is at hand.
        /// </summary>
        public ISession Session()
        {
            return m_Session;
        }

        /// <summary>
        /// The header the summary currently reflects.
        /// </summary>
        internal SessionHeader Header
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Header;
                }
            }
        }

        /// <summary>
        /// Takes the values of a later header of the same session and tells listeners that the summary changed.
        /// </summary>
        internal void Update(SessionHeader header)
        {
            lock (m_Lock)
            {
                m_Header = header;
                m_OSVersionInfo = null;
            }

            OnPropertyChanged(null);
        }

        private OSVersionInfo OSVersionInfo
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_OSVersionInfo == null)
                    {
                        m_OSVersionInfo = new OSVersionInfo(m_Header.OSPlatformCode, m_Header.OSVersion, m_Header.OSServicePack, m_Header.OSSuiteMask, m_Header.OSProductType);
                    }

                    return m_OSVersionInfo;
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
