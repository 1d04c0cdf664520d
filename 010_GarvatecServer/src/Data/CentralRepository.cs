using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Data.Internal;
using Garvatec.Server.Management;
using Garvatec.Server.Notifications;
using LogMessageSeverity = Garvatec.Analyst.Data.LogMessageSeverity;
using Session = Garvatec.Monitor.Session;
using SessionHeader = Garvatec.Monitor.SessionHeader;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// One repository of the hub: the sessions, folders, users and events it stores in its
    /// repository database, the session files it keeps under its folder, its full-text index, and
    /// the engines that work over them.
    /// </summary>
    public class CentralRepository : ISessionStore, IRepositoryAnalysisDataProvider, IEventQueueStore, IDisposable
    {
        private readonly object m_Lock = new object();
        private readonly ServerContext m_Context;
        private readonly string m_BaseUrl;
        private readonly DatabaseProviderSettingsBase m_ProviderSettings;
        private readonly string m_RepositoryPath;
        private readonly Tenant m_Tenant;
        private readonly AuthorizationContext m_Authorization = new AuthorizationContext();

        private RepositoryRelationalStore m_Database;
        private RepositoryFileManager m_FileManager;
        private TempSessionDataFileManager m_TempFileManager;
        private CentralRepositorySettings m_CurrentSettings;
        private AddInManager m_AddInManager;
        private RepositorySubscriptionEngine m_SubscriptionEngine;
        private NotificationEngine m_NotificationEngine;
        private SessionEventEngine m_SessionEventEngine;
        private RepositoryProductManager m_ProductManager;
        private BatchOperation m_CurrentBatch;
        private bool m_Disposed;

        /// <summary>
        /// Creates the repository of a single-repository hub over the given database, with its files
        /// under the given folder. Nothing is opened until <see cref="Open"/>.
        /// </summary>
        public CentralRepository(ServerContext context, string baseUrl, DatabaseProviderSettingsBase providerSettings, string repositoryPath)
            : this(context, baseUrl, providerSettings, repositoryPath, null)
        {
        }

        /// <summary>
        /// Creates the repository of one tenant of a multitenant hub.
        /// </summary>
        public CentralRepository(ServerContext context, string baseUrl, SqlDatabaseProviderSettings providerSettings, string repositoryPath, Tenant tenant)
            : this(context, baseUrl, (DatabaseProviderSettingsBase)providerSettings, repositoryPath, tenant)
        {
        }

        private CentralRepository(ServerContext context, string baseUrl, DatabaseProviderSettingsBase providerSettings, string repositoryPath, Tenant tenant)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (providerSettings == null)
                throw new ArgumentNullException("providerSettings");
            if (string.IsNullOrEmpty(repositoryPath))
                throw new ArgumentNullException("repositoryPath");

            m_Context = context;
            m_BaseUrl = baseUrl;
            m_ProviderSettings = providerSettings;
            m_RepositoryPath = repositoryPath;
            m_Tenant = tenant;
        }

        #region Events

        /// <summary>Raised when an event is added to the repository's event queue.</summary>
        public event EventHandler QueueChanged;

        /// <summary>Raised when the outermost batch operation starts.</summary>
        public event EventHandler BatchOperationStart;

        /// <summary>Raised when the outermost batch operation ends.</summary>
        public event EventHandler BatchOperationEnd;

        #endregion

        #region Open, validate, dispose

        /// <summary>
        /// Opens the repository database (creating it from the starter database when it does not
        /// exist) and checks its schema, upgrading it when allowed.
        /// </summary>
        public void Open(bool autoUpgradeDatabase, ProgressMonitorStack progressMonitors)
        {
            Validate(autoUpgradeDatabase, progressMonitors);
        }

        /// <summary>
        /// Makes sure the repository database is open and current; a database that fails its first
        /// check is repaired and checked again.
        /// </summary>
        public void Validate(bool autoUpgradeDatabase, ProgressMonitorStack progressMonitors)
        {
            lock (m_Lock)
            {
                if (m_Disposed)
                    throw new ObjectDisposedException(GetType().Name);

                if (m_Database != null)
                    return;

                Directory.CreateDirectory(m_RepositoryPath);

                // A tenant's repository takes the tenant's key, so events queued for the tenant find it.
                RepositoryRelationalStore database = new RepositoryRelationalStore(m_ProviderSettings, (m_Tenant != null) ? m_Tenant.Id : (Guid?)null);
                database.Open();

                try
                {
                    database.Validate(autoUpgradeDatabase, false, progressMonitors);
                }
                catch (Exception ex)
                {
                    if (!(m_ProviderSettings is VistaDBDatabaseProviderSettings))
                        throw;

                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Garvatec.Server.Repository", "First chance repository validation failed, will repair and retry", "Repository Path: {0}", m_RepositoryPath);
                    database.Validate(autoUpgradeDatabase, true, progressMonitors);
                }

                m_FileManager = new RepositoryFileManager(m_RepositoryPath);
                m_TempFileManager = new TempSessionDataFileManager(database, m_FileManager);
                m_Database = database;
            }
        }

        /// <summary>
        /// Closes the repository database and stops the engines the repository started.
        /// </summary>
        public void Dispose()
        {
            lock (m_Lock)
            {
                if (m_Disposed)
                    return;

                m_Disposed = true;

                if (m_Database != null)
                {
                    m_Database.Dispose();
                    m_Database = null;
                }
            }

            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties

        /// <summary>The key of the repository.</summary>
        public Guid Id
        {
            get { return Database.Id; }
        }

        /// <summary>The address under which the hub serves this repository.</summary>
        public string BaseUrl
        {
            get { return m_BaseUrl; }
        }

        /// <summary>The name of the repository: the tenant name, or "Hub" for a single repository.</summary>
        public string Name
        {
            get { return (m_Tenant != null) ? m_Tenant.Name : "Hub"; }
        }

        /// <summary>The caption of the repository.</summary>
        public string Caption
        {
            get { return (m_Tenant != null) ? m_Tenant.Name : "Hub Repository"; }
        }

        /// <summary>Describes the repository by where it keeps its data.</summary>
        public string Description
        {
            get { return string.Format("Repository stored in {0}", m_RepositoryPath); }
        }

        /// <summary>The hub repository accepts sessions, so it is never read-only.</summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>The user recorded as the author of changes the hub makes by itself.</summary>
        public Guid DefaultAuditUserId
        {
            get { return Database.SystemUserId; }
        }

        /// <summary>The repository settings as they were when first read.</summary>
        public CentralRepositorySettings CurrentSettings
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_CurrentSettings == null)
                        m_CurrentSettings = GetRepositorySettings();

                    return m_CurrentSettings;
                }
            }
        }

        /// <summary>The add-ins loaded for this repository.</summary>
        public AddInManager AddInManager
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_AddInManager == null)
                        m_AddInManager = new AddInManager(GarvatecEnvironment.Hub, this, Path.Combine(m_RepositoryPath, "AddIns"));

                    return m_AddInManager;
                }
            }
        }

        /// <summary>The subscriptions through which this repository copies sessions from other hubs.</summary>
        public RepositorySubscriptionEngine SubscriptionEngine
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_SubscriptionEngine == null)
                        m_SubscriptionEngine = new RepositorySubscriptionEngine(this, Path.Combine(m_RepositoryPath, "Subscriptions"));

                    return m_SubscriptionEngine;
                }
            }
        }

        /// <summary>The engine that sends the repository's notifications.</summary>
        public NotificationEngine NotificationEngine
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_NotificationEngine == null)
                        m_NotificationEngine = new NotificationEngine(this, m_Context.MailMessageQueue);

                    return m_NotificationEngine;
                }
            }
        }

        /// <summary>The engine that turns analysed sessions into session events and issues.</summary>
        public SessionEventEngine SessionEventEngine
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_SessionEventEngine == null)
                        m_SessionEventEngine = new SessionEventEngine(this, m_Context);

                    return m_SessionEventEngine;
                }
            }
        }

        /// <summary>The products, applications and versions of the stored sessions.</summary>
        public IList<IRepositoryProduct> Products
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_ProductManager == null)
                        m_ProductManager = new RepositoryProductManager(Database.GetSessionProducts);

                    return m_ProductManager.Products;
                }
            }
        }

        /// <summary>A summary of every stored session.</summary>
        public ISessionSummaryCollection Sessions
        {
            get
            {
                SessionSummaryCollection sessions = new SessionSummaryCollection();
                SessionsListXml list;
                Database.GetSessions(0, true, out list);
                if (list.sessions != null)
                {
                    foreach (SessionXml session in list.sessions)
                    {
                        if (!session.deleted && (session.sessionDetail != null))
                            sessions.Add(new SessionSummary(ToSessionHeader(session)));
                    }
                }

                return sessions;
            }
        }

        private static SessionHeader ToSessionHeader(SessionXml session)
        {
            SessionDetailXml detail = session.sessionDetail;
            SessionHeader header = new SessionHeader();
            header.Id = new Guid(session.id);
            header.Product = detail.productName;
            header.Application = detail.applicationName;
            header.Environment = detail.environmentName;
            header.PromotionLevel = detail.promotionLevelName;
            header.ApplicationDescription = detail.applicationDescription;
            header.Caption = detail.caption;
            header.TimeZoneCaption = detail.timeZoneCaption;
            header.StartDateTime = DataConverter.FromDateTimeOffsetXml(detail.startDt);
            header.EndDateTime = DataConverter.FromDateTimeOffsetXml(detail.endDt);
            header.UserName = detail.userName;
            header.UserDomainName = detail.userDomainName;
            header.HostName = detail.hostName;
            header.DnsDomainName = detail.dnsDomainName;
            header.MessageCount = detail.messageCount;
            header.CriticalCount = detail.criticalMessageCount;
            header.ErrorCount = detail.errorMessageCount;
            header.WarningCount = detail.warningMessageCount;

            Version version;
            if (Version.TryParse(detail.applicationVersion, out version))
                header.ApplicationVersion = version;

            SessionStatus status;
            if (Enum.TryParse(detail.status.ToString(), true, out status))
                header.Status = status;

            return header;
        }

        /// <summary>True while a batch operation is open.</summary>
        public bool InBatch
        {
            get { return m_CurrentBatch != null; }
        }

        #endregion

        #region Contexts and settings

        /// <summary>
        /// Returns a new Entity Framework context over the repository database.
        /// </summary>
        public IDbContext GetContext()
        {
            Entity.Internal.GarvatecConnection connection = new Entity.Internal.GarvatecConnection(Database.Database.Provider);
            return new GarvatecContext(connection);
        }

        /// <summary>
        /// Returns a factory that hands out new contexts over the repository database.
        /// </summary>
        public IDbContextFactory GetContextFactory()
        {
            return new ProviderDbContextFactory(GetContext);
        }

        /// <summary>
        /// Reads the repository settings afresh.
        /// </summary>
        public CentralRepositorySettings GetRepositorySettings()
        {
            return new CentralRepositorySettings(this, () => Database);
        }

        /// <summary>
        /// Replaces the secret clients use to authenticate against the repository.
        /// </summary>
        public void SetSharedSecret(string sharedSecret)
        {
            if (string.IsNullOrEmpty(sharedSecret))
                throw new ArgumentNullException("sharedSecret");

            Database.SetSharedSecret(sharedSecret);
        }

        /// <summary>
        /// Returns the name of a user profile.
        /// </summary>
        public string GetUserName(Guid userId)
        {
            return Database.GetUserName(userId);
        }

        /// <summary>
        /// Returns the folder of the full-text index of the repository.
        /// </summary>
        public Lucene.Net.Store.Directory GetIndexStore()
        {
            string indexPath = Path.Combine(m_RepositoryPath, "Index");
            Directory.CreateDirectory(indexPath);
            return Lucene.Net.Store.FSDirectory.Open(indexPath);
        }

        /// <summary>
        /// Rebuilds the full-text index when it was built by an older indexer.
        /// </summary>
        public void ValidateIndex()
        {
            m_Context.IndexWriter.RebuildIndex(this, false);
        }

        /// <summary>
        /// Copies the repository database into the SQL Server database the connector names and
        /// switches the server configuration over to it.
        /// </summary>
        public void MigrateRelationalStore(SqlServerConnectorConfiguration connector, ProgressMonitorStack progressMonitors)
        {
            if (connector == null)
                throw new ArgumentNullException("connector");

            SqlDatabaseProviderSettings destinationSettings = new SqlDatabaseProviderSettings
            {
                ConnectionString = connector.ConnectionString,
                EnableDependency = true,
                EnableReadCommittedSnapshot = true
            };

            new CentralRepositoryMigrator().Migrate(Database.Database.Provider, m_Context.Configuration, destinationSettings, progressMonitors);
        }

        #endregion

        #region Maintenance

        /// <summary>
        /// Runs the periodic housekeeping: prunes sessions by age and size when the settings ask for
        /// it, recounts the daily submissions and compacts the full-text index.
        /// </summary>
        public void PerformMaintenance()
        {
            CentralRepositorySettings settings = GetRepositorySettings();
            DateTime lastMaintenance = Database.GetLastMaintenanceDate(DateTime.UtcNow.Date.AddDays(-1));

            if (settings.AutoPruneData)
            {
                using (DataSet removed = Database.PerformRepositoryAgePruning(settings.MinimumAgeDays, settings.MaximumAgeDays))
                    RemovePrunedFiles(removed);

                if (settings.MaximumSizeBytes > 0)
                {
                    using (DataSet removed = Database.PerformRepositorySizePruning())
                        RemovePrunedFiles(removed);
                }
            }

            Database.RepositorySubmissionStatisticsCalculate(DateTime.UtcNow, lastMaintenance);
            m_Context.IndexWriter.PerformMaintenance(this);
            Database.SetLastMaintenanceDate(DateTime.UtcNow);
        }

        /// <summary>
        /// Re-applies the product and application mapping rules to every session.
        /// </summary>
        public void PerformProductApplicationMappingRecalculate()
        {
            Database.ProductApplicationMappingRecalculate();
        }

        /// <summary>
        /// Recounts the current and previous seven and thirty day metrics of an application, as of
        /// the given moment.
        /// </summary>
        public void RecalculateCurrentMetrics(Guid applicationId, DateTimeOffset effectiveDt)
        {
            DateTime end = effectiveDt.UtcDateTime;
            Database.AddOrUpdateApplicationMetric(applicationId, ApplicationMetricInterval.CurrentSevenDay, end.AddDays(-7), end);
            Database.AddOrUpdateApplicationMetric(applicationId, ApplicationMetricInterval.PreviousSevenDay, end.AddDays(-14), end.AddDays(-7));
            Database.AddOrUpdateApplicationMetric(applicationId, ApplicationMetricInterval.CurrentThirtyDay, end.AddDays(-30), end);
            Database.AddOrUpdateApplicationMetric(applicationId, ApplicationMetricInterval.PreviousThirtyDay, end.AddDays(-60), end.AddDays(-30));
        }

        private void RemovePrunedFiles(DataSet removed)
        {
            if ((removed == null) || (removed.Tables.Count == 0))
                return;

            DataTable table = removed.Tables[0];
            foreach (DataRow row in table.Rows)
            {
                string fileNamePath = row["File_Name_Path"] as string;
                if (string.IsNullOrEmpty(fileNamePath))
                    continue;

                m_FileManager.RemoveSessionDataFile(Database, (Guid)row["Session_Id"], null, m_FileManager.ConvertToFullyQualifiedFileName(fileNamePath));
            }
        }

        #endregion

        #region Authorization

        /// <summary>
        /// Checks a request signed with the repository's shared secret: the hash must be that of the
        /// secret and the salt (the request path).
        /// </summary>
        public bool IsAuthenticated(string authenticationHash, string salt, DateTimeOffset clientDateTime)
        {
            string sharedSecret = Database.GetSharedSecret();
            if (string.IsNullOrEmpty(sharedSecret) || string.IsNullOrEmpty(authenticationHash))
                return false;

            return string.Equals(AuthorizationContext.CalculateHash(salt, sharedSecret), authenticationHash, StringComparison.Ordinal);
        }

        /// <summary>
        /// Checks a request signed by a client repository with the token it was given.
        /// </summary>
        public bool IsAuthenticated(Guid clientRepositoryId, string authenticationHash, string salt, DateTimeOffset clientDateTime)
        {
            return m_Authorization.IsAuthenticated(clientRepositoryId, authenticationHash, salt, clientDateTime);
        }

        /// <summary>
        /// Issues (or returns the outstanding) first token for a known client repository, encrypted
        /// with its public key.
        /// </summary>
        public AuthorizationToken PreAuthorizeRepository(Guid clientRepositoryId)
        {
            if (!Database.ClientRepositoryExists(clientRepositoryId))
                throw new GarvatecServerException("There is no client repository with the specified Id.");

            ClientRepository clientRepository = Database.GetClientRepository(clientRepositoryId);
            return m_Authorization.AddOrGetPreAuthToken(clientRepositoryId, clientRepository.PublicKey);
        }

        /// <summary>
        /// Withdraws the token of a client repository.
        /// </summary>
        public void RemoveRepositoryAuthorization(Guid clientRepositoryId)
        {
            m_Authorization.DeauthorizeToken(clientRepositoryId);
        }

        /// <summary>
        /// Starts the unit of changes one request makes, with new sessions, folders and users versions.
        /// </summary>
        public RepositoryTransaction StartTransaction(string auditUser, IPAddress ipAddress)
        {
            // Changes are recorded against the repository's system user; a name given is kept for the logs.
            return new RepositoryTransaction(Database, Database.SystemUserId, string.IsNullOrEmpty(auditUser) ? "LocalSystem" : auditUser, ipAddress);
        }

        #endregion

        #region Client repositories

        /// <summary>True when the client repository is registered.</summary>
        public bool ClientRepositoryExists(Guid clientRepositoryId)
        {
            return Database.ClientRepositoryExists(clientRepositoryId);
        }

        /// <summary>
        /// Reads a registered client repository.
        /// </summary>
        public void GetClientRepository(Guid clientRepositoryId, out ClientRepositoryXml clientRepository)
        {
            clientRepository = Database.GetClientRepository(clientRepositoryId).ToXml();
        }

        /// <summary>
        /// Registers a client repository or updates its registration.
        /// </summary>
        public void AddOrUpdateClientRepository(ClientRepositoryXml clientRepository)
        {
            if (clientRepository == null)
                throw new ArgumentNullException("clientRepository");

            Guid id = new Guid(clientRepository.id);
            ClientRepositoryStatus status = (ClientRepositoryStatus)Enum.Parse(typeof(ClientRepositoryStatus), clientRepository.status.ToString(), true);
            ClientRepository repository = new ClientRepository(Database, id, clientRepository.hostName, clientRepository.computerKey, clientRepository.publicKey, status);
            repository.CurrentSessionsVersion = clientRepository.currentSessionsVersion;
            repository.Save("LocalSystem");
        }

        /// <summary>
        /// Removes a client repository and withdraws its token.
        /// </summary>
        public void RemoveClientRepository(Guid clientRepositoryId)
        {
            m_Authorization.DeauthorizeToken(clientRepositoryId);
            Database.RemoveClientRepository(clientRepositoryId);
        }

        /// <summary>Lists every client repository.</summary>
        public DataSet GetClientRepositories()
        {
            return Database.GetClientRepositories();
        }

        /// <summary>Lists the stored daily submission counts.</summary>
        public DataSet GetRepositorySubmissionStatistics()
        {
            return Database.GetRepositorySubmissionStatistics();
        }

        /// <summary>
        /// Records the sessions version a client repository has caught up to.
        /// </summary>
        public void SaveRepositorySessionsVersion(Guid clientRepositoryId, SessionsListXml sessions)
        {
            if (sessions == null)
                throw new ArgumentNullException("sessions");

            Database.SaveRepositorySessionsVersion(clientRepositoryId, sessions.version);
        }

        /// <summary>
        /// Lists the sessions the repository asked a client host to send.
        /// </summary>
        public void GetRequestedSessions(Guid clientHostId, out SessionsListXml sessions)
        {
            Database.GetRequestedSessions(clientHostId, out sessions);
        }

        #endregion

        #region Sessions

        /// <summary>The latest sessions version.</summary>
        public long GetSessionsVersion()
        {
            return Database.GetSessionsVersion();
        }

        /// <summary>
        /// Lists the sessions changed after the given sessions version.
        /// </summary>
        public void GetSessionSummaries(long baselineVersion, bool includeDetails, out SessionsListXml sessions)
        {
            Database.GetSessions(baselineVersion, includeDetails, out sessions);
        }

        /// <summary>
        /// Reads one session with its details, properties and files.
        /// </summary>
        public SessionXml GetSessionSummary(Guid sessionId)
        {
            SessionXml session;
            Database.GetSession(sessionId, 0, out session);
            return session;
        }

        /// <summary>
        /// Lists the files a session is stored in.
        /// </summary>
        public void GetSessionFiles(Guid sessionId, out SessionFilesListXml files)
        {
            Database.GetSessionFiles(sessionId, out files);
        }

        /// <summary>Lists the fragment files of a session still waiting for analysis.</summary>
        public DataSet GetSessionAnalysisFragments(Guid sessionId)
        {
            return Database.GetSessionAnalysisFragmentFiles(sessionId);
        }

        /// <summary>The full path of the whole-session file of a session.</summary>
        public string GetSessionFileNamePath(Guid sessionId)
        {
            return Database.GetSessionFileNamePath(m_FileManager, sessionId);
        }

        /// <summary>The full path of one fragment file of a session.</summary>
        public string GetSessionFileNamePath(Guid sessionId, Guid fileId)
        {
            return Database.GetSessionFragmentFileNamePath(m_FileManager, sessionId, fileId);
        }

        /// <summary>
        /// Reads a session (or one fragment of it) from its files.
        /// </summary>
        public Session GetSession(Guid sessionId, Guid? fileId)
        {
            return m_FileManager.Read(sessionId, fileId, Database);
        }

        /// <summary>
        /// Raised when a session is added to or removed from the repository.
        /// </summary>
        public event System.ComponentModel.CollectionChangeEventHandler CollectionChanged;

        /// <summary>
        /// True when the repository knows the session, whether or not its data is stored.
        /// </summary>
        public bool SessionExists(Guid sessionId)
        {
            return Database.SessionExists(sessionId);
        }

        /// <summary>
        /// True when the whole-session file or any fragment file of a session is stored.
        /// </summary>
        public bool SessionDataExists(Guid sessionId)
        {
            if (Database.SessionFileExists(sessionId))
                return true;

            using (DataSet fragments = Database.GetSessionFragmentFiles(sessionId))
            {
                return fragments.Tables[0].Rows.Count > 0;
            }
        }

        /// <summary>
        /// True when the given fragment of a session (with an empty file id: its whole-session file)
        /// is stored.
        /// </summary>
        public bool SessionDataExists(Guid sessionId, Guid fileId)
        {
            return (fileId == Guid.Empty) ? Database.SessionFileExists(sessionId) : Database.SessionFragmentFileExists(fileId);
        }

        /// <summary>
        /// Saves the header of a session a client sent, and queues it for the new-session processors
        /// when it is new.
        /// </summary>
        public void SaveSession(Guid clientHostId, SessionHeader sessionHeader, bool isComplete, RepositoryTransaction transaction)
        {
            if (sessionHeader == null)
                throw new ArgumentNullException("sessionHeader");

            bool added = Database.AddOrUpdateSession(sessionHeader, isComplete, transaction);
            OnSessionSaved(clientHostId, sessionHeader.Id, added, transaction);
        }

        /// <summary>
        /// Saves the summary of a session a client sent as XML, and queues it for the new-session
        /// processors when it is new.
        /// </summary>
        public void SaveSession(Guid clientHostId, SessionXml session, bool isComplete, RepositoryTransaction transaction)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            bool added = Database.AddOrUpdateSession(session, isComplete, transaction);
            OnSessionSaved(clientHostId, new Guid(session.id), added, transaction);
        }

        /// <summary>
        /// Appends uploaded bytes to the temporary file of a session upload; once the upload is
        /// complete the file is checked against the client's hash, unpacked and stored, and the
        /// session is queued for analysis.
        /// </summary>
        public void MergeTempSessionData(Guid clientHostId, Guid sessionId, Guid? fileId, string contentType, MemoryStream sessionData,
                                         int fileSize, int startOffset, string sha1Hash, bool isComplete, bool isSessionComplete, RepositoryTransaction transaction)
        {
            TempSessionDataFile tempFile = m_FileManager.MergeTempSessionData(m_TempFileManager, clientHostId, sessionId, fileId, contentType,
                                                                              sessionData, fileSize, startOffset, isComplete, transaction);
            if (!isComplete)
                return;

            lock (tempFile)
            {
                if (!string.IsNullOrEmpty(sha1Hash))
                    tempFile.VerifyHash(sha1Hash);

                tempFile.Decompress();
                m_FileManager.Store(tempFile.LocalFileNamePath, isSessionComplete, Database, transaction);
                tempFile.Remove();
            }

            if (transaction.IPAddress != null)
                Database.SaveClientHostSession(clientHostId, sessionId, transaction.IPAddress);

            AddQueuedEvent("session", "sessionData", sessionId, transaction.AuditUserId, false);
        }

        /// <summary>
        /// Drops the temporary file of an upload the client restarts.
        /// </summary>
        public void RemoveTempSessionDataFile(Guid clientHostId, Guid sessionId, Guid? fileId)
        {
            m_TempFileManager.Remove(clientHostId, sessionId, fileId);
        }

        /// <summary>
        /// Removes a session and its files.
        /// </summary>
        public bool Remove(Guid sessionId)
        {
            bool removed = m_FileManager.RemoveSession(Database, sessionId);
            if (removed)
                OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Remove, sessionId);
            return removed;
        }

        /// <summary>
        /// Adds a session from a stream holding a session file.
        /// </summary>
        public bool AddSession(Stream sessionStream)
        {
            if (sessionStream == null)
                throw new ArgumentNullException("sessionStream");

            string tempFileNamePath = Path.Combine(m_FileManager.TempFilePath, Guid.NewGuid() + ".glf");
            Directory.CreateDirectory(m_FileManager.TempFilePath);
            using (FileStream file = File.Create(tempFileNamePath))
                FileSystemTools.StreamContentPump(sessionStream, file);

            RepositoryTransaction transaction = StartTransaction(null, null);
            SessionHeader header = LocalRepository.LoadSessionHeader(tempFileNamePath);
            bool existed = Database.SessionExists(header.Id);
            m_FileManager.Store(tempFileNamePath, header.Status != SessionStatus.Running, Database, transaction);
            OnSessionSaved(Guid.Empty, header.Id, !existed, transaction);
            AddQueuedEvent("session", "sessionData", header.Id, transaction.AuditUserId, false);
            return !existed;
        }

        /// <summary>
        /// Adds or updates a session from its XML summary.
        /// </summary>
        public bool AddSession(SessionXml session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            RepositoryTransaction transaction = StartTransaction(null, null);
            bool added = Database.AddOrUpdateSession(session, session.isComplete, transaction);
            OnSessionSaved(Guid.Empty, new Guid(session.id), added, transaction);
            return added;
        }

        /// <summary>
        /// Reads a stored session for an add-in.
        /// </summary>
        ISession IRepository.LoadSession(Guid sessionId)
        {
            return new ReadOnlySession(GetSession(sessionId, null));
        }

        /// <summary>
        /// Opens the whole-session file of a session.
        /// </summary>
        public Stream LoadSessionStream(Guid sessionId)
        {
            return File.Open(GetSessionFileNamePath(sessionId), FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// Starts a batch of changes; nested batches end with the outermost one.
        /// </summary>
        public BatchOperation BatchStart()
        {
            bool outermost;
            BatchOperation batch;
            lock (m_Lock)
            {
                outermost = (m_CurrentBatch == null);
                batch = new BatchOperation(this, m_CurrentBatch);
                if (outermost)
                {
                    m_CurrentBatch = batch;
                    batch.Disposed += Batch_Disposed;
                }
            }

            if (outermost && (BatchOperationStart != null))
                BatchOperationStart(this, EventArgs.Empty);

            return batch;
        }

        private void Batch_Disposed(object sender, EventArgs e)
        {
            lock (m_Lock)
            {
                m_CurrentBatch = null;
            }

            if (BatchOperationEnd != null)
                BatchOperationEnd(this, EventArgs.Empty);
        }

        private void OnSessionSaved(Guid clientHostId, Guid sessionId, bool added, RepositoryTransaction transaction)
        {
            if ((clientHostId != Guid.Empty) && (transaction.IPAddress != null))
                Database.SaveClientHostSession(clientHostId, sessionId, transaction.IPAddress);

            if (added)
                AddQueuedEvent("session", "sessionNew", sessionId, transaction.AuditUserId, false);

            lock (m_Lock)
            {
                m_ProductManager = null;
            }

            if (added)
                OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Add, sessionId);
        }

        private void OnCollectionChanged(System.ComponentModel.CollectionChangeAction action, Guid sessionId)
        {
            System.ComponentModel.CollectionChangeEventHandler handler = CollectionChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.CollectionChangeEventArgs(action, sessionId));
        }

        #endregion

        #region Analysis

        /// <summary>The hub records log events, session events and metrics of the sessions it analyses.</summary>
        public bool SupportsExtendedAnalysis
        {
            get { return true; }
        }

        /// <summary>
        /// Puts the analysis events a stopped worker held back in the event queue.
        /// </summary>
        public void RequeueSessionsForAnalysis(string hostName, int currentProcessId)
        {
            Database.RequeueEvents(hostName, currentProcessId);
        }

        /// <summary>
        /// The hub hands sessions to analysis through its event queue ("session" / "sessionData"
        /// events), not through an analysis queue of its own.
        /// </summary>
        public void DequeueSessionForAnalysis(string hostName, int processId, out int waitingSessions, out Guid? sessionId,
                                              out bool? userBlocked, out DateTime? sessionWaitingSince, out DataSet fragments)
        {
            throw new NotSupportedException("The hub queues sessions for analysis through its event queue.");
        }

        /// <summary>
        /// Marks a fragment of a session (or, without a fragment, every fragment of it) as analysed.
        /// </summary>
        public void RemoveSessionAnalysisQueue(Guid sessionId, Guid? fragmentId)
        {
            if (fragmentId.HasValue)
            {
                Database.ClearSessionFragmentAnalysisRequried(fragmentId.Value);
                return;
            }

            using (DataSet fragments = Database.GetSessionAnalysisFragmentFiles(sessionId))
            {
                foreach (DataRow row in fragments.Tables[0].Rows)
                    Database.ClearSessionFragmentAnalysisRequried((Guid)row["Session_Fragment_File_Id"]);
            }
        }

        /// <summary>
        /// Starts a session's analysis over and returns the packet sequence it restarts from.
        /// </summary>
        public long ResetSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo)
        {
            return Database.ResetSessionAnalysis(sessionId, analysisVersion, versionInfo);
        }

        /// <summary>
        /// Records how far a session has been analysed.
        /// </summary>
        public void SaveSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo, long lastSequence)
        {
            Database.AddOrUpdateSessionAnalysis(sessionId, analysisVersion, versionInfo, lastSequence, false, null, null, null, null, null);
        }

        /// <summary>
        /// Records a log event of an analysed session; a new session event, or one that now needs
        /// review, is queued for the session event processors.
        /// </summary>
        public Guid SetLogEvent(Guid sessionId, string title, ILogMessage firstOccurrence, DateTimeOffset lastOccurrenceDt, int occurrences,
                                out bool isNew, out Guid? sessionEventId, out bool? isNewSessionEvent, out bool? isSuppressed,
                                out bool? addedToReview, out Guid? issueId)
        {
            Guid eventSessionEventId;
            bool newSessionEvent, suppressed, review, textChanged;
            Guid logEventId = Database.SetLogEvent(sessionId, title, firstOccurrence, lastOccurrenceDt, occurrences, out isNew, out eventSessionEventId,
                                                   out newSessionEvent, out suppressed, out review, out issueId, out textChanged);

            sessionEventId = eventSessionEventId;
            isNewSessionEvent = newSessionEvent;
            isSuppressed = suppressed;
            addedToReview = review;

            if (newSessionEvent)
                AddQueuedEvent("sessionEvent", "sessionEventNew", eventSessionEventId, null, false);
            else if (review)
                AddQueuedEvent("sessionEvent", "sessionEventReview", eventSessionEventId, null, false);

            return logEventId;
        }

        /// <summary>
        /// Returns the metric definition of the session's application with the given name, adding it when new.
        /// </summary>
        public Guid AddOrGetMetricDefinition(Guid sessionId, string name, string metricType, string category, string counterName,
                                             string caption, string description)
        {
            return Database.AddOrGetMetricDefinition(sessionId, name, metricType, category, counterName, caption, description);
        }

        /// <summary>
        /// Adds the summary of one metric instance of a session.
        /// </summary>
        public Guid AddMetricInstance(Guid sessionId, Guid metricDefinitionId, string instanceName, int sampleCount, double minValue,
                                      double maxValue, double averageValue, double percentileValue)
        {
            return Database.AddMetricInstance(sessionId, metricDefinitionId, instanceName, sampleCount, minValue, maxValue, averageValue, percentileValue);
        }

        #endregion

        #region Issues

        /// <summary>
        /// Opens an issue for a session event and returns its key.
        /// </summary>
        public Guid AddIssue(Guid sessionEventId, IssueStatus status, string caption, string description, string workaround, bool isPublic,
                             string publicCaption, string publicDescription, string publicWorkaround, string systemNote, Guid? assignedUserId, Guid auditUserId)
        {
            return Database.AddIssue(sessionEventId, status, caption, description, workaround, isPublic, publicCaption, publicDescription,
                                     publicWorkaround, systemNote, assignedUserId, auditUserId);
        }

        /// <summary>
        /// Attaches a session event to an issue.
        /// </summary>
        public void AddIssueSessionEvent(Guid issueId, Guid sessionEventId, string systemNote, Guid auditUserId)
        {
            Database.AddIssueSessionEvent(issueId, sessionEventId, systemNote, auditUserId);
        }

        /// <summary>
        /// Makes a closed issue active again.
        /// </summary>
        public void ReopenIssue(Guid issueId, string systemNote, string userNote, Guid auditUserId)
        {
            Database.ReopenIssue(issueId, systemNote, auditUserId);

            if (!string.IsNullOrEmpty(userNote))
                Database.AddIssueNote(issueId, userNote, IssueNoteCategory.User, auditUserId);
        }

        #endregion

        #region Mailbox

        /// <summary>
        /// Returns the repository's mailbox, or null when none is configured.
        /// </summary>
        public Mailbox GetMailbox()
        {
            Mailbox mailbox = new Mailbox(Database, Id);
            return mailbox.IsNew ? null : mailbox;
        }

        /// <summary>
        /// Returns the repository's mailbox, a new unsaved one when none is configured.
        /// </summary>
        public Mailbox AddOrGetMailbox()
        {
            return new Mailbox(Database, Id);
        }

        #endregion

        #region Event queue

        /// <summary>
        /// Queues a processing event about this repository.
        /// </summary>
        public long AddQueuedEvent(string sourceName, string eventName, Guid? sourceItemId, Guid? sourceUserId, bool allowDuplicateEvent)
        {
            // A single repository is its own event queue; a tenant's events go to the management queue.
            IEventQueueStore queue = (m_Tenant == null) ? this : m_Context.EventQueue;
            return queue.AddQueuedEvent(Id, sourceName, eventName, sourceItemId, sourceUserId, allowDuplicateEvent);
        }

        long IEventQueueStore.AddQueuedEvent(Guid repositoryId, string sourceName, string eventName, Guid? sourceItemId, Guid? sourceUserId, bool allowDuplicateEvent)
        {
            long ident = Database.AddQueuedEvent(repositoryId, sourceName, eventName, sourceItemId, sourceUserId, allowDuplicateEvent);

            EventHandler handler = QueueChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);

            return ident;
        }

        void IEventQueueStore.DequeueEvent(string processingHost, int processingPid, out long? eventIdent, out Guid? repositoryId, out string sourceName,
                                           out string eventName, out Guid? sourceItemId, out Guid? sourceUserId, out DateTime? queueEntryDt)
        {
            Database.DequeueEvent(processingHost, processingPid, out eventIdent, out repositoryId, out sourceName, out eventName, out sourceItemId, out sourceUserId, out queueEntryDt);
        }

        void IEventQueueStore.RemoveQueuedEvent(long eventIdent)
        {
            Database.RemoveQueuedEvent(eventIdent);
        }

        void IEventQueueStore.RequeueEvents(string processingHost, int processingPid)
        {
            Database.RequeueEvents(processingHost, processingPid);
        }

        void IEventQueueStore.RequeueEvents(Guid repositoryId)
        {
            Database.RequeueEvents(repositoryId);
        }

        void IEventQueueStore.PendEvent(long eventIdent)
        {
            Database.PendEvent(eventIdent);
        }

        void IEventQueueStore.Start()
        {
            // Events are announced through QueueChanged as they are added; there is nothing to watch.
        }

        void IEventQueueStore.Stop()
        {
        }

        #endregion

        /// <summary>
        /// The open repository database; opens it on first use.
        /// </summary>
        private RepositoryRelationalStore Database
        {
            get
            {
                Validate(false, null);
                return m_Database;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("{0} ({1})", Caption, m_RepositoryPath);
        }
    }
}
