using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The summary of a session.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public class SessionDetailXml
    {
        /// <summary>
        /// When the session started.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml startDt { get; set; }

        /// <summary>
        /// When the session ended or was last heard from.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml endDt { get; set; }

        /// <summary>
        /// When the session was added to the repository.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml addedDt { get; set; }

        /// <summary>
        /// When the session was last updated in the repository.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml updatedDt { get; set; }

        /// <summary>
        /// The application-defined properties of the session, or null when there are none.
        /// </summary>
        [XmlElement("property")]
        public SessionPropertyXml[] properties { get; set; }

        /// <summary>
        /// The product name.
        /// </summary>
        [XmlAttribute]
        public string productName { get; set; }

        /// <summary>
        /// The application name.
        /// </summary>
        [XmlAttribute]
        public string applicationName { get; set; }

        /// <summary>
        /// The environment name.
        /// </summary>
        [XmlAttribute]
        public string environmentName { get; set; }

        /// <summary>
        /// The promotion level name.
        /// </summary>
        [XmlAttribute]
        public string promotionLevelName { get; set; }

        /// <summary>
        /// The application version.
        /// </summary>
        [XmlAttribute]
        public string applicationVersion { get; set; }

        /// <summary>
        /// The kind of application.
        /// </summary>
        [XmlAttribute]
        public ApplicationTypeXml applicationType { get; set; }

        /// <summary>
        /// The application description.
        /// </summary>
        [XmlAttribute]
        public string applicationDescription { get; set; }

        /// <summary>
        /// The session caption.
        /// </summary>
        [XmlAttribute]
        public string caption { get; set; }

        /// <summary>
        /// The session status.
        /// </summary>
        [XmlAttribute]
        public SessionStatusXml status { get; set; }

        /// <summary>
        /// The caption of the time zone the session ran in.
        /// </summary>
        [XmlAttribute]
        public string timeZoneCaption { get; set; }

        /// <summary>
        /// The duration of the session in seconds.
        /// </summary>
        [XmlAttribute]
        public int durationSec { get; set; }

        /// <summary>
        /// The version of the agent that recorded the session.
        /// </summary>
        [XmlAttribute]
        public string agentVersion { get; set; }

        /// <summary>
        /// The user name.
        /// </summary>
        [XmlAttribute]
        public string userName { get; set; }

        /// <summary>
        /// The user's domain name.
        /// </summary>
        [XmlAttribute]
        public string userDomainName { get; set; }

        /// <summary>
        /// The computer's host name.
        /// </summary>
        [XmlAttribute]
        public string hostName { get; set; }

        /// <summary>
        /// The computer's DNS domain name.
        /// </summary>
        [XmlAttribute]
        public string dnsDomainName { get; set; }

        /// <summary>
        /// The number of log messages.
        /// </summary>
        [XmlAttribute]
        public int messageCount { get; set; }

        /// <summary>
        /// The number of critical log messages.
        /// </summary>
        [XmlAttribute]
        public int criticalMessageCount { get; set; }

        /// <summary>
        /// The number of error log messages.
        /// </summary>
        [XmlAttribute]
        public int errorMessageCount { get; set; }

        /// <summary>
        /// The number of warning log messages.
        /// </summary>
        [XmlAttribute]
        public int warningMessageCount { get; set; }

        /// <summary>
        /// The operating system platform code.
        /// </summary>
        [XmlAttribute]
        public int osPlatformCode { get; set; }

        /// <summary>
        /// The operating system version.
        /// </summary>
        [XmlAttribute]
        public string osVersion { get; set; }

        /// <summary>
        /// The operating system service pack.
        /// </summary>
        [XmlAttribute]
        public string osServicePack { get; set; }

        /// <summary>
        /// The operating system culture name.
        /// </summary>
        [XmlAttribute]
        public string osCultureName { get; set; }

        /// <summary>
        /// The operating system's processor architecture.
        /// </summary>
        [XmlAttribute]
        public ProcessorArchitectureXml osArchitecture { get; set; }

        /// <summary>
        /// The mode the computer started in.
        /// </summary>
        [XmlAttribute]
        public BootModeXml osBootMode { get; set; }

        /// <summary>
        /// The operating system suite mask.
        /// </summary>
        [XmlAttribute]
        public int osSuiteMaskCode { get; set; }

        /// <summary>
        /// The operating system product type.
        /// </summary>
        [XmlAttribute]
        public int osProductTypeCode { get; set; }

        /// <summary>
        /// The runtime version.
        /// </summary>
        [XmlAttribute]
        public string runtimeVersion { get; set; }

        /// <summary>
        /// The runtime's processor architecture.
        /// </summary>
        [XmlAttribute]
        public ProcessorArchitectureXml runtimeArchitecture { get; set; }

        /// <summary>
        /// The application's culture name.
        /// </summary>
        [XmlAttribute]
        public string currentCultureName { get; set; }

        /// <summary>
        /// The application's user interface culture name.
        /// </summary>
        [XmlAttribute]
        public string currentUiCultureName { get; set; }

        /// <summary>
        /// The computer's memory in megabytes.
        /// </summary>
        [XmlAttribute]
        public int memoryMb { get; set; }

        /// <summary>
        /// The number of processors.
        /// </summary>
        [XmlAttribute]
        public int processors { get; set; }

        /// <summary>
        /// The number of processor cores.
        /// </summary>
        [XmlAttribute]
        public int processorCores { get; set; }

        /// <summary>
        /// True when the application ran interactively.
        /// </summary>
        [XmlAttribute]
        public bool userInteractive { get; set; }

        /// <summary>
        /// True when the application ran in a terminal server session.
        /// </summary>
        [XmlAttribute]
        public bool terminalServer { get; set; }

        /// <summary>
        /// The screen width in pixels.
        /// </summary>
        [XmlAttribute]
        public int screenWidth { get; set; }

        /// <summary>
        /// The screen height in pixels.
        /// </summary>
        [XmlAttribute]
        public int screenHeight { get; set; }

        /// <summary>
        /// The screen color depth in bits.
        /// </summary>
        [XmlAttribute]
        public int colorDepth { get; set; }

        /// <summary>
        /// The command line the application was started with.
        /// </summary>
        [XmlAttribute]
        public string commandLine { get; set; }

        /// <summary>
        /// The user who last updated the session in the repository.
        /// </summary>
        [XmlAttribute]
        public string updateUser { get; set; }

        /// <summary>
        /// True when all of the session's data is present.
        /// </summary>
        [XmlAttribute]
        public bool isComplete { get; set; }

        /// <summary>
        /// True when the repository has processed the session.
        /// </summary>
        [XmlAttribute]
        public bool isProcessed { get; set; }

        /// <summary>
        /// True when the session's data file can be downloaded.
        /// </summary>
        [XmlAttribute]
        public bool fileAvailable { get; set; }

        /// <summary>
        /// The size of the session's data file in bytes.
        /// </summary>
        [XmlAttribute]
        public int fileSize { get; set; }
    }
}
