using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client;

namespace Garvatec.Server.Data.Internal
{
    // It's really more convenient for us to declare several things, especially Enums, from Garvatec.Server.Client but we still want to have all the operational
    // logic for the server and the actual implementation of database access in this module.
    // What we do is have all the database management implementation in this module, but declare sub-types in the appropriate modules.
    // We prefix all the database implementation stuff with "Database" so it's always obvious when you are dealing with implementation versus a type you should really be using.
    internal class RepositoryRelationalStore : RelationalStoreBase, IDatabaseFactory
    {
        /// <summary>
        /// Defaults written into the repository row only when a new database is initialized;
        /// changing them does not touch existing repositories.
        /// </summary>
        private const bool DefaultAutoPruneData = true;
        /// <summary>
        /// 2,147,483,648 bytes is 2 × 1024³.
        /// </summary>
        private const long DefaultMaxSizeBytes = 2147483648L; //2 GB
        private const int DefaultMinimumAgeDays = 4;
        private const int DefaultMaximumAgeDays = 28;
        private const int DefaultClientRepositoryLimit = 0;

        /// <summary>
        /// Caps how many versions back a session list request may reach; see GetSessions.
        /// </summary>
        private const int MaxSessionListSize = 10000;

        private Guid m_Id = Guid.Empty;
        private Guid m_SystemUserId = Guid.Empty;

        public RepositoryRelationalStore(DatabaseProviderSettingsBase providerSettings, Guid? id)
            : base(providerSettings, true)
        {
            if (id.HasValue)
                m_Id = id.Value;
        }

        /// <summary>
        /// Gets the primary key for the user who is the "LocalSystem" user (always automatically assigned)
        /// </summary>
        /// <remarks>Really just used internal to the repository to make it easy to look this up.</remarks>
        public Guid SystemUserId
        {
            // The lookup runs once per instance; after that the cached key is returned. The
            // "LocalSystem" user is the one InitializeNewDatabase adds.
            get
            {
                if (m_SystemUserId == Guid.Empty)
                {
                    Guid userId;
                    long version;
                    string name;
                    DateTimeOffset addDt;
                    bool isEmailUser;
                    string email;
                    string settings;
                    bool displayWelcome;

                    Database.UserProfileGetByName("LocalSystem", out userId, out version, out name, out addDt, out isEmailUser,
                                                  out email, out settings, out displayWelcome);

                    m_SystemUserId = userId;
                }

                return m_SystemUserId;
            }
        }

        #region Create Methods

        /// <summary>
        /// Initializes a new database from template data in a stream
        /// </summary>
        /// <param name="provider">The provider to initialize with the template data</param>
        /// <param name="providerSettings">The settings object for the specified database provider</param>
        void IDatabaseFactory.Create(DatabaseProviderBase provider, DatabaseProviderSettingsBase providerSettings)
        {
            // Dispatch is by the concrete settings type; any other provider type falls through to
            // the NotSupportedException below.
            VistaDBDatabaseProviderSettings vistaDBSettings = providerSettings as VistaDBDatabaseProviderSettings;
            if (vistaDBSettings != null)
            {
                CreateDatabase(provider, vistaDBSettings);
                return;
            }

            SqlDatabaseProviderSettings sqlSettings = providerSettings as SqlDatabaseProviderSettings;
            if (sqlSettings != null)
            {
                CreateDatabase(provider, sqlSettings);
                return;
            }

            throw new NotSupportedException("It isn't possible to create a database of type " + providerSettings.GetType().Name + " for this relational store.");
        }

        /// <summary>
        /// Returns the database upgrade manager for this database provider type.
        /// </summary>
        /// <returns>
        /// An upgrade manager instance for this provider type
        /// </returns>
        DatabaseUpgradeManagerBase IDatabaseFactory.UpgradeManager(DatabaseProviderSettingsBase providerSettings, DatabaseBase database)
        {
            return new CentralRepositoryDatabaseUpgradeManager(this, database.Provider);
        }

        #endregion

        #region Version Assignment

        internal long FoldersVersionAssign()
        {
            return Database.FoldersVersionAssign();
        }

        internal long SessionsVersionAssign()
        {
            return Database.SessionsVersionAssign();
        }

        internal long UsersVersionAssign()
        {
            return Database.UsersVersionAssign();
        }

        #endregion

        /// <summary>
        /// Provides access to the strongly typed repository database.
        /// </summary>
        protected internal CentralRepositoryDatabase Database
        {
            get { return (CentralRepositoryDatabase)base.Database; }
        }

        #region Role management/delegation overrides

        protected override global::Garvatec.Data.IDatabaseFactory DatabaseFactory
        {
            get { return this; }
        }

        /// <summary>
        /// Abstract, override to provide your own DatabaseBase implementation
        /// </summary>
        protected override DatabaseBase OnOpenDatabase(DatabaseProviderBase openProvider)
        {
            CentralRepositoryDatabase result = new CentralRepositoryDatabase(openProvider);

            return result;
        }

        /// <summary>
        /// A Repository specific action to take when we don't gracefully close because of bad data.
        /// </summary>
        protected override void OnRepairDatabase()
        {
            Database.PerformPartialSessionCleanup();
        }

        #endregion

        #region Central store creation methods

        /// <summary>
        /// Creates a MS SQLServer database from an embedded template 
        /// </summary>
        /// <param name="provider">The provider that will host the new database</param>
        /// <param name="providerSettings">The settings for the MS SQLServer database provider that will host the new database</param>
        private void CreateDatabase(DatabaseProviderBase provider, SqlDatabaseProviderSettings providerSettings)
        {
            // The schema script has to run before the reference data script, because the data
            // script fills the tables the schema script creates.
            BinaryReader sqlReader; // we read the embedded resource as a binary stream

            Assembly assembly = Assembly.GetExecutingAssembly();

            // Get the schema script and run it to create all the tables
            sqlReader = new BinaryReader(assembly.GetManifestResourceStream("Garvatec.Server.Resources.Garvatec_Repository_Ref.sql.gz"));
            ExecuteScriptFromStream(provider, sqlReader.BaseStream, true);

            // Get the table data script and run it to create the base values for all the reference tables
            sqlReader = new BinaryReader(assembly.GetManifestResourceStream("Garvatec.Server.Resources.Garvatec_Repository_Ref_Data.sql.gz"));
            ExecuteScriptFromStream(provider, sqlReader.BaseStream, true);

            //finally, initialize the database as necessary
            try
            {
                // Initialization failures are logged and not rethrown, so the schema and reference
                // data stay in place even when the repository row or system user could not be
                // added.
                InitializeNewDatabase(provider);
            }
            catch (Exception ex)
            { Log.Write(LogMessageSeverity.Error, "Loupe.Server.Repository", "Unable to create the repository", "While attempting to create the server repository an exception was thrown.\r\nDatabase: '{0}'\r\nException: {1}", providerSettings.TechnicalDescription, ex.Message); }
        }

        /// <summary>
        /// Creates a VistaDB database from an embedded template 
        /// </summary>
        /// <param name="provider">The provider that will host the new database</param>
        /// <param name="providerSettings">The settings for the VistaDB database provider that will host the new database</param>
        private void CreateDatabase(DatabaseProviderBase provider, VistaDBDatabaseProviderSettings providerSettings)
        {
            BinaryReader databaseReader; // we read the embedded resource as a binary stream

            Assembly assembly = Assembly.GetExecutingAssembly();
            // Unlike the SQL Server path, the VistaDB database is created whole from a template
            // file rather than built from scripts.
            databaseReader = new BinaryReader(assembly.GetManifestResourceStream("Garvatec.Server.Resources.Garvatec_Repository_Ref.vdb4.gz"));
            CreateDatabaseFromStream(providerSettings.DatabaseFileNamePath, databaseReader.BaseStream, true);

            //finally, initialize the database as necessary
            try
            {
                InitializeNewDatabase(provider);
            }
            catch (Exception ex)
            { Log.Write(LogMessageSeverity.Error, "Loupe.Server.Repository", "Unable to create the repository", "While attempting to create the server repository an exception was thrown.\r\nRepository File: {0}\r\nException: {1}", providerSettings.DatabaseFileNamePath, ex.Message); }
        }

        /// <summary>
        /// Performs first time use initialization of the new repository
        /// </summary>
        /// <param name="provider"></param>
        private void InitializeNewDatabase(DatabaseProviderBase provider)
        {
            CentralRepositoryDatabase database = new CentralRepositoryDatabase(provider);

            //add the repository row and the upgrade
            RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();
            // 20 random non-zero bytes encode to a 28-character Base64 shared secret.
            byte[] bytes = new byte[20];
            rngCsp.GetNonZeroBytes(bytes);
            string sharedSecret = Convert.ToBase64String(bytes);

            Guid repositoryId;
            // An id given to the constructor is kept as the repository id; otherwise a new one is
            // generated.
            if (m_Id == Guid.Empty)
            {
                repositoryId = Guid.NewGuid();
            }
            else
            {
                repositoryId = m_Id;
            }

            database.RepositoryAdd(repositoryId, DefaultAutoPruneData, DefaultMaxSizeBytes, DefaultMinimumAgeDays, 
                DefaultMaximumAgeDays, DefaultClientRepositoryLimit, sharedSecret, System.TimeZoneInfo.Local.Id, null, null);
            // The three version counters are assigned once here so a new repository starts with
            // values for sessions, folders and users.
            database.SessionsVersionAssign();
            database.FoldersVersionAssign();
            database.UsersVersionAssign();

            //Add a default system user
            Guid systemUserId = Guid.NewGuid();
            // This name must match the "LocalSystem" lookup in SystemUserId.
            database.UserProfileAdd(systemUserId, 0L, "LocalSystem", "System", false, "system", null, false);

        }

        #endregion

        #region Client Repository Methods

        public void AddOrUpdateClientRepository(ClientRepository repository)
        {
            Database.ClientRepositorySet(repository.Id, repository.HostName, repository.ComputerKey, repository.CurrentSessionsVersion, repository.PublicKey, repository.Status.ToString());
        }

        public void AddOrUpdateApplicationMetric(Guid applicationId, ApplicationMetricInterval interval, DateTime periodStartDate, DateTime periodEndDate)
        {
            Database.ApplicationMetricSet(applicationId, interval.ToString(), periodStartDate, periodEndDate);
        }

        public bool ClientRepositoryExists(Guid repositoryId)
        {
            return Database.ClientRepositoryExists(repositoryId);
        }
        /// <summary>
        /// Returns a data set that can pupulate the client_Repository_Storage table on the client
        /// </summary>
        /// <returns></returns>
        public DataSet GetClientRepositoryStatistics()
        {
            return Database.ClientRepositoryStatisticsGet();
        }

        /// <summary>
        /// Returns all client repositories and related data.
        /// </summary>
        /// <returns></returns>
        public DataSet GetClientRepositories()
        {
            return Database.ClientRepositorysGet();
        }

        public DataSet GetRepositorySubmissionStatistics()
        {
            return Database.RepositorySubmissionMetricsGet();
        }
        public void RepositorySubmissionStatisticsCalculate(DateTime effectiveDate, DateTime rangeStart)
        {
            Database.RepositorySubmissionMetricCalculate(effectiveDate, rangeStart);
        }


        public ClientRepository GetClientRepository(Guid repositoryId)
        {
            string hostName;
            string computerKey;
            DateTimeOffset startDt;
            DateTimeOffset updateDt;
            long sessionsVersion;
            string publicKey;
            string strStatus;

            Database.ClientRepositoryGet(repositoryId, out hostName, out computerKey, out startDt, out updateDt, out sessionsVersion, out publicKey, out strStatus);

            // Parsing ignores case. A status string that matches no ClientRepositoryStatus member
            // makes Enum.Parse throw ArgumentException.
            ClientRepositoryStatus status = (ClientRepositoryStatus)Enum.Parse(typeof(ClientRepositoryStatus), strStatus, true);

            return new ClientRepository(this, repositoryId, hostName, computerKey, startDt, updateDt, sessionsVersion, publicKey, status);
        }
        #endregion

        #region Repository Config methods

        public void GetRepository(out Guid id, out bool autoPruneData, out long maximumSizeBytes, out int minimumAgeDays, 
                    out int maximumAgeDays, out int clientRepositoryLimit, out string defaultTimeZoneCode, out Guid? defaultEnvironmentId, out Guid? defaultPromotionLevelId)
        {
            string sharedSecret;
            Database.RepositoryGet(out id, out autoPruneData, out maximumSizeBytes, out minimumAgeDays, out maximumAgeDays, 
                out clientRepositoryLimit, out sharedSecret, out defaultTimeZoneCode, out defaultEnvironmentId, out defaultPromotionLevelId);
        }

        public void SaveRepository(Guid id, bool autoPruneData, long maximumSizeBytes, int minimumAgeDays, int maximumAgeDays, int clientRepositoryLimit, 
                        string defaultTimeZoneCode, Guid? defaultEnvironmentId, Guid? defaultPromotionLevelId)
        {
            Database.RepositoryUpdate(id, autoPruneData, maximumSizeBytes, minimumAgeDays, maximumAgeDays, clientRepositoryLimit, 
                defaultTimeZoneCode, defaultEnvironmentId, defaultPromotionLevelId);
        }

        /// <summary>
        /// Gets the repository Id.
        /// </summary>
        public Guid Id
        {
            get
            {
                // When the constructor got no id, the id is read from the repository row on first
                // use and cached for later calls.
                if (m_Id.Equals(Guid.Empty))
                {
                    Guid id;
                    bool autoPruneData;
                    long maximumSizeBytes;
                    int minimumAgeDays;
                    int maximumAgeDays; 
                    int clientRepositoryLimit;
                    string sharedSecret;
                    string defaultTimeZoneCode; 
                    Guid? defaultEnvironmentId;
                    Guid? defaultPromotionLevelId;

                    Database.RepositoryGet(out id, out autoPruneData, out maximumSizeBytes, out minimumAgeDays, out maximumAgeDays, 
                        out clientRepositoryLimit, out sharedSecret, out defaultTimeZoneCode, out defaultEnvironmentId, out defaultPromotionLevelId);

                    m_Id = id;
                }

                return m_Id;
            }
        }
        #endregion

        #region UserProfile methods

        /// <summary>
        /// Gets a dataset of UserProfiles
        /// </summary>
        /// <returns></returns>
        public DataSet GetUserProfiles()
        {
            return Database.UserProfilesGet();
        }

        #endregion

        #region Maintenance methods


        /// <summary>
        /// Performs repository data pruning for the specified age (based on session duration, not session receipt)
        /// </summary>
        /// <param name="minimumAgeDays">The minimum age to prune data for.  All data older than this minimum is subject to size based pruning, data older than maximumAgeDays is pruned automatically.</param>
        /// <param name="maximumAgeDays">The maximum age to keep data. All data older than this age will be permanently pruned.</param>
        /// <returns>A list of session ids that were pruned</returns>
        public DataSet PerformRepositoryAgePruning(int minimumAgeDays, int maximumAgeDays)
        {
            return Database.PerformRepositoryAgePruning(minimumAgeDays, maximumAgeDays);
        }

        public DataSet PerformRepositorySizePruning()
        {
            return Database.PerformRepositorySizePruning();
        }

        public void ProductApplicationMappingRecalculate()
        {
            Database.ProductApplicationMappingRecalculate();
        }

        public void PerformPartialSessionCleanup()
        {
            Database.PerformPartialSessionCleanup();
        }

        /// <summary>
        /// Gets the last date/time that maintenance was performed for the repository. This method will automatically create the Repository attribute if it doesn't exist and return the specified default date asn 
        /// </summary>
        /// <param name="defaultDate">The default date/time to return (and create as an attribute) if Repository attribute doesn't exist already.</param>
        /// <returns></returns>
        public DateTime GetLastMaintenanceDate(DateTime defaultDate)
        {
            // If the add fails, the exception is logged and the read below still runs. value.Value
            // throws InvalidOperationException when the stored value is null.
            if(!Database.RepositoryAttributeExists("Last_Maintenance_Date"))
            {
                try
                {
                    Database.RepositoryAttributeAdd("Last_Maintenance_Date", "Last Maintenance Date", "The date maintenance tasks have been performed through", null, null, defaultDate);    
                }
                catch(GarvatecDatabaseException ex)
                {
                    Log.ReportException(0, ex, null, "Loupe.Server.Repository", true, true);
                }
            }

            string caption;
            string description;
            string dataType;
            int? dataCount;
            DateTime? value;

            Database.RepositoryAttributeGet("Last_Maintenance_Date", out caption, out description, out dataType, out dataCount, out value);

            return value.Value;

        }

        /// <summary>
        /// Sets the last date/time that maintenance was performed for the repository. This method will automatically create the Repository attribute if it doesn't exist.
        /// </summary>
        /// <param name="newDate">The date/time maintenance tasks have been performed through.</param>
        public void SetLastMaintenanceDate(DateTime newDate)
        {
            // An update is also done when the add throws, so the date is still written when the
            // attribute turns out to exist after the existence check.
            bool needsUpdate = false;

            if(!Database.RepositoryAttributeExists("Last_Maintenance_Date"))
            {
                try
                {
                    Database.RepositoryAttributeAdd("Last_Maintenance_Date", "Last Maintenance Date", "The date maintenance tasks have been performed through", null, null, newDate);
                }
                catch(GarvatecDatabaseException ex)
                {
                    Log.ReportException(0, ex, null, "Loupe.Server.Repository", true, true);
                    needsUpdate = true;
                }
            }
            else
                needsUpdate = true;

            if(needsUpdate)
                Database.RepositoryAttributeUpdate("Last_Maintenance_Date", "Last Maintenance Date", "The date maintenance tasks have been performed through", null, null, newDate);
        }

        #endregion

        #region Folder methods

        /// <summary>
        /// Removes a client repository from this repository
        /// </summary>
        public void RemoveClientRepository(Guid clientRepositoryId)
        {
            Database.ClientRepositoryRemove(clientRepositoryId);
        }

        public void GetFolder(Guid folderId, long baselineVersion, out FolderXml folder)
        {
            string folderName;
            string description;
            Guid? parentFolderId;
            long version;
            bool deleted;
            DateTimeOffset addDt;
            Guid addUserId;

            //Get the folder data
            Database.FolderGet(folderId, out version, out folderName, out parentFolderId, out description, out deleted, out addUserId, out addDt);

            //Get the user data
            long userVersion;
            string addUserName;
            DateTimeOffset userAddDt;
            bool userDeleted;
            string email;
            string settings;
            bool displayWelcome;

            Database.UserProfileGet(addUserId, out userVersion, out addUserName, out email, out userAddDt, out userDeleted, out email, out settings, out displayWelcome);
            
            //Get the folder sessions
            using (DataSet folderSessions = Database.FolderSessionsGet(folderId))
            {
                // The folder's user is passed as addUserName, taken from the UserProfileGet call
                // above.
                folder = RepositoryDataConverter.DBToFolderXml(folderId, version, deleted, true, folderName, parentFolderId, description, null, addDt, addUserName, folderSessions.Tables[0]);    
            }
        }

        public void GetFolders(long baselineVersion, bool includeDetails, out FolderXml[] folders)
        {
            //Get the set of folders based on the version
            using (DataSet foldersDs = Database.FoldersGetByVersion(baselineVersion))
            {
                DataTable foldersTable = foldersDs.Tables[0];

                // With details, each folder is loaded one at a time through GetFolder, which costs
                // one set of queries per row.
                if(!includeDetails)
                    folders = RepositoryDataConverter.DBToFoldersXml(foldersTable);
                else
                {
                    //Get the Ids from the folders data
                    List<FolderXml> folderList = new List<FolderXml>(foldersTable.Rows.Count);
                
                    DataColumn folderIdColumn = foldersTable.Columns["Folder_Id"];
                
                    foreach (DataRow row in foldersTable.Rows)
                    {
                        Guid folderId =	(Guid)row[folderIdColumn];
                    
                        FolderXml folder;
                        GetFolder(folderId, -1, out folder);
                    
                        folderList.Add(folder);                        
                    }
                
                    folders = folderList.ToArray();
                }
            }
        }

        #endregion

        #region Mailbox Methods

        public bool MailboxExists(Guid id)
        {
            return Database.MailboxExists(id);
        }

        public bool GetMailbox(Guid id, out string server, out int port, out string userName, out string password, out bool useSsl, out DateTimeOffset updateDt)
        {
            if (!Database.MailboxExists(id))
            {
                id = Guid.Empty;
                server = null;
                port = 0;
                userName = null;
                password = null;
                useSsl = false;
                updateDt = DateTimeOffset.MinValue;

                return false;
            }
            Database.MailboxGet(id, out server, out port, out userName, out password, out useSsl, out updateDt);
            return true;
        }

        public bool GetMailboxTracking(Guid id, out DateTimeOffset lastContactDt, out bool error, out string statusMessage, out DateTimeOffset updateDt)
        {
            if (!Database.MailboxTrackingExists(id))
            {
                lastContactDt = DateTimeOffset.MinValue;
                error = false;
                statusMessage = null;
                updateDt = DateTimeOffset.MinValue;

                return false;
            }
            Database.MailboxTrackingGet(id, out lastContactDt, out error, out statusMessage, out updateDt);
            return true;
        }

        #endregion
        #region ClientHostSession Methods

        public void GetRequestedSessions(Guid clientHostId, out SessionsListXml sessions)
        {
            //Get the set of requested sessions from the database based on the clientHostid
            sessions = null;

            // The result is always a list object. Its sessions come from the converter and may be
            // empty.
            using (DataSet requestedSessionsDs = Database.ClientHostRequestedSessionsGet(clientHostId))
            {
                sessions = new SessionsListXml();
                sessions.sessions = RepositoryDataConverter.DBToSessionsXml(requestedSessionsDs.Tables[0]);
            }
        }

        #endregion
        
        #region Session Methods

        public void GetSession(Guid sessionId, long baselineVersion, out SessionXml session)
        {
            //Always get the basic header
            long versionNbr;
            bool deleted;
            bool incomplete, processed;
            DateTimeOffset receivedDt;
            DateTimeOffset processedDt;
            Guid sessionUserId;
            
            string productName, appName, appVersion, applicationType, appDescription, caption, statusName, timeZoneCaption; //session detail
            DateTimeOffset startDt, endDt; //session detail
            int durationSec; //session detail
            string agentVersion, userName, userDomain, hostName, dnsDomain; //session detail
            int messageCount, criticalMessageCount, errorMessageCount, warningMessageCount, osPlatformCode; //session detail
            string osVersion, osServicePack, osCultureName, osArchitecture, osBootMode; //session detail
            int osSuiteMask, osProductType; //session detail
            string runtimeVersion, runtimeArchitecture, currentCultureName, currentUICultureName; //session detail
            int memoryMb, processors, processorCores; //session detail
            bool userInteractive, terminalServer; //session detail
            int screenWidth, screenHeight, colorDepth; //session detail
            string commandLine, promotionLevelName, environmentName; //session detail
            bool fileComplete; string fileName; int fileSize; //files

            // The batch lock keeps the header, detail, file and property reads together as one
            // consistent snapshot.
            using (Database.GetBatchLock())
            {
                Database.SessionGet(sessionId, out versionNbr, out deleted, out incomplete, out processed, out receivedDt, out sessionUserId, out processedDt);

                // A deleted session returns only its id, version and deleted flag, with no detail
                // or files.
                if (deleted)
                {
                    session = DataConverter.ToSessionXml(sessionId, versionNbr, deleted);
                }
                else
                {
                    Database.SessionDetailGet(sessionId, out productName, out appName, out appVersion, out applicationType, out appDescription,
                        out caption, out statusName, out timeZoneCaption, out startDt, out endDt, out durationSec,
                        out agentVersion, out userName, out userDomain, out hostName, out dnsDomain,
                        out messageCount, out criticalMessageCount, out errorMessageCount, out warningMessageCount, out osPlatformCode,
                        out osVersion, out osServicePack, out osCultureName, out osArchitecture, out osBootMode, out osSuiteMask, out osProductType,
                        out runtimeVersion, out runtimeArchitecture, out currentCultureName, out currentUICultureName,
                        out memoryMb, out processors, out processorCores, out userInteractive, out terminalServer,
                        out screenWidth, out screenHeight, out colorDepth, out commandLine, out promotionLevelName, out environmentName);

                    // fileName and fileSize keep null and 0 unless a single-stream file exists.
                    fileComplete = Database.SessionFileExists(sessionId);

                    fileName = null;
                    fileSize = 0;

                    if (fileComplete)
                    {
                        Database.SessionFileGet(sessionId, out fileName, out fileSize);
                    }

                    using (DataSet properties = Database.SessionPropertysGet(sessionId))
                    {
                        session = DataConverter.ToSessionXml(sessionId, versionNbr, deleted, incomplete, processed,
                                                             receivedDt, processedDt, "LocalSystem", productName, appName,
                                                             environmentName, promotionLevelName, appVersion, applicationType,
                                                             appDescription, caption, statusName, timeZoneCaption, startDt, endDt,
                                                             durationSec, agentVersion, userName, userDomain, hostName, dnsDomain,
                                                             messageCount, criticalMessageCount, errorMessageCount, warningMessageCount,
                                                             osPlatformCode, osVersion, osServicePack, osCultureName, osArchitecture,
                                                             osBootMode, osSuiteMask, osProductType, runtimeVersion, runtimeArchitecture,
                                                             currentCultureName, currentUICultureName, memoryMb, processors, processorCores,
                                                             userInteractive, terminalServer, screenWidth, screenHeight, colorDepth,
                                                             commandLine, fileComplete, fileSize, null);

                        session.sessionDetail.properties = RepositoryDataConverter.DBToSessionPropertiesXml(properties.Tables[0].Select());
                    }

                    using (DataSet fileFragments = Database.SessionFragmentFilesGet(sessionId))
                    {
                        session.files = RepositoryDataConverter.DBToSessionFilesXml(fileFragments.Tables[0].Select());
                    }
                }
            }
        }
        
        public void GetSessions(long baselineVersion, bool includeDetails, out SessionsListXml sessionsList)
        {
            long sessionsVersion = Database.SessionsVersionGet();

            SessionXml[] sessionsXml = null;
            // When the caller is already current (baselineVersion >= sessionsVersion), sessions
            // stays null, but the current version is still returned.
            if (sessionsVersion > baselineVersion)
            {
                // We cap how much work we're willing to do for a request as a measure of protection against DoS attacks.
                if (baselineVersion != Math.Max(baselineVersion, sessionsVersion - MaxSessionListSize))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Repository",
                              "Reducing session list request because it exceeds the maximum list size.", "The caller has provided a baseline version of {0:N0} which would require sending more data than our maximum list size of {1:N0} so their request will be reduced to the maximum allowed. Current sessions version: {2:N0}",
                              baselineVersion, MaxSessionListSize, sessionsVersion);

                    baselineVersion = Math.Max(baselineVersion, sessionsVersion - MaxSessionListSize);
                }

                //Get the set of sessions from the database based on the version.
                using (DataSet sessionsDs = Database.SessionsGetByVersion(baselineVersion))
                {
                    DataTable sessionsTable = sessionsDs.Tables[0];
                
                    //Get detail and files if at the appropriate detail level
                    if (!includeDetails)
                    {
                        sessionsXml = RepositoryDataConverter.DBToSessionsXml(sessionsTable);
                    }
                    else
                    {
                        // All four detail queries use the same raised baseline so their rows line
                        // up with sessionsTable.
                        using (DataSet sessionDetailsDs = Database.SessionDetailsGetByVersion(baselineVersion))
                        {
                            using (DataSet sessionPropertiesDs = Database.SessionPropertiesGetByVersion(baselineVersion))
                            {
                                using (DataSet sessionFilesDs = Database.SessionFilesGetByVersion(baselineVersion))
                                {
                                    using (DataSet sessionFragmentsDs = Database.SessionFragmentFilesGetByVersion(baselineVersion))
                                    {
                                        sessionsXml = RepositoryDataConverter.DBToSessionsXml(sessionsTable, sessionDetailsDs.Tables[0], sessionFilesDs.Tables[0], sessionFragmentsDs.Tables[0],  sessionPropertiesDs.Tables[0]);
                                    }

                                }

                            }

                        }

                    }
                }
            }

            sessionsList = new SessionsListXml();
            sessionsList.sessions = sessionsXml;
            sessionsList.version = sessionsVersion;
        }

        /// <summary>
        /// Gets the fragment file information for any session files (or parts of files) currently awaiting analysis.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public DataSet GetSessionAnalysisFragmentFiles(Guid sessionId)
        {
            return Database.SessionAnalysisFragmentFilesGet(sessionId);
        }

        public DataSet GetSessionFragmentFiles(Guid sessionId)
        {
            return Database.SessionFragmentFilesGet(sessionId);
        }

        public void GetSessionFiles(Guid sessionId, out SessionFilesListXml filesListXml)
        {
            SessionFileXml[] fileList;
            
            //Get the set of files in this session
            using (DataSet fileFragments = Database.SessionFragmentFilesGet(sessionId))
            {
                fileList = RepositoryDataConverter.DBToSessionFilesXml(fileFragments.Tables[0].Select());
            }
            
            filesListXml = new SessionFilesListXml();
            filesListXml.files = fileList;

            // The single-stream flag is checked only when there are no fragment files.
            if (filesListXml.files == null || filesListXml.files.Length == 0)
            {
                //still nothing, see if we have the single stream version
                filesListXml.singleStreamOnly = Database.SessionFileExists(sessionId);
            }
        }

        public long GetSessionsVersion()
        {
            return Database.SessionsVersionGet();
        }

        public DataSet GetSessionProducts()
        {
            return Database.SessionProductsGet();
        }

        #endregion

        #region Miscellaneous

        public string GetSharedSecret()
        {
            Guid id;
            bool autoPruneData;
            long maximumSizeBytes;
            int minimumAgeDays;
            int maximumAgeDays;
            int clientRepositoryLimit;
            string sharedSecret;
            string defaultTimeZoneCode;
            Guid? defaultEnvironmentId;
            Guid? defaultPromotionLevelId;

            Database.RepositoryGet(out id, out autoPruneData, out maximumSizeBytes, out minimumAgeDays,
                out maximumAgeDays, out clientRepositoryLimit, out sharedSecret, out defaultTimeZoneCode, out defaultEnvironmentId, out defaultPromotionLevelId);

            return sharedSecret;
        }

        public void SetSharedSecret(string newSecret)
        {
            // Id may read the repository row first, when the constructor was given no id.
            Database.RepositorySharedSecretSet(Id, newSecret);
        }

        #endregion

        #region Log Methods

        public Guid SetLogEvent(Guid sessionId, string title, ILogMessage firstOccurrence, DateTimeOffset lastOccurrenceDt,
            int occurrences, out bool isNew, out Guid sessionEventId, out bool isNewSessionEvent, out bool isSuppressed, out bool addedToReview,
            out Guid? issueId, out bool textChanged)
        {
            //Build our fingerprint
            byte[] captionHash = HashString(firstOccurrence.Caption);
            string captionHashText = Convert.ToBase64String(captionHash);

            byte[] detailHash = CreateFingerprint(firstOccurrence);
            string detailHashText = Convert.ToBase64String(detailHash);

            //Figure out if this is within a method for adding in the stack information
            string methodName = null;
            string fileName = null;
            int lineNumber = 0;

            // The file and line are recorded only when method info is also present. Otherwise they
            // stay null and 0.
            if (firstOccurrence.HasMethodInfo)
            {
                methodName = firstOccurrence.MethodName;

                if (firstOccurrence.HasSourceLocation)
                {
                    fileName = firstOccurrence.FileName;
                    lineNumber = firstOccurrence.LineNumber;
                }
            }

            //Call the database
            Guid eventId;
            Guid? eventIssueId;
            bool exceptionInfoChanged;
            // The caption must be non-null. A null caption makes HashString return null, and
            // Convert.ToBase64String throws ArgumentNullException on null.
            Database.LogEventSet(sessionId, firstOccurrence.Severity.ToString(), firstOccurrence.ClassName, firstOccurrence.CategoryName, firstOccurrence.Caption, title,
                captionHashText, detailHashText, occurrences, firstOccurrence.Timestamp, lastOccurrenceDt,
                firstOccurrence.Description, firstOccurrence.Details, methodName, fileName, lineNumber, out eventIssueId, out eventId, out sessionEventId,
                out issueId, out isNew, out isNewSessionEvent, out isSuppressed, out addedToReview, out exceptionInfoChanged);

            // The exception rows are replaced as a set. Removing them first means no rows from the
            // earlier text remain.
            if(exceptionInfoChanged)
            {
                //delete all existing exception info
                Database.ExceptionInfosRemove(eventId);

                //if we have an exception, add it
                if (firstOccurrence.HasException)
                {
                    // The outermost exception gets number 0, and each InnerException gets the next
                    // number in turn.
                    int exceptionNumber = 0;

                    IExceptionInfo exceptionInfo = firstOccurrence.Exception;
                    while (exceptionInfo != null)
                    {
                        Database.ExceptionInfoAdd(Guid.NewGuid(), eventId, exceptionNumber, exceptionInfo.TypeName,
                                                  exceptionInfo.Source, exceptionInfo.Message, exceptionInfo.StackTrace);

                        exceptionNumber++;
                        exceptionInfo = exceptionInfo.InnerException;
                    }
                }
            }

            //and return whether this is a new event or not
            textChanged = (isNew || exceptionInfoChanged);

            return eventId;
        }

        private static byte[] CreateFingerprint(ILogMessage firstOccurrence)
        {
            // Severity, class, category and caption form the fingerprint, so events that differ
            // only in description or details share one hash.
            string[] encode = new string[4];
            encode[0] = firstOccurrence.Severity.ToString();
            encode[1] = firstOccurrence.ClassName;
            encode[2] = firstOccurrence.CategoryName;
            encode[3] = firstOccurrence.Caption;
 
            // The string[] is passed as the params object[] array, so each element fills one
            // placeholder. A null element formats as empty. Example: "Error~Foo~Bar~Failed".
            string data = string.Format("{0}~{1}~{2}~{3}",encode);
            return HashString(data);
        }

        #endregion

        #region Session Methods
        public string GetSessionFileNamePath(RepositoryFileManager fileManager, Guid sessionId)
        {
            string fileNameReal;
            int fileSizeReal;

            //Get the set of files in this session
            Database.SessionFileGet(sessionId, out fileNameReal, out fileSizeReal);

            return fileManager.ConvertToFullyQualifiedFileName(fileNameReal);
        }

        public string GetSessionFragmentFileNamePath(RepositoryFileManager fileManager, Guid sessionId, Guid fileId)
        {
            Guid parentSessionId;
            string fileNameReal;
            int sequenceNum;
            int fileSizeReal;
            long fileSizeBytes;
            DateTimeOffset startDt;
            DateTimeOffset endDt;
            DateTimeOffset recDt;
            bool analysisRequired;

            //Get the fragment file
            Database.SessionFragmentFileGet(fileId, out parentSessionId, out fileSizeBytes, out sequenceNum, out fileNameReal, out fileSizeReal, out startDt, out endDt, out recDt, out analysisRequired);
            // Stops a file id from one session being read through another session's id.
            if (sessionId != parentSessionId)
                throw new ArgumentOutOfRangeException("sessionId", "The provided file Id does exist but is not related to the specified session Id");

            return fileManager.ConvertToFullyQualifiedFileName(fileNameReal);
        }

        public void ClearSessionFragmentAnalysisRequried(Guid fileId)
        {
            Guid sessionId;
            string fileName;
            int fileSizeReal;
            long fileSizeBytes;
            int sequenceNum;
            DateTimeOffset startDt;
            DateTimeOffset endDt;
            DateTimeOffset recDt;
            bool analysisRequired;

            //Get the current values
            Database.SessionFragmentFileGet(fileId, out sessionId, out fileSizeBytes, out sequenceNum, out fileName, out fileSizeReal, out recDt, out startDt, out endDt, out analysisRequired);

            // and just change the one
            if (analysisRequired)
                Database.SessionFragmentFileUpdate(fileId, sessionId, fileSizeBytes, sequenceNum, fileName, fileSizeReal, startDt, endDt, false);
        }

        /// <summary>
        /// Removes the specified file complete
        /// </summary>
        /// <returns>True if the file record was removed, false if the file could not be removed for some reason such as the file isn't in the repository</returns>
        public bool RemoveSessionFragmentFile(Guid fileId)
        {
            return Database.SessionFragmentFileRemove(fileId);
        }

        /// <summary>
        /// Removes a single session file for a session
        /// </summary>
        /// <param name="sessionId">The session to remove the file for</param>
        /// <returns></returns>
        public bool RemoveSessionFile(Guid sessionId)
        {
            return Database.SessionFileRemove(sessionId);
        }

        /// <summary>
        /// Removes a session
        /// </summary>
        public bool RemoveSession(Guid sessionId, out string fileNamePath)
        {
            return Database.SessionRemove(sessionId, out fileNamePath);
        }

        public void SaveClientHostSession(Guid clientId, Guid sessionId, IPAddress address)
        {
            // Stored as Base64 of the raw address bytes: 4 bytes (8 characters) for IPv4, 16 bytes
            // (24 characters) for IPv6.
            byte[] network = address.GetAddressBytes();
            string networkText = Convert.ToBase64String(network);

            Database.ClientHostSessionSet(clientId, sessionId, networkText);
        }
        #endregion

        #region Mailbox Methods

        /// <summary>
        /// Removes a mailbox from the repository
        /// </summary>
        /// <param name="id">The Uid of the mailbox to remove</param>
        /// <returns>True if the mailbox was sucessfully removed. False if the mailbox does not exist</returns>
        public bool RemoveMailbox(Guid id)
        {
            return Database.MailboxRemove(id);
        }
        public void SaveMailbox(Guid id, string server, int port, string userName, string password, bool useSsl)
        {
            Database.MailboxSet(id, server, port, userName, password, useSsl);       
        }

        public void SaveMailboxTracking(Guid id, DateTimeOffset lastContactDt, bool error, string statusMessage)
        {
            Database.MailboxTrackingSet(id, lastContactDt, error, statusMessage);
        }

        #endregion
        #region Repository Management Methods
        public void SaveRepositorySessionsVersion(Guid repositoryId, long version)
        {
            //we need the other fields to avoid setting a NULL
            string hostName;
            string computerKey;
            long currentVersion;
            string publicKey;
            string strStatus;

            // The existing row is read first so the update below writes back its other fields
            // unchanged. A missing repository is logged and then reported as
            // GarvatecServerException.
            try
            {
                DateTimeOffset startDt;
                DateTimeOffset updateDt;
                Database.ClientRepositoryGet(repositoryId, out hostName, out computerKey, out startDt, out updateDt, out currentVersion, out publicKey, out strStatus);
            }                
            catch(Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Repository", "Requested Repository Id Not Found", "An attempt was made by a client to set the sessions version for a repository that couldn't be found.\r\nRepository Id: {0}\r\nInner Exception: {1}", repositoryId, ex);
                throw new GarvatecServerException("There is no client repository with the specified Id.");
            }

            // The write is skipped when the version already matches.
            if (currentVersion != version)
            {
                Database.ClientRepositoryUpdate(repositoryId, hostName, computerKey, version, publicKey, strStatus);
            }
        }
        #endregion

        #region Save Server Module METHODS

        /// <summary>
        /// Saves the provided folder
        /// </summary>
        /// <param name="folderXml"></param>
        public void SaveFolder(FolderXml folderXml, RepositoryTransaction transaction)
        {
            //Create a critical section because we don't want anyone automatically deleting sessions that are in an unsaved state while we're doing this
            using (Database.GetBatchLock())
            {
                // Deletion only marks the folder with the transaction's folders version; the row
                // itself is kept.
                if(folderXml.deleted)
                {
                    //Delete the folder
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository.Folder", "Folder Delete Requested", "The user has requested to delete the folder {0} from the repository.\r\nBaseline Version: {1}\r\n", folderXml.id, folderXml.version);

                    Guid folderId = new Guid(folderXml.id);

                    //The client might send some spurious delete requests when they don't know if a folderXml is in a certain state or not. Ignore these but log for audit.
                    if (!Database.FolderExists(folderId))
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository.Folder", "Folder Already Deleted", "The user requested to delete the folder {0} from the repository but it does not exist, so no action is necessary.", folderId);    
                    }
                    else
                    {
                        Database.FolderMarkDeleted(folderId, transaction.FoldersVersion);

                        Log.Write(LogMessageSeverity.Information, "Loupe.Server.Repository.Folder", "Folder Deleted", "The user {0} request to delete folder {1} was completed successfully.\r\nNew Folders Version: {2}\r\n", transaction.AuditUser, folderId, transaction.FoldersVersion);
                    }
                }
                else
                {
                    //Add or Update the folder
                    Guid folderId = new Guid(folderXml.id);

                    //Need to determine if this is a new folderXml or an existing folderXml... if the folderXml exists, this is an update regardless of what the folderXml
                    //thinks.
                    if (!Database.FolderExists(folderId))
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository.Folder", "Folder Add Requested", "The user has requested to Add folder {0} to the repository.\r\n", folderXml.id);
                        //Add our new folderXml
                        long version = 0;
                        bool deleted = false;
                        string folderName = null, description = null, addUserName = null, serverMessage = null;
                        Guid? parentFolderId = null;

                        // FromFolderXml returns false with a reason in serverMessage. That reason
                        // is logged and thrown to the caller.
                        if (DataConverter.FromFolderXml(folderXml, ref folderId, ref version, ref deleted, ref folderName, ref parentFolderId, ref description, ref addUserName, ref serverMessage))
                        {
                            Database.FolderAdd(folderId, transaction.FoldersVersion, folderName, parentFolderId, description, false, transaction.AuditUserId);

                            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Repository.Folder", "Folder Added", "The user {0} request to add folder {1} was completed successfully.\r\nNew Folders Version: {2}\r\nFolder Name: {3}\r\n", transaction.AuditUser, folderId, transaction.FoldersVersion, folderName);

                            //and add/update the folderXml sessions
                            SaveFolderSessions(folderXml, transaction.AuditUser);
                        }
                        else
                        {
                            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Repository.Folder", "Unable to Add Folder", "The user {0} requested to save folder {1}, which is being interpreted as an add but the request couldn't be completed because:\r\n{2}", transaction.AuditUser, folderId, serverMessage);
                            throw new GarvatecServerException("Unable to save folder because:\r\n" + serverMessage);
                        }
                    }
                    else
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository.Folder", "Folder Save Requested", "The user has requested to Save folder {0} to the repository.\r\n", folderXml.id);

                        //Update the existing folderXml
                        long version = 0;
                        bool deleted = false;
                        string folderName = null, description = null, addUserName = null, serverMessage = null;
                        Guid? parentFolderId = null;

                        if (DataConverter.FromFolderXml(folderXml, ref folderId, ref version, ref deleted, ref folderName, ref parentFolderId, ref description, ref addUserName, ref serverMessage))
                        {
                            Database.FolderUpdate(folderId, transaction.FoldersVersion, folderName, parentFolderId, description, false, transaction.AuditUserId);
                            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Repository.Folder", "Folder Saved", "The user {0} request to add folder {1} was completed successfully.\r\nNew Folders Version: {2}\r\nFolder Name: {3}\r\n", transaction.AuditUser, folderId, transaction.FoldersVersion, folderName);

                            //and add/update the folderXml sessions
                            SaveFolderSessions(folderXml, transaction.AuditUser);
                        }
                        else
                        {
                            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Repository.Folder", "Unable to Save Folder", "The user {0} requested to save folder {1} but the request couldn't be completed because:\r\n{2}", transaction.AuditUser, folderId, serverMessage);
                            throw new GarvatecServerException("Unable to save folder because:\r\n" + serverMessage);
                        }
                    }
                } //not deleted
            } // using
        }

        /// <summary>
        /// Applies the sessions removed from and added to the provided folder
        /// </summary>
        private void SaveFolderSessions(FolderXml folderXml, string updateUser)
        {
            // Without detail there is no session change to apply.
            if (folderXml == null || folderXml.folderDetail == null)
                return;

            Guid folderId = new Guid(folderXml.id);

            //first take out the sessions that were removed
            SessionXml[] removedSessions = folderXml.folderDetail.removedSessions;
            if (removedSessions != null)
            {
                foreach (SessionXml removedSession in removedSessions)
                {
                    // Each session is handled on its own. A failure is logged, and the rest of the
                    // list still runs.
                    try
                    {
                        Guid sessionId = new Guid(removedSession.id);
                        Database.FolderSessionRemove(folderId, sessionId);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, "Loupe.Server.Repository.Folder", "Unable to Remove Session from Folder", "The user {0} requested to remove session '{2}' from folder {1} but an exception was thrown:\r\n{3}", updateUser, folderXml.id, removedSession.id, ex.Message);
                    }
                }
            }

            //then put in the sessions that were added
            SessionXml[] addedSessions = folderXml.folderDetail.addedSessions;
            if (addedSessions != null)
            {
                foreach (SessionXml addedSession in addedSessions)
                {
                    try
                    {
                        Guid folderSessionId = Guid.NewGuid();
                        Guid sessionId = new Guid(addedSession.id);
                        Database.FolderSessionAdd(folderSessionId, folderId, sessionId);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, "Loupe.Server.Repository.Folder", "Unable to Add Session To Folder", "The user {0} requested to add session '{2}' to folder {1} but an exception was thrown:\r\n{3}", updateUser, folderXml.id, addedSession.id, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Updates or adds a session (header only) to a relational store. 
        /// </summary>
        /// <param name="session">The session header to update</param>
        /// <param name="isComplete">True if the session has all file fragments listed that are in the repository and is complete</param>
        /// <returns>True if the session was new, false if the session already existed</returns>
        public bool AddOrUpdateSession(SessionHeader session, bool isComplete, RepositoryTransaction transaction)
        {
            //Create a critical section because we don't want anyone automatically deleting sessions that are in an unsaved state while we're doing this
            using (Database.GetBatchLock())
            {
                //First, update the main session table
                bool hasSessionDetails = false;
                // newSession is true when the session row already exists, so the return value
                // !newSession is true only for a session that was added here.
                bool newSession = Database.SessionExists(session.Id);

                // Detail existence is checked only for existing sessions. A session added here
                // always gets its detail added.
                if (newSession)
                {
                    hasSessionDetails = Database.SessionDetailExists(session.Id);
                }

                if (newSession)
                {
                    Database.SessionUpdate(session.Id, transaction.SessionsVersion, false, isComplete, true, transaction.AuditUserId);
                }
                else
                {
                    Database.SessionAdd(session.Id, transaction.SessionsVersion, false, isComplete, true, transaction.AuditUserId);
                }

                if (hasSessionDetails)
                {
                    // just update it
                    Database.SessionDetailUpdate(session.Id, session.Product, session.Application, session.ApplicationVersion.ToString(),
                        session.ApplicationTypeName, session.ApplicationDescription, session.Caption, session.StatusName,
                        session.TimeZoneCaption, session.StartDateTime, session.EndDateTime, (int)(session.EndDateTime - session.StartDateTime).TotalSeconds,
                        session.AgentVersion.ToString(), session.UserName, session.UserDomainName, session.HostName, session.DnsDomainName,
                        session.MessageCount, session.CriticalCount, session.ErrorCount, session.WarningCount, session.OSPlatformCode,
                        session.OSVersion.ToString(), session.OSServicePack, session.OSCultureName, session.OSArchitecture.ToString(),
                        session.OSBootMode.ToString(), session.OSSuiteMask, session.OSProductType, session.RuntimeVersion.ToString(),
                        session.RuntimeArchitecture.ToString(), session.CurrentCultureName, session.CurrentUICultureName,
                        session.MemoryMB, session.Processors, session.ProcessorCores, session.UserInteractive, session.TerminalServer,
                        session.ScreenWidth, session.ScreenHeight, session.ColorDepth, session.CommandLine, session.PromotionLevel, session.Environment);
                }
                else
                {
                    //otherwise add it
                    Database.SessionDetailAdd(session.Id, session.Product, session.Application, session.ApplicationVersion.ToString(),
                        session.ApplicationTypeName, session.ApplicationDescription, session.Caption, session.StatusName,
                        session.TimeZoneCaption, session.StartDateTime, session.EndDateTime, (int)(session.EndDateTime - session.StartDateTime).TotalSeconds,
                        session.AgentVersion.ToString(), session.UserName, session.UserDomainName, session.HostName,
                        session.DnsDomainName, session.MessageCount, session.CriticalCount, session.ErrorCount, session.WarningCount,
                        session.OSPlatformCode, session.OSVersion.ToString(), session.OSServicePack, session.OSCultureName,
                        session.OSArchitecture.ToString(), session.OSBootMode.ToString(), session.OSSuiteMask, session.OSProductType,
                        session.RuntimeVersion.ToString(), session.RuntimeArchitecture.ToString(), session.CurrentCultureName,
                        session.CurrentUICultureName, session.MemoryMB, session.Processors, session.ProcessorCores, session.UserInteractive,
                        session.TerminalServer, session.ScreenWidth, session.ScreenHeight, session.ColorDepth, session.CommandLine,
                        session.PromotionLevel, session.Environment);

                    //add our well-known properties
                    foreach (KeyValuePair<string, string> nameValue in session.Properties)
                    {
                        // A failing property add is ignored, and the remaining properties are
                        // still added.
                        try
                        {
                            Database.SessionPropertyAdd(Guid.NewGuid(), session.Id, nameValue.Key, nameValue.Value);
                        }
                        catch
                        {
                            //do nothing.                            
                        }    
                    }

                    //automatically add the session to any appropriate categories
                    Database.SessionCategorizationAssign(session.Id, session.Product, session.Application, session.ApplicationType.ToString(),
                        session.ApplicationVersion.ToString(), session.Environment, session.PromotionLevel);
                }

                //and return whether this is a new session or not
                return !newSession;
            }
        }
        /// <summary>
        /// Updates or adds a session header (or session header and session detail) to a relational store. 
        /// </summary>
        /// <param name="session">The session header with session detail to save</param>
        /// <param name="isComplete">True if the session has all file fragments listed that are in the repository and is complete</param>
        /// <returns>True if the session was new, false if the session already existed</returns>
        public bool AddOrUpdateSession(SessionXml session, bool isComplete, RepositoryTransaction transaction)
        {
            //Create a critical section because we don't want anyone automatically deleting sessions that are in an unsaved state while we're doing this
            using (Database.GetBatchLock())
            {
                // The check runs inside the lock, before any row is written.
                if (session.sessionDetail == null)
                    throw new ArgumentNullException("session", "The provided session is incomplete.  Session details are required to add or update a session");

                //First, update the main session table
                Guid sessionId = new Guid(session.id);
                bool hasSessionDetails = false;

                // Same meaning as in the SessionHeader overload: true when the row exists, so the
                // return value is true only for a session added here.
                bool newSession = Database.SessionExists(sessionId);

                if (newSession)
                {
                    hasSessionDetails = Database.SessionDetailExists(sessionId);    
                }

                if (newSession)
                {
                    Database.SessionUpdate(sessionId, transaction.SessionsVersion, false, isComplete, true, transaction.AuditUserId);
                }
                else
                {
                    Database.SessionAdd(sessionId, transaction.SessionsVersion, false, isComplete, true, transaction.AuditUserId);
                }

                SessionDetailXml details = session.sessionDetail;
                DateTimeOffset startDt = DataConverter.FromDateTimeOffsetXml(details.startDt);
                DateTimeOffset endDt = DataConverter.FromDateTimeOffsetXml(details.endDt);

                if (hasSessionDetails)
                {
                    //just update it
                    Database.SessionDetailUpdate(sessionId, details.productName, details.applicationName, details.applicationVersion, details.applicationType.ToString(),
                        details.applicationDescription, details.caption, details.status.ToString(), details.timeZoneCaption, startDt, endDt, details.durationSec,
                        details.agentVersion, details.userName, details.userDomainName, details.hostName, details.dnsDomainName, details.messageCount, details.criticalMessageCount,
                        details.errorMessageCount, details.warningMessageCount, details.osPlatformCode, details.osVersion, details.osServicePack, details.osCultureName,
                        details.osArchitecture.ToString(), details.osBootMode.ToString(), details.osSuiteMaskCode, details.osProductTypeCode, details.runtimeVersion, 
                        details.runtimeArchitecture.ToString(), details.currentCultureName, details.currentUiCultureName, details.memoryMb, details.processors, details.processorCores,
                        details.userInteractive, details.terminalServer, details.screenWidth, details.screenHeight, details.colorDepth, details.commandLine, 
                        details.promotionLevelName, details.environmentName);
                }
                else
                {
                    //otherwise add it
                    Database.SessionDetailAdd(sessionId, details.productName, details.applicationName, details.applicationVersion,
                        details.applicationType.ToString(), details.applicationDescription, details.caption, details.status.ToString(),
                        details.timeZoneCaption, startDt, endDt, details.durationSec, details.agentVersion, details.userName, details.userDomainName, details.hostName,
                        details.dnsDomainName, details.messageCount, details.criticalMessageCount, details.errorMessageCount, details.warningMessageCount, details.osPlatformCode,
                        details.osVersion, details.osServicePack, details.osCultureName, details.osArchitecture.ToString(), details.osBootMode.ToString(), details.osSuiteMaskCode,
                        details.osProductTypeCode, details.runtimeVersion, details.runtimeArchitecture.ToString(), details.currentCultureName, details.currentUiCultureName,
                        details.memoryMb, details.processors, details.processorCores, details.userInteractive, details.terminalServer, details.screenWidth, details.screenHeight,
                        details.colorDepth, details.commandLine, details.promotionLevelName, details.environmentName);

                    //add the session properties
                    if (details.properties != null)
                    {
                        foreach (SessionPropertyXml property in details.properties)
                        {
                            try
                            {
                                Database.SessionPropertyAdd(new Guid(property.id), sessionId, property.name, property.value);    
                            }
                            catch
                            {
                                //do nothing.                            
                            }    
                        }
                    }

                    //automatically add the session to any appropriate categories
                    Database.SessionCategorizationAssign(sessionId, details.productName, details.applicationName, details.applicationType.ToString(),
                        details.applicationVersion, details.environmentName, details.promotionLevelName);
                }

                //and return whether this is a new session or not
                return !newSession;
            }
        }

        public void UpdateSession(Guid sessionId, bool isComplete, RepositoryTransaction transaction)
        {
            Database.SessionUpdate(sessionId, transaction.SessionsVersion, false, isComplete, true, transaction.AuditUserId);
        }

        /// <summary>
        /// Adds single stream file complete for a session
        /// </summary>
        public void AddOrUpdateSessionFile(Guid sessionId, string relativeFileNamePath, long fileSizeBytes, RepositoryTransaction transaction)
        {
            // The size is cast to int. Sizes above int.MaxValue (about 2 GB) do not fit and wrap
            // under the default unchecked context.
            Database.SessionFileSet(sessionId, transaction.SessionsVersion, relativeFileNamePath, (int)fileSizeBytes, transaction.AuditUserId);
        }

        /// <summary>
        /// Adds a session file part to the repository
        /// </summary>
        public void AddSessionFragmentFile(Guid id, Guid sessionId, int sequenceNum, string relativeFileNamePath, int fileSizeBytes,
                            DateTimeOffset startDt, DateTimeOffset endDt, bool analysisRequired, RepositoryTransaction transaction)
        {
            Database.SessionFragmentFileAdd(id, sessionId, transaction.SessionsVersion, sequenceNum, relativeFileNamePath, fileSizeBytes,
                                            startDt, endDt, analysisRequired);
        }

        public bool SessionExists(Guid sessionId)
        {
            return Database.SessionExists(sessionId);
        }

        public bool SessionFileExists(Guid sessionId)
        {
            return Database.SessionFileExists(sessionId);
        }

        public bool SessionFragmentFileExists(Guid fileId)
        {
            return Database.SessionFragmentFileExists(fileId);
        }

        public long AddQueuedEvent(Guid repositoryId, string sourceName, string eventName, Guid? sourceItemId, Guid? sourceUserId, bool allowDuplicateEvent)
        {
            //Now queue the light weight session events (don't wait for agent to handle it)
            long eventIdent;

            long? returnValue;
            Database.EventQueueAdd(repositoryId, sourceName, eventName, sourceItemId, sourceUserId, allowDuplicateEvent, out returnValue);
            // A null identity from the database is returned as 0, so 0 means no event identity was
            // produced.
            if (returnValue == null)
                return 0;
            
            eventIdent = (long)returnValue;

            return eventIdent;
        }

        public void DequeueEvent(string processingHost, int processingPid, out long? eventIdent, out Guid? repositoryId, out string sourceName, out string eventName, out Guid? sourceItemId, out Guid? sourceUserId, out DateTime? queueEntryDt)
        {
            Database.EventQueueDequeue(processingHost, processingPid, out eventIdent, out repositoryId, out sourceName, out eventName, out sourceItemId, out sourceUserId, out queueEntryDt);
        }

        public void RemoveQueuedEvent(long eventIdent)
        {
            Database.EventQueueRemove(eventIdent);
        }

        public void RequeueEvents(string processingHost, int processingPid)
        {
            Database.EventQueueRequeue(processingHost, processingPid);
        }

        public void RequeueEvents(Guid repositoryId)
        {
            Database.EventQueueRepositoryRequeue(repositoryId);
        }

        public void PendEvent(long eventIdent)
        {
            Database.EventQueuePend(eventIdent);
        }
        /// <summary>
        /// Adds a single session analysis record.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="analysisVersion"></param>
        /// <param name="lastSequence">The latest message sequence that has already been analyzed. Zero (0) indicates that the complete session file has been analyzed.</param>
        public void AddOrUpdateSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo, long lastSequence,
                                                bool hasLocation, string country, string state, string city, string postalCode, int? timeZoneOffset)
        {
            Database.SessionAnalysisSet(sessionId, analysisVersion.ToString(), versionInfo.FamilyName, versionInfo.EditionName, versionInfo.ServicePack, lastSequence, 
                            hasLocation, country, state, city, postalCode, timeZoneOffset);
        }

        /// <summary>
        /// Resets a session analysis record to allow it to be analyzed again from the beginning.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="analysisVersion"></param>
        /// <param name="versionInfo"></param>
        /// <returns>The new test count value for the session. -1 if the session doesn't exist, 0 if the session isn't yet analyzed.</returns>
        public long ResetSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo)
        {
            return Database.SessionAnalysisReset(sessionId, analysisVersion.ToString(), versionInfo.FamilyName, versionInfo.EditionName, versionInfo.ServicePack,
                                                 true, null, null, null, null, null);
        }
        #endregion

        #region UserProfile methods

        /// <summary>
        /// Gets a user name based on an id
        /// </summary>
        public string GetUserName(Guid userId)
        {
            long version;
            string name;
            DateTimeOffset addDt;
            bool deleted;
            string email;
            string settings;
            bool displayWelcome;

            Database.UserProfileGet(userId, out version, out name, out email, out addDt, out deleted, out email, out settings, out displayWelcome);
            return name;
        }

        #endregion

        #region Metrics

        public Guid AddOrGetMetricDefinition(Guid sessionId, string name, string metricType, string category, string counterName, string caption,
                                          string description)
        {


            // The new id is only a candidate. When the definition already exists, the returned id
            // is the existing one.
            Guid metricDefinitionId = Guid.NewGuid();
            Guid returnMetricDefinitionId;

            Database.MetricDefinitionAddOrGet(metricDefinitionId, sessionId, name, metricType, category, counterName,
                                              caption, description, out returnMetricDefinitionId);

            return returnMetricDefinitionId;
        }

        public Guid AddMetricInstance(Guid sessionId, Guid metricDefinitionId, String instanceName, Int32 sampleCount,
                                Double minValue, Double maxValue, Double averageValue, double percentileValue)
        {
            Guid metricInstanceId = Guid.NewGuid();

            Database.MetricInstanceAdd(metricInstanceId, metricDefinitionId, sessionId, instanceName, sampleCount, minValue, maxValue,
                                       averageValue, percentileValue);

            return metricInstanceId;
        }

        #endregion

        #region Issue Management

        public Guid AddIssue(Guid sessionEventId, IssueStatus status, string caption, string description, string workaround, bool isPublic,
            string publicCaption, string publicDescription, string publicWorkaround, string systemNote, Guid? assignedUserId, Guid auditUserId)
        {
            return Database.IssueAdd(sessionEventId, status.ToString(), caption, description, workaround, isPublic, publicCaption,
                                       publicDescription, publicWorkaround, systemNote, assignedUserId, auditUserId);
        }

        public Guid AddIssueNote(Guid issueId, string note, IssueNoteCategory category, Guid auditUserId)
        {
            return Database.IssueNoteAdd(issueId, note, category.ToString(), auditUserId);
        }

        public void AddIssueSessionEvent(Guid issueId, Guid sessionEventId, string systemNote, Guid auditUserId)
        {
            Database.IssueSessionEventAdd(issueId, sessionEventId, systemNote, auditUserId);
        }

        public void ReopenIssue(Guid issueId, string systemNote, Guid auditUserId)
        {
            Database.IssueReopen(issueId, systemNote, auditUserId);
        }
        #endregion

        #region Static Methods

        /// <summary>Hashes a string using SHA1.</summary>
        /// <param name="source">A string to hash.</param>
        /// <returns>The hash bytes, or null if the source is null.</returns>
        private static byte[] HashString(string source)
        {
            // The text is hashed as UTF-16 little-endian bytes. SHA-1 yields 20 bytes, which is 28
            // Base64 characters.
            if (source == null)
                return null;

            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            {
                UnicodeEncoding encoder = new UnicodeEncoding();
                return sha1.ComputeHash(encoder.GetBytes(source));
            }
        }

        #endregion
    }
}
