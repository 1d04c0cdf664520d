using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Garvatec.Analyst;
using Garvatec.Analyst.Metrics;
using Garvatec.Data.Internal;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using ApplicationType = Garvatec.Analyst.Data.ApplicationType;
using SessionStatus = Garvatec.Analyst.Data.SessionStatus;
using ILogMessage = Garvatec.Analyst.Data.ILogMessage;

namespace Garvatec.Data
{
  /// <summary>
  /// Manages the index database where session index records are stored.
  /// </summary>
  public class IndexManager : RelationalStoreBase, IDatabaseFactory
  {
    private readonly PathType m_IndexType;
    private readonly string m_DatabasePath;
    private Guid m_UserId;

    #region Constructors

    /// <summary>
    /// Creates a new instance of the index manager, automatically finding the best repository Path to manage the
    /// database.
    /// </summary>
    public IndexManager(bool loggingEnabled)
      : this(PathType.UserRepository, loggingEnabled)
    {  }

    /// <summary>
    /// Creates a new instance of the index manager at the specific repository path.
    /// </summary>
    public IndexManager(string repositoryPath, bool loggingEnabled)
      : this(PathType.UserRepository, repositoryPath, loggingEnabled)
    { }

    /// <summary>
    /// Creates a new instance of the index manager in the specified path.
    /// </summary>
    public IndexManager(PathType indexType, bool loggingEnabled)
      :this(indexType, PathManager.FindBestPath(indexType), loggingEnabled)
    {  }
    
    /// <summary>
    /// Creates a new instance of the index manager.
    /// </summary>
    public IndexManager(PathType indexType, string path, bool loggingEnabled)
      : base(GetProviderSettings(path), loggingEnabled)
    {
      m_IndexType = indexType;
      m_DatabasePath = path;
    }

    #endregion

    #region IDatabaseFactory Members

    void IDatabaseFactory.Create(DatabaseProviderBase provider, DatabaseProviderSettingsBase providerSettings)
    {
      VistaDBDatabaseProviderSettings vistaProviderSettings = providerSettings as VistaDBDatabaseProviderSettings;
      if (vistaProviderSettings != null)
      {
        CreateDatabase(vistaProviderSettings);
      }
      else
      {
        throw new NotSupportedException("It isn't possible to create a database of type " + providerSettings.GetType().Name + " for this relational store.");
      }
    }

    DatabaseUpgradeManagerBase IDatabaseFactory.UpgradeManager(DatabaseProviderSettingsBase providerSettings, DatabaseBase database)
    {
      return new IndexDatabaseUpgradeManager(database.Provider);
    }

    #endregion

    /// <summary>
    /// The base path type of the index (for multi-path configurations, i.e. ServerSynthesis)
    /// </summary>
    public PathType IndexType 
    {
      get { return m_IndexType; }
    }

    public string DatabasePath
    {
      get { return m_DatabasePath; }
    }

    /// <summary>
    /// Gets a raw stream that contains the full contents of the database file.  This can be written to persist, backup, or recover the database.
    /// </summary>
    /// <returns>Returns a System.IO.Stream object that can be used to read the database.</returns>
    /// <remarks>The caller of this method is responsible for disposing the stream when it is done using it.</remarks>
    public Stream Copy()
    {
      VistaDBDatabaseProvider vistaProvider = (VistaDBDatabaseProvider)Database.Provider;
      return vistaProvider.Copy();
    }

    /// <summary>
    /// Returns an enumeration of objects representing all the folders in the database.
    /// </summary>
    /// <param name="parentFolderId">The parent folder within which to scan, or null to list only the root folders.</param>
    /// <returns>Returns an enumeration of objects with each object representing a folder.</returns>
    public System.Data.DataSet GetFolders(Guid? parentFolderId)
    {
      return Database.FoldersGet(parentFolderId);
    }

    /// <summary>
    /// Gets the full path with all the folders to navigate from the root of the repository to this folder 
    /// in a single DataSet that can be obtained in a single DB query. Names will be delimited by backslashes.
    /// </summary>
    /// <param name="folderId">The id of the current folder.</param>
    /// <returns>Returns the path as a single DataSet which can be iterated in a single query.</returns>
    public System.Data.DataSet GetFolderPath(Guid folderId)
    {
      return Database.FolderGetPath(folderId);
    }

    public bool FolderRemove(Guid folderId)
    {
      return Database.FolderRemove(folderId);
    }

    /// <summary>
    /// Returns an enumeration with Id and DateTime fields for all the sessions in this database.
    /// </summary>
    public System.Data.DataSet GetSessionIds()
    {
      return Database.SessionIdsGet();
    }

    /// <summary>
    /// Returns an enumeration representing all the sessions in the database (no details)
    /// </summary>
    public System.Data.DataSet GetSessions()
    {
      return Database.SessionsGet();
    }

    public System.Data.DataSet GetSessionsDetails()
    {
      return Database.SessionDetailsesGet();
    }

    /// <summary>
    /// Returns an enumeration of Id, Folder Id and Session Id for all the sessions within a specific folder.
    /// </summary>
    /// <param name="folderId">The specific folder to return.</param>
    /// <param name="recursive">Include all sessions across all child folders</param>
    public IList<Guid> GetSessionsByFolder(Guid folderId, bool recursive)
    {
      // Both queries are read through the "Session_Id" column of their first table.
      using (System.Data.DataSet results = recursive ? Database.SessionIdsGetByFolderRecursive(folderId) : Database.SessionIdsGetByFolder(folderId))
      {
        System.Data.DataTable table = results.Tables[0];
        System.Data.DataColumn sessionIdColumn = table.Columns["Session_Id"];

        //bulk add the strongly typed guids to improve performance
        List<Guid> sessionGuids = new List<Guid>(table.Rows.Count);
        foreach (System.Data.DataRow row in table.Rows)
        {
          sessionGuids.Add((Guid)row[sessionIdColumn]);
        }

        return sessionGuids;
      }
    }

    /// <summary>
    /// Returns an enumeration of objects representing all the sessions in the database with the specified status
    /// </summary>
    public System.Data.DataSet GetSessionsByStatus(SessionStatus status)
    {
      return Database.SessionsGetByStatus(status.ToString());
    }

    /// <summary>
    /// Returns the sessions updated since the specified date along with the number of sessions found
    /// </summary>
    public System.Data.DataSet GetSessionsByUpdatedDt(DateTime updatedDt, out long sessions)
    {
      return Database.SessionsGetByUpdatedDt(updatedDt, out sessions);
    }

    public System.Data.DataSet GetSessionsDetailsByUpdatedDt(DateTime updatedDt)
    {
      return Database.SessionsDetailsesGetByUpdatedDt(updatedDt);
    }

    public System.Data.DataSet GetSessionLogMessagesByCategory(Guid sessionId)
    {
      return Database.LogMessageCategoriesGet(sessionId);
    }

    public System.Data.DataSet GetSessionsLogMessagesByCategory()
    {
      return Database.GetSessionsLogMessagesByCategory();
    }

    public System.Data.DataSet GetSessionsLogMessagesByClass()
    {
      return Database.GetSessionsLogMessagesByClass();
    }

    public System.Data.DataSet GetSessionLogMessagesByClass(Guid sessionId)
    {
      return Database.LogMessageClassesGet(sessionId);
    }

    public System.Data.DataSet GetSessionFragments(Guid sessionId)
    {
      return Database.SessionFragmentsGet(sessionId);
    }

    public void GetSessionFragment(Guid fileId, out Guid sessionId, out int sequence, out DateTimeOffset startDateTime, out DateTimeOffset endDateTime, out bool fileExists, out int fileSize, out string fileNamePath, out DateTimeOffset addedDateTime, out bool analysisRequired)
    {
      Database.SessionFragmentGet(fileId, out sessionId, out sequence, out startDateTime, out endDateTime, out fileExists, out fileSize, out fileNamePath, out analysisRequired, out addedDateTime);
    }

    public System.Data.DataSet GetSessionProperties(Guid sessionId)
    {
      return Database.SessionPropertysGet(sessionId);
    }

    public System.Data.DataSet GetSessionStatuses()
    {
      return Database.SessionStatusesGet();
    }

    public System.Data.DataSet GetSessionProducts()
    {
      return Database.SessionProductsGet();
    }

    public bool SessionExists(Guid sessionId)
    {
      return Database.SessionExists(sessionId);
    }

    public bool SessionRemove(Guid sessionId)
    {
      bool removed = Database.SessionRemove(sessionId);

      if (removed)
      {
        OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Remove);
      }

      return removed;
    }

    public bool SessionFileExists(Guid fileId)
    {
      return Database.SessionFileExists(fileId);
    }

    public bool SessionFragmentExists(Guid fragmentId)
    {
      return Database.SessionFragmentExists(fragmentId);
    }

    public void AddFolder(Guid id, RepositoryFolder parentFolder, string name, RepositoryFolderType folderType, string selectCriteria)
    {
      using (OperationMetric metric = CreateOperationMetric("AddFolder"))
      {
        Database.FolderAdd(id, name, parentFolder == null ? (Guid?)null : parentFolder.Id, folderType.ToString(), selectCriteria);
      }
    }

    public void SaveFolder(Guid id, string name, RepositoryFolder parentFolder, string selectCriteria)
    {
      using (OperationMetric metric = CreateOperationMetric("SaveFolder"))
      {
        Database.FolderUpdate(id, name, parentFolder == null ? (Guid?)null : parentFolder.Id, selectCriteria);
      }
    }

    public void AddSession(Session newSession)
    {
      using (OperationMetric metric = CreateOperationMetric("AddSession"))
      {
        SessionSummary summary = newSession.Summary;

        using (Database.GetLock())
        {
          //add the session header info
          Database.SessionAdd(summary.Id, summary.Product, summary.Application, summary.Environment, summary.PromotionLevel, summary.ApplicationType.ToString(), summary.ApplicationDescription, summary.ApplicationVersion.ToString(), summary.Caption, summary.Status.ToString(), summary.TimeZoneCaption, summary.StartDateTime, summary.EndDateTime, (int)(summary.EndDateTime - summary.StartDateTime).TotalSeconds, summary.AgentVersion.ToString(), summary.UserName, summary.UserDomainName, summary.HostName, summary.DnsDomainName, true, false, summary.MessageCount, summary.CriticalCount, summary.ErrorCount, summary.WarningCount, summary.FullyQualifiedUserName);

          //add the session detail info
          Database.SessionDetailsAdd(summary.Id, summary.OSPlatformCode, summary.OSVersion, summary.OSServicePack, summary.OSCultureName, summary.OSArchitecture, summary.OSBootMode, summary.OSSuiteMask, summary.OSProductType, summary.RuntimeVersion, summary.RuntimeArchitecture, summary.CurrentCultureName, summary.CurrentUICultureName, summary.MemoryMB, summary.Processors, summary.ProcessorCores, summary.UserInteractive, summary.TerminalServer, summary.ScreenWidth, summary.ScreenHeight, summary.ColorDepth, summary.CommandLine);

          // Each property row gets a fresh id, so the same session's properties are only added
          // here, on first insert; adding the session again would duplicate them.
          foreach (KeyValuePair<string, string> pair in summary.Properties)
          {
            Database.SessionPropertyAdd(Guid.NewGuid(), summary.Id, pair.Key, pair.Value);
          }
        }

        OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Add);
      }      
    }

    /// <summary>
    /// Notifies listeners that a session has been added for the specified session header.
    /// </summary>
    public void AddSessionFromHeader(SessionHeader header)
    {
      using (CreateOperationMetric("AddSessionFromHeader"))
      {
        // Takes and releases the database lock without doing any work before the notification.
        using (Database.GetLock())
        {
        }

        OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Add);
      }
    }

    /// <summary>
    /// Either add a new session to the index or update an existing session that matches the specified header contents.
    /// </summary>
    public void AddOrUpdateSession(SessionHeader sessionHeader)
    {
      DateTimeOffset updatedDt, startDateTime;

      using (OperationMetric metric = CreateOperationMetric("AddOrUpdateSession"))
      {
        using (Database.GetLock())
        {
          // SessionTimesGet returns false when the session lookup throws a database exception, and
          // that false is what sends a header down the add branch. The updatedDt it returns is the
          // session's stored end time, which is then compared with the header's end time.
          if (SessionTimesGet(sessionHeader.Id, out startDateTime, out updatedDt, out DateTimeOffset fileAddedDt, out DateTimeOffset fileUpdatedDt))
          {
            //we have an existing session - if the new header contains data further in the future we should update, otherwise don't bother
            if (sessionHeader.EndDateTime > updatedDt)
            {
              //we have a more recent header loaded
              string statusName = sessionHeader.StatusName;
              // Only this update path takes completeness from the header's last-file flag; the add
              // branch below always writes false, and UpdateSessionFromHeader always writes true.
              bool complete = sessionHeader.IsLastFile;

              // An existing session is rewritten only when the header reaches past the stored end
              // time. An older or equal header leaves the row untouched, so loading fragments out
              // of order can't roll the summary back.
              Database.SessionUpdate(sessionHeader.Id, sessionHeader.Product, sessionHeader.Application, sessionHeader.Environment, sessionHeader.PromotionLevel, sessionHeader.ApplicationTypeName, sessionHeader.ApplicationDescription, sessionHeader.ApplicationVersion.ToString(), sessionHeader.Caption, statusName, sessionHeader.TimeZoneCaption, sessionHeader.StartDateTime, sessionHeader.EndDateTime, (int)(sessionHeader.EndDateTime - sessionHeader.StartDateTime).TotalSeconds, sessionHeader.AgentVersion.ToString(), sessionHeader.UserName, sessionHeader.UserDomainName, sessionHeader.HostName, sessionHeader.DnsDomainName, true, complete, sessionHeader.MessageCount, sessionHeader.CriticalCount, sessionHeader.ErrorCount, sessionHeader.WarningCount, sessionHeader.FullyQualifiedUserName);
            }
          }
          else
          {
            //This is a new session we haven't seen yet

            //add the session header info
            Database.SessionAdd(sessionHeader.Id, sessionHeader.Product, sessionHeader.Application, sessionHeader.Environment, sessionHeader.PromotionLevel, sessionHeader.ApplicationTypeName, sessionHeader.ApplicationDescription,
                               sessionHeader.ApplicationVersion.ToString(), sessionHeader.Caption, sessionHeader.StatusName, sessionHeader.TimeZoneCaption,
                               sessionHeader.StartDateTime, sessionHeader.EndDateTime, (int) (sessionHeader.EndDateTime - sessionHeader.StartDateTime).TotalSeconds, sessionHeader.AgentVersion.ToString(), sessionHeader.UserName, sessionHeader.UserDomainName, sessionHeader.HostName, sessionHeader.DnsDomainName, true, false,
                               sessionHeader.MessageCount, sessionHeader.CriticalCount, sessionHeader.ErrorCount, sessionHeader.WarningCount, sessionHeader.FullyQualifiedUserName);

            //add the session detail info
            Database.SessionDetailsAdd(sessionHeader.Id, sessionHeader.OSPlatformCode, sessionHeader.OSVersion, sessionHeader.OSServicePack, sessionHeader.OSCultureName, sessionHeader.OSArchitecture, sessionHeader.OSBootMode, sessionHeader.OSSuiteMask, sessionHeader.OSProductType, sessionHeader.RuntimeVersion, sessionHeader.RuntimeArchitecture, sessionHeader.CurrentCultureName, sessionHeader.CurrentUICultureName, sessionHeader.MemoryMB, sessionHeader.Processors, sessionHeader.ProcessorCores, sessionHeader.UserInteractive, sessionHeader.TerminalServer, sessionHeader.ScreenWidth, sessionHeader.ScreenHeight, sessionHeader.ColorDepth, sessionHeader.CommandLine);

            foreach (KeyValuePair<string, string> pair in sessionHeader.Properties)
            {
              Database.SessionPropertyAdd(Guid.NewGuid(), sessionHeader.Id, pair.Key, pair.Value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Return true if a new session was added, false if we just updated an existing session record in the index.
    /// </summary>
    public bool AddOrUpdateSession(SessionXml session)
    {
      bool newSession = false;

      using (OperationMetric metric = CreateOperationMetric("AddOrUpdateSession"))
      {
        using (Database.GetLock())
        {
          SessionDetailXml sessionDetail = session.sessionDetail;
          // A session with no detail element is neither added nor updated and reports false;
          // OnCollectionChanged is not raised for it because the return leaves the using blocks
          // early.
          if (sessionDetail == null)
          {
            return false;
          }

          Guid sessionId = new Guid(session.id);

          // Existence is checked inside the lock so no other caller holding the same lock can add
          // this id between the check and the insert below.
          newSession = !Database.SessionExists(sessionId);
          DateTimeOffset endDateTime = DataConverter.FromDateTimeOffsetXml(sessionDetail.endDt);
          DateTimeOffset startDateTime = DataConverter.FromDateTimeOffsetXml(sessionDetail.startDt);

          if (newSession)
          {
            // Version parsing throws on an empty or badly formed string, so a bad OS or runtime
            // version in the XML aborts the add before any row is written.
            Version packagedOSVersion = new Version(sessionDetail.osVersion);
            Version packagedRuntimeVersion = new Version(sessionDetail.runtimeVersion);

            //add the session header info
            Database.SessionAdd(sessionId, sessionDetail.productName, sessionDetail.applicationName, sessionDetail.environmentName, sessionDetail.promotionLevelName, sessionDetail.applicationType.ToString(), sessionDetail.applicationDescription, sessionDetail.applicationVersion, sessionDetail.caption, sessionDetail.status.ToString(), sessionDetail.timeZoneCaption, startDateTime, endDateTime, (int)(endDateTime - startDateTime).TotalSeconds, sessionDetail.agentVersion, sessionDetail.userName, sessionDetail.userDomainName, sessionDetail.hostName, sessionDetail.dnsDomainName, true, false, sessionDetail.messageCount, sessionDetail.criticalMessageCount, sessionDetail.errorMessageCount, sessionDetail.warningMessageCount, sessionDetail.userDomainName);

            //add the deeper detail info
            Database.SessionDetailsAdd(sessionId, sessionDetail.osPlatformCode, packagedOSVersion, sessionDetail.osServicePack, sessionDetail.osCultureName, DataConverter.FromProcessorArchitectureXml(sessionDetail.osArchitecture), DataConverter.FromBootModeXml(sessionDetail.osBootMode), sessionDetail.osSuiteMaskCode, sessionDetail.osProductTypeCode, packagedRuntimeVersion, DataConverter.FromProcessorArchitectureXml(sessionDetail.runtimeArchitecture), sessionDetail.currentCultureName, sessionDetail.currentUiCultureName, sessionDetail.memoryMb, sessionDetail.processors, sessionDetail.processorCores, sessionDetail.userInteractive, sessionDetail.terminalServer, sessionDetail.screenWidth, sessionDetail.screenHeight, sessionDetail.colorDepth, sessionDetail.commandLine);

            //add the property set
            if (sessionDetail.properties != null)
            {
              foreach (SessionPropertyXml pair in sessionDetail.properties)
              {
                Database.SessionPropertyAdd(Guid.NewGuid(), sessionId, pair.name, pair.value);
              }
            }
          }
          else
          {
            // Unlike the header overload, the XML overload updates an existing session whatever
            // its end time, and always writes the complete flag as false.
            Database.SessionUpdate(sessionId, sessionDetail.productName, sessionDetail.applicationName, sessionDetail.environmentName, sessionDetail.promotionLevelName, sessionDetail.applicationType.ToString(), sessionDetail.applicationDescription, sessionDetail.applicationVersion, sessionDetail.caption, sessionDetail.status.ToString(), sessionDetail.timeZoneCaption, startDateTime, endDateTime, (int)(endDateTime - startDateTime).TotalSeconds, sessionDetail.agentVersion, sessionDetail.userName, sessionDetail.userDomainName, sessionDetail.hostName, sessionDetail.dnsDomainName, true, false, sessionDetail.messageCount, sessionDetail.criticalMessageCount, sessionDetail.errorMessageCount, sessionDetail.warningMessageCount, sessionDetail.userDomainName);
          }
        }

        // Raised for updates as well as new sessions, so listeners see Add even when only an
        // existing row changed.
        OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Add);
      }

      return newSession;
    }

    /// <summary>
    /// Adds a session to the list of recently accessed sessions for this user. If it is there already it is re-added at the beginning of the list 
    /// </summary>
    public void AddRecentSession(Guid sessionId)
    {
      using (CreateOperationMetric("AddRecentSession"))
      {
        using (Database.GetLock())
        {
          EnsureUserExists();

          // The "Safe" add is expected to move an already-listed session to the front rather than
          // add a second entry, as the summary states.
          Database.UserProfileRecentSessionAddSafe(Guid.NewGuid(), m_UserId, sessionId, DateTimeOffset.Now);
        }
      }
    }

    public void AddSessionFragment(Guid sessionId, Guid fileId, int sequence, DateTimeOffset startDateTime, DateTimeOffset endDateTime, bool fileExists, int fileSize, string fileNamePath, bool analysisRequired)
    {
      using (CreateOperationMetric("SetSessionFile"))
      {
        Database.SessionFragmentAdd(fileId, sessionId, sequence, startDateTime, endDateTime, fileExists, fileSize, fileNamePath, analysisRequired);
      }
    }

    /// <summary>
    /// Sets the session file to a specific value.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="fileNamePath">The new file path and name for the session file.</param>
    /// <param name="length">The new length (in bytes) for the session file.</param>
    public void SetSessionFile(Session session, string fileNamePath, long length)
    {
      using (CreateOperationMetric("SetSessionFile"))
      {
        using (Database.GetLock())
        {
          //delete the existing one
          Database.SessionFileRemove(session.Id);

          //add the new record
          Database.SessionFileAdd(session.Id, fileNamePath, length);
        }
      }
    }

    /// <summary>
    /// Sets the session file to a specific value.
    /// </summary>
    /// <param name="sessionId">The id of the session for the file.</param>
    /// <param name="fileNamePath">The file path and name for the session file.</param>
    /// <param name="length">The length (in bytes) for the session file.</param>
    public void SetSessionFileForId(Guid sessionId, string fileNamePath, long length)
    {
      using (CreateOperationMetric("SetSessionFile"))
      {
        using (Database.GetLock())
        {
          //delete the existing one
          Database.SessionFileRemove(sessionId);

          //add the new record
          Database.SessionFileAdd(sessionId, fileNamePath, length);
        }
      }
    }

    /// <summary>
    /// Retrieve the core summary information for a session from the repository.
    /// </summary>
    public void SessionGet(Guid Id,
      out string productName,
      out string applicationName,
      out string environmentName,
      out string promotionName,
      out ApplicationType applicationType,
      out string applicationDescription,
      out Version applicationVersion,
      out string caption,
      out SessionStatus status,
      out string timeZoneCaption,
      out DateTimeOffset startDateTime,
      out DateTimeOffset endDateTime,
      out int durationSec,
      out Version agentVersion,
      out string userName,
      out string userDomainName,
      out string hostName,
      out string DnsDomainName,
      out bool isNew,
      out bool isComplete,
      out bool hasData,
      out int messageCount,
      out int criticalMessageCount,
      out int errorMessageCount,
      out int warningMessageCount,
      out DateTimeOffset addedDateTime,
      out DateTimeOffset updatedDateTime,
      out string updateUser)
    {
      using (CreateOperationMetric("SessionGet"))
      {
        string applicationTypeName;
        string statusName;
        string applicationVersionString;
        string agentVersionString;

        Database.SessionGet(Id,
          out productName,
          out applicationName,
          out environmentName,
          out promotionName,
          out applicationTypeName,
          out applicationDescription,
          out applicationVersionString,
          out caption,
          out statusName,
          out timeZoneCaption,
          out startDateTime,
          out endDateTime,
          out durationSec,
          out agentVersionString,
          out userName,
          out userDomainName,
          out hostName,
          out DnsDomainName,
          out isNew,
          out isComplete,
          out hasData,
          out messageCount,
          out criticalMessageCount,
          out errorMessageCount,
          out warningMessageCount,
          out addedDateTime,
          out updatedDateTime,
          out updateUser);

        // Stored names are parsed case-insensitively. An unknown name throws ArgumentException and
        // a malformed version string throws from the Version constructor.
        applicationType = (ApplicationType) Enum.Parse(typeof(ApplicationType), applicationTypeName, true);
        status = (SessionStatus) Enum.Parse(typeof(SessionStatus), statusName, true);
        applicationVersion = new Version(applicationVersionString);
        agentVersion = new Version(agentVersionString);
      }
    }

    public bool SessionTimesGet(Guid sessionId, out DateTimeOffset startDateTime, out DateTimeOffset endDateTime, out DateTimeOffset addedDateTime, out DateTimeOffset updatedDateTime)
    {
      try
      {
        string productName;
        string applicationName;
        string environmentName;
        string promotionName;
        string applicationTypeName;
        string applicationDescription;
        string applicationVersionString;
        string caption;
        string statusName;
        string timeZoneCaption;
        int durationSec;
        string agentVersionString;
        string userName;
        string userDomainName;
        string hostName;
        string DnsDomainName;
        bool isNew;

        bool isComplete;
        bool hasData;
        // The other session values are read only because SessionGet fills every out parameter;
        // this method keeps just the four times.
        int messageCount;
        int criticalMessageCount;
        int errorMessageCount;
        int warningMessageCount;
        string updateUser;

        Database.SessionGet(sessionId, out productName, out applicationName, out environmentName, out promotionName, out applicationTypeName, out applicationDescription, out applicationVersionString, out caption, out statusName, out timeZoneCaption, out startDateTime, out endDateTime, out durationSec, out agentVersionString, out userName, out userDomainName, out hostName, out DnsDomainName, out isNew, out isComplete, out hasData, out messageCount, out criticalMessageCount, out errorMessageCount, out warningMessageCount, out addedDateTime, out updatedDateTime, out updateUser);
      }
      catch (GarvatecDatabaseException)
      {
        // The out parameters have to be assigned on every path, so a failed lookup reports
        // MinValue for all four times along with false.
        startDateTime = DateTimeOffset.MinValue;
        endDateTime = DateTimeOffset.MinValue;
        addedDateTime = DateTimeOffset.MinValue;
        updatedDateTime = DateTimeOffset.MinValue;

        return false;
      }

      return true;
    }

    public void SessionDetailsGet(Guid id, out int osPlatformCode, out Version osVersion, out string osServicePack, out string osCultureName, out ProcessorArchitecture osArchitecture, out System.Windows.Forms.BootMode osBootMode, out int osSuiteMaskCode, out int osProductTypeCode, out Version runtimeVersion, out ProcessorArchitecture runtimeArchitecture, out string currentCultureName, out string currentUiCultureName, out int memoryMb, out int processors, out int processorCores, out bool userInteractive, out bool terminalServer, out int screenWidth, out int screenHeight, out int colorDepth, out string commandLine)
    {
      using (CreateOperationMetric("SessionDetailsGet"))
      {
        Database.SessionDetailsGet(id, out osPlatformCode, out osVersion, out osServicePack, out osCultureName, out osArchitecture, out osBootMode, out osSuiteMaskCode, out osProductTypeCode, out runtimeVersion, out runtimeArchitecture, out currentCultureName, out currentUiCultureName, out memoryMb, out processors, out processorCores, out userInteractive, out terminalServer, out screenWidth, out screenHeight, out colorDepth, out commandLine);
      }
    }

    public void GetSessionFile(Guid sessionId, out string fileNamePath, out long fileSize)
    {
      using (CreateOperationMetric("GetSessionFile"))
      {
        Database.SessionFileGet(sessionId, out fileNamePath, out fileSize);
      }
    }

    public System.Data.DataSet GetRecentSessions()
    {
      using (CreateOperationMetric("GetRecentSessions"))
      {
        using (Database.GetLock())
        {
          EnsureUserExists();

          return Database.UserProfileRecentSessionsGetAll(m_UserId);
        }
      }      
    }

    public void RepositoryStats(out int sessions, out int problemSessions, out int files, out long fileBytes)
    {
      using (CreateOperationMetric("RepositoryStats"))
      {
        Database.RepositoryStatsGet(out sessions, out problemSessions, out files, out fileBytes);
      }
    }

    public void FolderStatsGet(Guid id, out int sessions, out int problemSessions, out int files, out long fileBytes)
    {
      using (CreateOperationMetric("FolderStatsGet"))
      {
        Database.FolderStatsGet(id, out sessions, out problemSessions, out files, out fileBytes);
      }
    }

    public void AddFolderSession(Guid id, Guid folderId, Guid sessionId)
    {
      using (CreateOperationMetric("AddFolderSession"))
      {
        Database.FolderSessionAdd(id, folderId, sessionId);
      }
    }

    public bool RemoveFolderSession(Guid folderId, Guid sessionId)
    {
      using (CreateOperationMetric("RemoveFolderSession"))
      {
        return Database.FolderSessionRemove(folderId, sessionId);
      }
    }

    public bool FolderExists(Guid folderId)
    {
      using (CreateOperationMetric("FolderExists"))
      {
        return Database.FolderExists(folderId);
      }
    }

    public bool FolderSessionExists(Guid folderId, Guid sessionId)
    {
      using (CreateOperationMetric("FolderSessionExists"))
      {
        return Database.FolderSessionExistsBySession(folderId, sessionId);
      }
    }

    public void EnsureUserExists()
    {
      using (CreateOperationMetric("EnsureUserExists"))
      {
        // The user id is looked up once per instance and then cached in m_UserId; Guid.Empty marks
        // "not resolved yet".
        if (m_UserId == Guid.Empty)
        {
          string userDomainName = Environment.UserDomainName + "\\" + Environment.UserName;

          // Lookup and insert share one lock so two callers on the same database can't both miss
          // the profile and add it twice.
          using (Database.GetLock())
          {
            DateTimeOffset added;
            if (Database.UserProfileExistsByUserName(userDomainName))
            {
              Database.UserProfileGetByUserName(userDomainName, out m_UserId, out string _, out added);
            }
            else
            {
              m_UserId = Guid.NewGuid();
              string userName = Environment.UserName;
              Database.UserProfileAdd(m_UserId, userDomainName, userName, DateTimeOffset.Now);
            }
          }
        }
      }
    }

    /// <summary>
    /// Removes all analysis data for the specified session from the repository index.
    /// </summary>
    public void RemoveSessionAnalysis(Guid sessionId)
    {
      using (CreateOperationMetric("RemoveSessionAnalysis"))
      {
        Database.SessionAnalysisRemove(sessionId);
      }
    }

    /// <summary>
    /// Adds or updates information about one type of log message to the repository.
    /// </summary>
    public Guid SetLogEvent(Guid sessionId, string title, ILogMessage firstOccurrence, DateTimeOffset lastOccurrenceDt, int occurrences)
    {
      using (CreateOperationMetric("AddClassLogMessage"))
      {
        return Database.SetLogEvent(sessionId, title, firstOccurrence, lastOccurrenceDt, occurrences);
      }
    }

    /// <summary>
    /// Notes that a session has been analyzed with a specific version of analysis.
    /// </summary>
    public void SetSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo)
    {
      using (CreateOperationMetric("SetSessionAnalysis"))
      {
        // Null OS version names are stored as empty strings.
        Database.SessionAnalysisSet(sessionId, analysisVersion.ToString(), versionInfo.FamilyName ?? String.Empty, versionInfo.EditionName ?? String.Empty, versionInfo.ServicePack ?? String.Empty);
      }
    }

    public Guid AddOrGetMetricDefinition(string name, string metricType, string category, string counterName, string caption, string description)
    {
      using (this.CreateOperationMetric("AddMetricDefinition"))
      {
        // This id is used only when no definition with these values exists yet; otherwise idToUse
        // returns the stored definition's id, so callers must use the returned value.
        Guid unusedId = Guid.NewGuid();
        Guid idToUse;

		    Database.MetricDefinitionAddOrGet(unusedId, name, metricType, category, counterName, caption, description, out idToUse);
       
        return idToUse;
      }
    }

    public Guid AddMetricDefinition(string name, string metricType, string category, string counterName, string caption, string description)
    {
      using (this.CreateOperationMetric("AddMetricDefinition"))
      {
        Guid id = Guid.NewGuid();

        Database.MetricDefinitionAdd(id, name, metricType, category, counterName, caption, description);
        return id;
      }
    }

    public Guid AddMetricInstance(Guid sessionId, Guid metricDefinitionId, string instanceName, int sampleCount, double minValue, double maxValue, double averageValue, double percentileValue)
    {
      using (CreateOperationMetric("AddMetricInstance"))
      {
        Guid id = Guid.NewGuid();

        Database.MetricInstanceAdd(id, metricDefinitionId, sessionId, instanceName, sampleCount, minValue, maxValue, averageValue, percentileValue);
        return id;
      }
    }

    /// <summary>
    /// Resets all sessions to analysis required that we can't confirm are actually running.
    /// </summary>
    /// <param name="currentProcessId">The current process - sessions with this process Id will always be requeued.</param>
    public void RequeueSessionsForAnalysis(int currentProcessId)
    {
      using (CreateOperationMetric("RequeueSessionsForAnalysis"))
      {
        Database.PerformSessionAnalysisRequeue(currentProcessId);
      }
    }

    public void RemoveSessionAnalysisQueue(Guid sessionId, Guid? fragmentId)
    {
      using (CreateOperationMetric("RemoveSessionAnalysisQueue"))
      {
        Database.SessionAnalysisQueueRemove(sessionId, fragmentId);
      }
    }

    public void QueueSessionsForAnalysis(Guid sessionId, bool userBlocked)
    {
      using (CreateOperationMetric("QueueSessionsForAnalysis"))
      {
        Database.SessionAnalysisQueue(sessionId, userBlocked);
      }
    }

    public void DequeueSessionForAnalysis(int processId, out int waitingSessions, out Guid? sessionId, out bool? userBlocked, out DateTime? sessionWaitingSince, out System.Data.DataSet fragments)
    {
      using (CreateOperationMetric("DequeueSessionForAnalysis"))
      {
        Database.SessionAnalysisDequeue(processId, out waitingSessions, out sessionId, out userBlocked, out sessionWaitingSince);

        fragments = null;
        // Fragments stay null when the queue had no session to hand out.
        if (sessionId.HasValue)
        {
          fragments = Database.SessionAnalysisFragmentsGet(sessionId.Value);
        }
      }
    }

    public System.Data.DataSet GetSessionAnalysisQueue()
    {
      using (CreateOperationMetric("GetSessionAnalysisQueue"))
      {
        return Database.SessionAnalysisQueueGet();
      }
    }

    public void PerformPartialSessionCleanup()
    {
      using (this.CreateOperationMetric("PerformPartialSessionCleanup"))
      {
        Database.PerformPartialSessionCleanup();
      }
    }

    public void RemoveSessionFragmentFile(Guid fragmentId)
    {
      using (CreateOperationMetric("RemoveSessionFragmentFile"))
      {
        using (Database.GetLock())
        {
          Database.SessionFragmentGet(fragmentId, out Guid fragmentSessionId, out int sequence, out DateTimeOffset startDateTime, out DateTimeOffset endDateTime, out bool fileExists, out int fileSize, out string fileNamePath, out bool analysisRequired, out DateTimeOffset addedDt);
          // The fragment record is kept with its sequence and times, but it is marked as having no
          // file, zero size and no path, and as not needing analysis. The read first is only there
          // to carry those kept values over.
          Database.SessionFragmentUpdate(fragmentId, sequence, startDateTime, endDateTime, false, 0, String.Empty, false);
        }
      }
    }

    #region Utility Methods

    public void UpdateSession(Session existingSession)
    {
      using (CreateOperationMetric("UpdateSession"))
      {
        if (existingSession == null)
        {
          throw new ArgumentNullException("existingSession");
        }

        SessionSummary summary = existingSession.Summary;
        string statusName = summary.Status.ToString();

        // Saving a whole session always marks it complete.
        bool complete = true;
        Database.SessionUpdate(summary.Id, summary.Product, summary.Application, summary.Environment, summary.PromotionLevel, summary.ApplicationType.ToString(), summary.ApplicationDescription, summary.ApplicationVersion.ToString(), summary.Caption, statusName, summary.TimeZoneCaption, summary.StartDateTime, summary.EndDateTime, (int)(summary.EndDateTime - summary.StartDateTime).TotalSeconds, summary.AgentVersion.ToString(), summary.UserName, summary.UserDomainName, summary.HostName, summary.DnsDomainName, true, complete, summary.MessageCount, summary.CriticalCount, summary.ErrorCount, summary.WarningCount, summary.FullyQualifiedUserName);
      }
    }

    public void UpdateSessionFromHeader(SessionHeader sessionHeader)
    {
      using (CreateOperationMetric("UpdateSessionSummary"))
      {
        using (Database.GetLock())
        {

          string statusName = sessionHeader.StatusName;

          bool complete = true;
          Database.SessionUpdate(sessionHeader.Id, sessionHeader.Product, sessionHeader.Application, sessionHeader.Environment, sessionHeader.PromotionLevel, sessionHeader.ApplicationTypeName, sessionHeader.ApplicationDescription, sessionHeader.ApplicationVersion.ToString(), sessionHeader.Caption, statusName, sessionHeader.TimeZoneCaption, sessionHeader.StartDateTime, sessionHeader.EndDateTime, (int)(sessionHeader.EndDateTime - sessionHeader.StartDateTime).TotalSeconds, sessionHeader.AgentVersion.ToString(), sessionHeader.UserName, sessionHeader.UserDomainName, sessionHeader.HostName, sessionHeader.DnsDomainName, true, complete, sessionHeader.MessageCount, sessionHeader.CriticalCount, sessionHeader.ErrorCount, sessionHeader.WarningCount, sessionHeader.FullyQualifiedUserName);
        }
      }
    }

    public void SaveSessionStatus(Guid sessionId, SessionStatus status)
    {
      using (CreateOperationMetric("SaveSessionStatus"))
      {
        using (Database.GetLock())
        {
          // Status is the only field changed. Every other column is read and written back
          // unchanged, including the new and complete flags and the update user, so the read and
          // write stay under one lock.
          Database.SessionGet(sessionId, out string productName, out string applicationName, out string environmentName, out string promotionName, out string applicationTypeName, out string applicationDescription, out string applicationVersionString, out string caption, out string statusName, out string timeZoneCaption, out DateTimeOffset startDateTime, out DateTimeOffset endDateTime, out int durationSec, out string agentVersionString, out string userName, out string userDomainName, out string hostName, out string DnsDomainName, out bool isNew, out bool isComplete, out bool hasData, out int messageCount, out int criticalMessageCount, out int errorMessageCount, out int warningMessageCount, out DateTimeOffset addedDateTime, out DateTimeOffset updatedDateTime, out string updateUser);
          statusName = status.ToString();

          Database.SessionUpdate(sessionId, productName, applicationName, environmentName, promotionName, applicationTypeName, applicationDescription, applicationVersionString, caption, statusName, timeZoneCaption, startDateTime, endDateTime, durationSec, agentVersionString, userName, userDomainName, hostName, DnsDomainName, isNew, isComplete, messageCount, criticalMessageCount, errorMessageCount, warningMessageCount, updateUser);
        }
      }
    }

    public bool SetSessionComplete(Guid sessionId, bool isComplete)
    {
      using (CreateOperationMetric("SetSessionComplete"))
      {
        return Database.SessionIsCompleteUpdate(sessionId, isComplete);
      }
    }

    public bool SetSessionNew(Guid sessionId, bool isNew)
    {
      using (CreateOperationMetric("SetSessionNew"))
      {
        return Database.SessionIsNewUpdate(sessionId, isNew);
      }
    }

    #endregion

    #region Internal Utility Methods

    /// <summary>
    /// Gets or creates the identifier for this repository instance.
    /// </summary>
    /// <remarks>The identifier has to exist before we can reliably use it and migrating historic repositories
    /// requires it and we can't migrate a repository after synchronization has been performed with a different</remarks>
    public Guid GetRepositoryId()
    {
      using (CreateOperationMetric("GetRepositoryId"))
      {
        string valueString, unused;
        int? unused2;
        DateTime? unused3;
        Guid repositoryId;

        using (Database.GetLock())
        {
          //if there's no attribute with this value, create it...
          if (!Database.RepositoryAttributeExists("Repository_Id"))
          {
            // Creating the attribute can fail when the database is read-only or locked by another
            // process. The failure is only logged, and the read below then decides whether an id
            // is available.
            try
            {
              //NOTE: We want to avoid this exception since this may be a read-only database...
              Database.RepositoryAttributeAdd("Repository_Id", "Repository Id", "A unique id assigned to this repository", Guid.NewGuid().ToString(),null, null);
            }
            catch (GarvatecDatabaseException ex)
            {
              //NOTE: This exception can occur if you have the repository open and something else has the repository LOCKED open... 
              if (IsLoggingEnabled)
                Log.ReportException(0, ex, null, "Garvatec.Index", true, true);
            }
          }

          // If the add above failed and no attribute exists, this read fails too; new Guid also
          // throws if the stored value is not a valid Guid string.
          Database.RepositoryAttributeGet("Repository_Id", out unused, out unused, out valueString, out unused2, out unused3);
          repositoryId = new Guid(valueString);
        }
        return repositoryId;
      }
    }

    #endregion

    #region Internal Properties

    /// <summary>
    /// Get access to the internal database object in a strongly typed manner.
    /// </summary>
    protected internal IndexDatabase Database
    {
      get { return (IndexDatabase) base.Database; }
    }

    /// <summary>
    /// Override to implement returning a class that implements the IDatabaseFactory interface.
    /// </summary>
    protected override IDatabaseFactory DatabaseFactory
    {
      get { return this; }
    }

    #endregion

    #region Protected Methods

    protected override DatabaseBase OnOpenDatabase(DatabaseProviderBase openProvider)
    {
      IndexDatabase database = new IndexDatabase(openProvider);
      return database;
    }

    #endregion

    #region Private Methods

    private void CreateDatabase(VistaDBDatabaseProviderSettings providerSettings)
    {
      Assembly assembly = Assembly.GetExecutingAssembly();
      // A new index is built from a compressed reference database embedded in the assembly rather
      // than from a schema script.
      BinaryReader reader = new BinaryReader(assembly.GetManifestResourceStream("Garvatec.Resources.Garvatec_Index_Ref.vdb4.gz"));
      CreateDatabaseFromStream(providerSettings.DatabaseFileNamePath, reader.BaseStream, true);
    }

    private static DatabaseProviderSettingsBase GetProviderSettings(string path)
    {
      VistaDBDatabaseProviderSettings settings = new VistaDBDatabaseProviderSettings();
      // The database file is always named Index.vdb4 inside the given repository folder.
      settings.DatabaseFileNamePath = System.IO.Path.Combine(path, "Index.vdb4");
      settings.MultiProcessLockName = "Index";
      // Single-user mode; processes coordinate through the named "Index" lock instead.
      settings.MultiUserMode = false;
      return settings;
    }

    /// <summary>
    /// Returns null when logging is off so the using blocks around it get no metric at all; C#
    /// using accepts a null resource and skips Dispose, so callers never need a null check. The
    /// check has to come before construction because building the metric is what starts timing the
    /// operation.
    /// </summary>
    private OperationMetric CreateOperationMetric(string operationName)
    {
      //Only return a metric if logging is enabled. This must be done BEFORE the metric is constructed
      if (IsLoggingEnabled == false)
      {
        return null;
      }

      return new OperationMetric("Loupe.Repository.Database", operationName);
    }

    #endregion
  }
}
