using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using Garvatec.Monitor;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// The status of a database: Unknown, Inaccessible, New, Exists
    /// </summary>
    public enum DatabaseStatus
    {
        /// <summary>
        /// Not yet evaluated.
        /// </summary>
        Unknown,
        /// <summary>
        /// Database appears to be inaccessible (may be locked).
        /// </summary>
        Inaccessible,
        /// <summary>
        /// Database doesn't appear to exist (or no access to the folder).
        /// </summary>
        New,
        /// <summary>
        /// Validated that the folder exists.
        /// </summary>
        Exists = 4,
        /// <summary>
        /// Connected to the database (the name the Server Admin uses for Exists).
        /// </summary>
        Connected = Exists,
    }

    /// <summary>
    /// Interface for persistent repositories such as file or database repositories.
    /// </summary>
    public interface IPersistentRepository : IAnalystRepository, ISessionStore, IDisposable
    {
        #region Events
        /// <summary>
        /// The start of a database upgrade operation.
        /// </summary>
        event EventHandler UpgradeStart;

        /// <summary>
        /// The end (either success or failure) of a database upgrade operation.
        /// </summary>
        event DatabaseUpgradeEventHandler UpgradeEnd;

        #endregion
        #region Properties

        /// <summary>
        /// A user-assigned display name for this repository.
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// A user-assigned description for this repository.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Initialize the repository and load the cached index.
        /// </summary>
        void Initialize();

        /// <summary>
        /// A collection of all folders contained in this repository.
        /// </summary>
        RepositoryFolderCollection Folders { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Adds a session to this repository. The session be be copied to the local repository if
        /// it isn't already present.
        /// </summary>
        void AddSession(Session item);

        /// <summary>
        /// Adds a session to this repository's list of recently subscribed sessions if it isn't 
        /// already present.
        /// </summary>
        void AddRecentSession(Guid sessionId);

        /// <summary>
        /// Merges all the sessions into the repository.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="fileOrFolderPath">The file or folder to be merged</param>
        void Merge(ProgressMonitorStack progressMonitors, string fileOrFolderPath);

        /// <summary>
        /// Merges all the sessions into the repository.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="fileOrFolderPath">The file or folder to be merged</param>
        /// <param name="destinationFolder"></param>
        void Merge(ProgressMonitorStack progressMonitors, string fileOrFolderPath, RepositoryFolder destinationFolder);

        /// <summary>
        /// Merges all the sessions found in the specified local folder path into the repository.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="path">The path to the folder containing the session files to be merged</param>
        void MergeFolder(ProgressMonitorStack progressMonitors, string path);

        /// <summary>
        /// Merges all the sessions found in the specified local folder path into the repository.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="path">The path to the folder containing the session files to be merged</param>
        /// <param name="destinationFolder">The folder in the repository to be merged into</param>
        void MergeFolder(ProgressMonitorStack progressMonitors, string path, RepositoryFolder destinationFolder);

        /// <summary>
        /// Merges the specified file into the repository.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="filePath">The path of the session file to be merged.</param>
        void MergeFile(ProgressMonitorStack progressMonitors, string filePath);

        /// <summary>
        /// Merges the specified file into the repository.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="filePath">The path of the session file to be merged.</param>
        /// <param name="destinationFolder">The folder in the repository to be merged into</param>
        void MergeFile(ProgressMonitorStack progressMonitors, string filePath, RepositoryFolder destinationFolder);

        /// <summary>
        /// Performs the operation defined in the specified repository copy link.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="link">The repository link that defines the copy/move operation to be performed</param>
        void PerformCopy(ProgressMonitorStack progressMonitors, RepositoryCopyLink link);

        /// <summary>
        /// Performs the operation defined in the specified repository copy link into the specified destination folder in this repository.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="link">The repository link that defines the copy/move operation to be performed</param>
        /// <param name="destinationFolder"></param>
        void PerformCopy(ProgressMonitorStack progressMonitors, RepositoryCopyLink link, RepositoryFolder destinationFolder);

        /// <summary>
        /// Performs the operation defined in the specified repository copy link.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="link">The repository link that defines the copy/move operation to be performed</param>
        void PerformMove(ProgressMonitorStack progressMonitors, RepositoryCopyLink link);

        /// <summary>
        /// Performs the operation defined in the specified repository copy link into the specified destination folder in this repository.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="link">The repository link that defines the copy/move operation to be performed</param>
        /// <param name="destinationFolder"></param>
        void PerformMove(ProgressMonitorStack progressMonitors, RepositoryCopyLink link, RepositoryFolder destinationFolder);

        /// <summary>
        /// Returns a specific folder from this repository.
        /// </summary>
        /// <param name="folderId">The ID of the folder to get.</param>
        /// <returns>The instance of the folder that matches the ID.</returns>
        RepositoryFolder GetFolder(Guid folderId);

        /// <summary>
        /// Gets the description data for the specified session.
        /// </summary>
        /// <param name="sessionId">The ID of the session to retrieve</param>
        /// <param name="productName">The product name associated with this session</param>
        /// <param name="applicationName">The system string name of the application</param>
        /// <param name="environmentName">The name of the environment the application ran in (Development, Staging, Production, etc)</param>
        /// <param name="promotionLevelName">The name of the application promotion level for this execution (Experimental, Alpha, Beta, etc)</param>
        /// <param name="applicationType">The type of application (Unknown, Console, WindowsForms, Service, etc)</param>
        /// <param name="applicationDescription">The user-defined description of the application</param>
        /// <param name="applicationVersion">The version number of the application</param>
        /// <param name="caption">The friendly caption to display for the session.</param>
        /// <param name="status">A status indicator for this session.</param>
        /// <param name="timeZoneCaption">A caption indicating the local timezone the date and time represent.</param>
        /// <param name="startDateTime"></param>
        /// <param name="endDateTime"></param>
        /// <param name="durationSec">The length of time this session ran.</param>
        /// <param name="agentVersion"></param>
        /// <param name="userName"></param>
        /// <param name="userDomainName"></param>
        /// <param name="hostName"></param>
        /// <param name="DnsDomainName"></param>
        /// <param name="isNew">True if this session hasn't been reviewed by the current user</param>
        /// <param name="isComplete">True if this session completed gracefully, false if the application didn't shutdown</param>
        /// <param name="hasData">True when the binary session data file is available in the repository and fragment count &gt; 0</param>
        /// <param name="messageCount">The number of messages available in the session.</param>
        /// <param name="criticalMessageCount">The number of critical messages available in the session.  This is a member of messageCount</param>
        /// <param name="errorMessageCount">The number of error messages available in the session.  This is a member of messageCount</param>
        /// <param name="warningMessageCount">The number of warning messages available in the session.  This is a member of messageCount</param>
        /// <param name="addedDateTime">The local timestamp for when this session was added.</param>
        /// <param name="updatedDateTime">The local timestamp for when this session was last updated.</param>
        /// <param name="updateUser">The friendly name of the user who last updated this session (if recorded).</param>
        void GetSession(Guid sessionId, out String productName, out String applicationName, out String environmentName,
                        out String promotionLevelName, out ApplicationType applicationType,
                        out String applicationDescription, out Version applicationVersion, out string caption,
                        out SessionStatus status, out string timeZoneCaption, out DateTimeOffset startDateTime,
                        out DateTimeOffset endDateTime, out int durationSec, out Version agentVersion,
                        out String userName, out String userDomainName, out string hostName, out string DnsDomainName,
                        out bool isNew, out bool isComplete, out bool hasData, out int messageCount,
                        out int criticalMessageCount, out int errorMessageCount, out int warningMessageCount,
            out DateTimeOffset addedDateTime, out DateTimeOffset updatedDateTime, out string updateUser);

        /// <summary>
        /// Gets the detailed description for the specified session.
        /// </summary>
        /// <param name="sessionId">The ID of the session to retrieve</param>
        /// <param name="OsPlatformCode">The OS platform code from the operating system details.</param>
        /// <param name="OsVersion">The OS version from the operating system details.</param>
        /// <param name="OsServicePack">The OS Service Pack version.</param>
        /// <param name="OsCultureName">The OS culture/locale. In BCP-47 format.</param>
        /// <param name="OsArchitecture">The OS processor architecture.</param>
        /// <param name="OsBootMode">The OS boot mode.</param>
        /// <param name="OsSuiteMaskCode">A bitmask of OS suites installed.</param>
        /// <param name="OsProductTypeCode">The type of OS.</param>
        /// <param name="runtimeVersion">The version of the application runtime.</param>
        /// <param name="runtimeArchitecture">The runtime's view of the processor architecture.  Will match OS architecture unless WOW64.</param>
        /// <param name="currentCultureName">The current culture of the user.</param>
        /// <param name="currentUICultureName">The current culture of the user interface.</param>
        /// <param name="memoryMb">The amount of memory on the system.</param>
        /// <param name="processors">The number of processors on the system.</param>
        /// <param name="processorCores">The number of processor cores in each processor.</param>
        /// <param name="userInteractive">True if the machine is able to present user-interface items (such as windows) to the user</param>
        /// <param name="terminalServer">True if this system is a terminal server running within a user session (such as RDP connection)</param>
        /// <param name="screenWidth">The horizontal resolution of the screen</param>
        /// <param name="screenHeight">The vertical resolution of the screen</param>
        /// <param name="colorDepth">The number of color bits supported by the screen such as 16, 24, 32</param>
        /// <param name="commandLine">The command line used to invoke the program.</param>
        void GetSessionDetails(Guid sessionId, out int OsPlatformCode, out Version OsVersion, out String OsServicePack,
            out String OsCultureName, out ProcessorArchitecture OsArchitecture, out BootMode OsBootMode,
            out int OsSuiteMaskCode, out int OsProductTypeCode, out Version runtimeVersion,
            out ProcessorArchitecture runtimeArchitecture, out String currentCultureName, out String currentUICultureName,
            out int memoryMb, out int processors, out int processorCores, out bool userInteractive,
            out bool terminalServer, out int screenWidth, out int screenHeight, out int colorDepth,
            out String commandLine);

        /// <summary>
        /// Gets the custom properties for the specified session. Returns dataset with two tables:
        /// 
        /// One named "ERROR" and the other named with the name of the table requested.
        /// 
        /// "ERROR" table contains two columns:
        ///     "Procedure", which represents the stored procedure that failed
        ///     "Message", which represents the exception that was thrown as a result of stored procdure execution.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        DataSet GetSessionProperties(Guid sessionId);

        /// <summary>
        /// The list of sessions in the repository
        /// </summary>
        /// <returns></returns>
        DataSet GetSessions();

        /// <summary>
        /// The list of sessions in the repository, including session details.
        /// </summary>
        /// <returns></returns>
        DataSet GetSessionsDetails();

        /// <summary>
        /// Returns the number of sessions, problem sessions, files, and byte characteristics of this item.
        /// </summary>
        /// <param name="sessions">The number of sessions in this item.</param>
        /// <param name="problemSessions">The number of sessions in this item with errors or warnings</param>
        /// <param name="files"></param>
        /// <param name="fileBytes"></param>
        void GetStats(out int sessions, out int problemSessions, out int files, out long fileBytes);


        /// <summary>
        /// Returns the list of sessions relevant to the specified folder.
        /// </summary>
        IList<Guid> GetSessionsByFolder(Guid folderId, bool recursive);

        /// <summary>
        /// Returns data about the log messages in all sessions, ordered by category.
        /// </summary>
        DataSet GetSessionsLogMessagesByCategory();

        /// <summary>
        /// Returns data about the log messages in all sessions, ordered by class name.
        /// </summary>
        DataSet GetSessionsLogMessagesByClass();

        /// <summary>
        /// Returns data about the log messages in the specified session, ordered by category.
        /// </summary>
        DataSet GetSessionLogMessagesByCategory(Guid sessionId);

        /// <summary>
        /// Returns data about the log messages in the specified session, ordered by class.
        /// </summary>
        DataSet GetSessionLogMessagesByClass(Guid sessionId);


        /// <summary>
        /// Returns a data-set with the IDs and names of the sessions that are computed dynamically based
        /// on subscriptions.  This is used to update the folder content when sessions arrive or depart.
        /// The format of the returned DataSet is as follows:
        /// 
        /// Table1: ProductList (Columns: Product)
        /// Table2: ApplicationList (Columns: Application)
        /// Table3: HostnameList (Columns: Hostname)
        /// Table4: SessionStatusFlags (Columns: StatusId, Name, Description)
        /// Table5: SubscriptionList (Columns: SubscriptionId, EnabledFlag, StatusId, Expiration)
        /// Table6: SubscribedSessions (Columns: Session_Id, StatusFlags = 0=Ready,1=Disabled,2=Expired, 3=NotAuthenticated)
        /// </summary>
        DataSet GetRecentSessions();

        /// <summary>
        /// Creates a copy link based on the repository root folder.
        /// </summary>
        /// <returns></returns>
        RepositoryCopyLink CreateCopyLink(RepositoryFolder folder);

        /// <summary>
        /// Creates a copy/link for the current repository based on the specified sessions.
        /// </summary>
        /// <param name="folderIds"></param>
        /// <param name="sessionIds"></param>
        /// <returns></returns>
        RepositoryCopyLink CreateCopyLink(Guid[] folderIds, Guid[] sessionIds);

        /// <summary>
        /// The list of folders from the root down the tree to the selected folder (only the ID and Name columns)
        /// </summary>
        /// <returns></returns>
        DataSet GetFolderPath(Guid folderId);

        /// <summary>
        /// Returns a dataset with a list of StatusIds and Descriptions that represent the various session statuses.
        /// </summary>
        /// <returns></returns>
        DataSet GetSessionStatuses();


        /// <summary>
        /// Initializes the repository to use a new data provider.
        /// </summary>
        /// <param name="newProvider">The new data provider to initialize the repository with. This repository
        /// must be of a type that the repository is prepared to use.</param>
        void InitializeDataProvider(IRepositoryDataProvider newProvider);

        /// <summary>
        /// Removes the specified session from the repository index. For dynamic folders (and subscribed sessions) the session
        /// WILL be recreated the next time the repository is loaded.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="sessionId">The <see cref="Guid"/> of the session to remove</param>
        /// <param name="folderId">The <see cref="Guid"/> of the folder containing the session. (All sessions are removed in dynamic folders).</param>
        /// <returns>True if the session is found and is deleted</returns>
        bool Remove(ProgressMonitorStack progressMonitors, Guid sessionId, Guid folderId);

        /// <summary>
        /// Removes the specified sessions from the repository index. For dynamic folders (and subscribed sessions) the sessions
        /// WILL be recreated the next time the repository is loaded.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="sessionIds">A list of <see cref="Guid"/>s identifying the sessions to remove</param>
        /// <param name="folderId">The <see cref="Guid"/> of the folder containing the session. (All sessions are removed in dynamic folders).</param>
        /// <returns>True if at least one session is found and is deleted</returns>
        bool Remove(ProgressMonitorStack progressMonitors, IList<Guid> sessionIds, Guid folderId);


        /// <summary>
        /// Set the session(s) to a completed state.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="sessionIds">A list of <see cref="Guid"/>s identifying the sessions to adjust</param>
        /// <param name="isComplete">True if the sessions should be marked complete. False if they shouldn't</param>
        /// <returns>True if at least one session's state was changed.</returns>
        bool SetSessionsComplete(ProgressMonitorStack progressMonitors, IList<Guid> sessionIds, bool isComplete);

        #endregion

        #region Properties

        /// <summary>
        /// Determines the version of the index which we've identified.
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// Flag indicating whether or not this instance of the repository has been disposed.
        /// </summary>
        bool IsDisposed { get; }

        #endregion
    }
}
