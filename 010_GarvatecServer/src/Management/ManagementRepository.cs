using System;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Linq;
using System.Management.Instrumentation;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Internal;
using Garvatec.Server.Management.Entity;
using Environment = System.Environment;
using ServerContext = Garvatec.Server.Data.ServerContext;

namespace Garvatec.Server.Management
{
    /// <summary>
    /// The management database repository
    /// </summary>
    public class ManagementRepository : IEventQueueStore, IDisposable
    {
        /// <summary>
        /// The default time to live value
        /// </summary>
        public const int DefaultTimeToLiveMinutes = 60;

        private readonly ServerContext m_Context;

        /// <summary>
        /// The database being represented, may be null if it didn't initialize
        /// </summary>
        private ManagementRelationalStore m_Database;

        /// <summary>
        /// Cached management database provider settings used for various operations
        /// </summary>
        private DatabaseProviderSettingsBase m_DatabaseProviderSettings;

        private DatabaseChangeMonitor m_QueueChangeMonitor;
        private DatabaseChangeMonitor m_TenantChangeMonitor;

        // thread safety
        private readonly object m_Lock = new object();

        // cached properties, refreshed with RefreshStatus
        private Guid m_ClusterId;
        private bool m_SupportTransport;
        private bool m_SupportBackgroundTasks;
        private string m_BaseUrl;

        /// <summary>
        /// Public constructor, requires the server context to provide access to configuration and other services.
        /// </summary>
        public ManagementRepository(ServerContext context)
        {
            m_Context = context;
        }

        /// <summary>
        /// Dispose of this management repository
        /// </summary>
        public void Dispose()
        {
            if (m_Database != null)
                m_Database.Dispose();

            // There is no finalizer, so this call is only a placeholder for one; the change
            // monitors are not disposed here and need Stop and TenantAutoRefreshStop.
            GC.SuppressFinalize(this); //not required, but if we had a finalizer it would help.
        }

        /// <summary>
        /// Fires when a change is made to the event queue
        /// </summary>
        public event EventHandler QueueChanged;

        /// <summary>
        /// Fires when a change is made to the tenant configuration
        /// </summary>
        public event EventHandler TenantChanged;

        #region IEventQueueStore Members

        /// <summary>
        /// IEventQueueStore implementation of AddQueuedEvent.  Not auto-updatable.
        /// </summary>
        /// <param name="repositoryId"></param>
        /// <param name="sourceName"></param>
        /// <param name="eventName"></param>
        /// <param name="sourceItemId"></param>
        /// <param name="sourceUserId"></param>
        /// <param name="allowDuplicateEvent"></param>
        /// <returns></returns>
        long IEventQueueStore.AddQueuedEvent(Guid repositoryId, string sourceName, string eventName, Guid? sourceItemId, Guid? sourceUserId, bool allowDuplicateEvent)
        {
            return Database.AddQueuedEvent(repositoryId, sourceName, eventName, sourceItemId, sourceUserId, allowDuplicateEvent);
        }

        /// <summary>
        /// IEventQueueStore implementation of DequeueEvent.  Not auto-updatable.
        /// </summary>
        void IEventQueueStore.DequeueEvent(string processingHost, int processingPid, out long? eventIdent, out Guid? repositoryId, out string sourceName, out string eventName, out Guid? sourceItemId, out Guid? sourceUserId, out DateTime? queueEntryDt)
        {
            Database.DequeueEvent(processingHost, processingPid, out eventIdent, out repositoryId, out sourceName, out eventName, out sourceItemId, out sourceUserId, out queueEntryDt);

            // An empty dequeue is the only point that re-arms the queue monitor, so Start must run
            // before the first DequeueEvent or m_QueueChangeMonitor is still null here.
            if(eventIdent.HasValue == false) //if we didn't get any events, flip on change monitoring
                m_QueueChangeMonitor.MonitorForChanges();
        }

        private void OnTenantChanged(object sender, EventArgs eventArgs)
        {
            EventHandler handler = TenantChanged;
            if(handler != null)
                handler(this, new EventArgs());

            // The monitor is re-armed after every notification so later tenant changes are also
            // reported; subscribers run before re-arming.
            m_TenantChangeMonitor.MonitorForChanges();
        }

        private void OnQueueChanged(object sender, EventArgs eventArgs)
        {
            // We don't need to re-check whether there are events from the data changing, the context is just polling already.
            EventHandler handler = QueueChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }
        
        /// <summary>
        /// IEventQueueStore implementation of RemoveQueuedEvent.  Not auto-updatable.
        /// </summary>
        /// <param name="eventIdent"></param>
        void IEventQueueStore.RemoveQueuedEvent(long eventIdent)
        {
            Database.RemoveQueuedEvent(eventIdent);
        }

        /// <summary>
        /// IEventQueueStore implementation of RequeueEvents.  Not auto-updatable.
        /// </summary>
        void IEventQueueStore.RequeueEvents(string processingHost, int processingPid)
        {
            Database.RequeueEvents(processingHost, processingPid);
        }

        /// <summary>
        /// IEventQueueStore implementation of RequeueEvents.  Not auto-updatable.
        /// </summary>
        void IEventQueueStore.RequeueEvents(Guid repositoryId)
        {
            Database.RequeueEvents(repositoryId);
        }

        /// <summary>
        /// IEventQueueStore implementation of PendEvent.  Not auto-updatable.
        /// </summary>
        void IEventQueueStore.PendEvent(long eventIdent)
        {
            Database.PendEvent(eventIdent);
        }

        /// <summary>
        /// IEventQueueStore implementation of Start.  Not auto-updatable.
        /// </summary>
        void IEventQueueStore.Start()
        {
            //start watching our legacy sql server database for event changes.
            var providerSettings = (SqlDatabaseProviderSettings)m_DatabaseProviderSettings;

            // Start only creates and subscribes the monitor and does not call MonitorForChanges,
            // so no QueueChanged fires until a dequeue comes back empty. Only rows with In_Process
            // = 0 and Held = 0 are watched, so claiming or holding an event is not reported as new
            // work.
            m_QueueChangeMonitor = new DatabaseChangeMonitor("Loupe.Server.Events.Dispatcher", providerSettings.ConnectionString, "SELECT PK_Event_Queue_Ident FROM dbo.Event_Queue WHERE In_Process = 0 AND Held = 0;");
            m_QueueChangeMonitor.DataChanged += OnQueueChanged;

        }

        /// <summary>
        /// IEventQueueStore implementation of Stop.  Not auto-updatable.
        /// </summary>
        void IEventQueueStore.Stop()
        {
            // Stop can be called more than once, or before Start; the second call returns here.
            if (m_QueueChangeMonitor == null)
                return; //ignore a stop because we're apparently not initialized.

            m_QueueChangeMonitor.DataChanged -= OnQueueChanged;
            m_QueueChangeMonitor.Dispose();
            m_QueueChangeMonitor = null;
        }

        /// <summary>
        /// After initializing the connection, starts up a monitor to watch for changes.
        /// </summary>
        internal void TenantAutoRefreshStart()
        {
            //start watching our legacy sql server database for tenant changes.
            var providerSettings = (SqlDatabaseProviderSettings)m_DatabaseProviderSettings;

            // Can't use * or it would return far too much when anything was changed
            string sqlQuery = "SELECT [Name],[FK_Status_Id],[FK_Redirect_Id],[FK_Cluster_Id],[File_Repository_Path],[FK_Database_Server_Id],[FK_Storage_Server_Id],[Index_Database],[Is_Trial_Flag],[Expiration_Dt],[Expiration_Dt_Offset],[Full_User_Limit],[Reviewer_User_Limit],[Storage_Limit_MB],[Update_Time_To_Live] FROM [dbo].[Repository];";
            m_TenantChangeMonitor = new DatabaseChangeMonitor("Loupe.Server.Events.Dispatcher", providerSettings.ConnectionString, sqlQuery);
            m_TenantChangeMonitor.DataChanged += OnTenantChanged;
            // Unlike the queue monitor, the tenant monitor is armed right away.
            m_TenantChangeMonitor.MonitorForChanges();
        }

        /// <summary>
        /// Stop the auto-refresh on tenant changes
        /// </summary>
        internal void TenantAutoRefreshStop()
        {
            // Stop can be called more than once, or before TenantAutoRefreshStart; the second call
            // returns here.
            if (m_TenantChangeMonitor == null)
                return; //ignore a stop because we're apparently not initialized.

            m_TenantChangeMonitor.DataChanged -= OnTenantChanged;
            m_TenantChangeMonitor.Dispose();
            m_TenantChangeMonitor = null;
        }

        #endregion


        /// <summary>
        /// Gets the database context we can use for entity framework operations.
        /// </summary>
        /// <returns></returns>
        public Data.Entity.IDbContext GetContext()
        {
            // Each call builds a new connection and context over the validated store, and the
            // caller owns and must dispose it.
            Data.Entity.Internal.GarvatecConnection connection = new Data.Entity.Internal.GarvatecConnection(this.Database.Database.Provider);
            return new Entity.CoreContext(connection);
        }

        #region General Management Repository Properties

        /// <summary>
        /// The cluster the local server belongs to.
        /// </summary>
        public Guid ClusterId
        {
            get
            {
                Validate(false);
                return m_ClusterId;
            }
        }

        /// <summary>
        /// The base URL that any links generated by the app probably should use.  (Can be overridden in some cases such as when SendMail is true.)
        /// </summary>
        public string BaseUrl
        {
            get
            {
                Validate(false);
                return m_BaseUrl;
            }
        }

        /// <summary>
        /// Indicates whether the local server supports background tasks
        /// </summary>
        public bool SupportBackgroundTasks
        {
            get
            {
                Validate(false);
                return m_SupportBackgroundTasks;
            }
        }

        /// <summary>
        /// Indicates whether the local server supports public transport URIs
        /// </summary>
        public bool SupportTransport
        {
            get
            {
                Validate(false);
                return m_SupportTransport;
            }
        }

        #endregion

        #region Tenant Repository Management

        /// <summary>
        /// Adds a new tenant named repository to the repository
        /// </summary>
        /// <param name="tenantName">The name of the new tenant. Must be unique</param>
        /// <param name="isTrial">Indicates whether this is a trial repsository</param>
        /// <param name="userLimit">The user limit, null indicates no limit</param>
        /// <param name="expirationDt">The date at which the tenant expires, null indicates no expiration.</param>
        /// <param name="initialPassword">The initial password for the Administrator account of the new tenant.</param>
        /// <returns>The id of the new repository</returns>
        public Guid AddTenantRepository(string tenantName, bool isTrial, int? userLimit, DateTimeOffset? expirationDt, string initialPassword)
        {
            // Empty or whitespace names also raise ArgumentNullException, not ArgumentException.
            if (string.IsNullOrWhiteSpace(tenantName))
                throw new ArgumentNullException("tenantName");

            if (string.IsNullOrWhiteSpace(initialPassword))
                throw new ArgumentNullException("initialPassword");

            using (Data.Entity.IDbContext context = GetContext())
            {
                //verify the name is unique
                TenantRepository existingTenant = context.Set<TenantRepository>().FirstOrDefault(r => r.Name == tenantName);
                if (existingTenant != null)
                    throw new InvalidOperationException("There is already a tenant called " + tenantName);

                // Two names that sanitize to the same directory would share a file path and
                // database name, so the sanitized form is also checked against existing names. For
                // example, a request that sanitizes to the name of an existing tenant is rejected
                // even though the raw strings differ.
                string sanitizedTenantName = FileSystemTools.SanitizeDirectoryName(tenantName);
                existingTenant = context.Set<TenantRepository>().FirstOrDefault(r => r.Name == sanitizedTenantName || r.FileRepositoryPath == sanitizedTenantName);
                if (existingTenant != null)
                    throw new InvalidOperationException("There is already a tenant called " + sanitizedTenantName + " which is too similar to the requested name of " + tenantName);

                // This uses the cached m_ClusterId set by RefreshStatus. If this machine has no
                // ApplicationServer row, the id is Guid.Empty and First throws
                // InvalidOperationException.
                Cluster cluster = context.Set<Cluster>().Include("DefaultDatabaseServer").First(c => c.Id == m_ClusterId);

                TenantRepository tenant = context.Set<TenantRepository>().Create();
                tenant.Id = Guid.NewGuid();
                tenant.ClusterId = cluster.Id;
                // A new tenant always takes the cluster's default database and storage servers.
                tenant.DatabaseServerId = cluster.DefaultDatabaseServerId;
                tenant.StorageServerId = cluster.DefaultStorageServerId;
                tenant.Name = tenantName;
                tenant.IsTrial = isTrial;
                tenant.ExpiringOn = expirationDt; //null is an acceptable value
                tenant.FullUserLimit = userLimit;
                tenant.UpdateTimeToLive = DefaultTimeToLiveMinutes;
                tenant.UpdatedOn = DateTimeOffset.Now;

                tenant.FileRepositoryPath = sanitizedTenantName;
                //Note: rare key name changes at a level significantly less than the originating server are a risk here now...
                string databaseName = cluster.DefaultDatabaseServer.DatabasePrefix + sanitizedTenantName;
                // The prefixed name must not collide with a SQL Server system database or with the
                // management database itself. For example, an empty prefix and tenant "master"
                // give "Hub_master".
                if (string.Equals(databaseName, "master", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(databaseName, "model", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(databaseName, "msdb", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(databaseName, "tempdb", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(databaseName, ((SqlDatabaseProviderSettings)m_DatabaseProviderSettings).Database, StringComparison.OrdinalIgnoreCase))
                    //System DB name conflict, even after sanitizing...
                    databaseName = "Hub_" + databaseName;

                tenant.IndexDatabase = databaseName;

                //The maintenance status never changes, so cache it
                string maintenance = ServerStatus.Maintenance.ToString();

                // The tenant is saved first in Maintenance status, so it is visible but not
                // Available while its database is built below. If Initialize throws, the row stays
                // in Maintenance.
                tenant.StatusId = context.Set<Entity.ServerStatus>().First(s => s.Name == maintenance).Id;

                context.Set<TenantRepository>().Add(tenant);
                // The row must be committed before Tenant.Initialize, which works on its own
                // connection to the tenant database.
                context.SaveChanges();

                //We're FINALLY done with the data section, now actually create and initialize the tenant database itself.
                //This requires us to bypass our normal flow, because we have to switch to the root/primary databse connection string.
                tenant = context.Set<TenantRepository>().FirstOrDefault(r => r.Name == tenantName);  //we had to recreate the object after the save we did above, apparently.
                if(tenant == null)
                    throw new InstanceNotFoundException("Unable to find the tenant repository after it was created, indicating some form of internal processing error");

                Tenant tenantRepository = new Tenant(m_Context, tenant);
                tenantRepository.Initialize(initialPassword);

                //reload it.  Once we've connected to the tenant and done all of the data bootstrapping in the tenant
                //we'll need a new, updated copy of the entity model object and we need it here so we can set it offline.
                tenant = context.Set<TenantRepository>().First(r => r.Id == tenantRepository.Id);
                string available = ServerStatus.Available.ToString();
                // Only after the tenant database is fully initialized is the tenant switched to
                // Available.
                tenant.StatusId = context.Set<Entity.ServerStatus>().First(s => s.Name == available).Id;
                context.SaveChanges();

                return tenant.Id;
            }
        }

        /// <summary>
        /// Gets the tenant repository with the specified name, if it has been created.
        /// </summary>
        /// <param name="tenantName"></param>
        /// <returns></returns>
        public TenantRepository GetTenantRepository(string tenantName)
        {
            if (string.IsNullOrWhiteSpace(tenantName))
                throw new ArgumentNullException("tenantName");

            using (Data.Entity.IDbContext context = GetContext())
            {
                // The related entities are eagerly included because the context is disposed before
                // the tenant is returned; navigation properties that were not included cannot be
                // loaded later.
                TenantRepository tenant = context.Set<TenantRepository>()
                    .Include("Cluster")
                    .Include("DatabaseServer")
                    .Include("Redirect")
                    .Include("StorageServer")
                    .Include("Status")
                    .FirstOrDefault(r => r.Name == tenantName);

                // A missing tenant throws, so this never returns null.
                if (tenant == null)
                    throw new ObjectNotFoundException("There is no tenant called " + tenantName);

                return tenant;
            }
        }

        #endregion


        /// <summary>
        /// Refreshes the cached management repository status
        /// </summary>
        public void RefreshStatus()
        {
            // The values are read into locals outside the lock, so the database query does not
            // hold m_Lock for its duration.
            Guid clusterId;
            bool supportsBackgroundTasks;
            bool supportsTransport;
            string baseUrl;

            using (Entity.CoreContext context = (Entity.CoreContext)GetContext())
            {
                // This machine is matched to its ApplicationServer row by Environment.MachineName,
                // so renaming the host without updating the row loses its settings.
                ApplicationServer appServer = context.Set<ApplicationServer>().Include("Cluster").FirstOrDefault(s => s.Name == Environment.MachineName);
                if(appServer == null)
                {
                    // When no row matches, the defaults are an empty cluster id, no background
                    // tasks, no transport and a null BaseUrl.
                    clusterId = Guid.Empty;
                    supportsBackgroundTasks = false;
                    supportsTransport = false;
                    baseUrl = null;
                }
                else
                {
                    clusterId = appServer.ClusterId;
                    supportsBackgroundTasks = appServer.SupportsBackgroundTasks;
                    supportsTransport = appServer.SupportsTransport;
                    baseUrl = appServer.Cluster.BaseAddress();
                }
            }

            //now update our cached values
            lock (m_Lock)
            {
                // All four values are assigned under the same lock, so readers never see a cluster
                // id from one refresh mixed with flags from another.
                m_ClusterId = clusterId;
                m_SupportBackgroundTasks = supportsBackgroundTasks;
                m_SupportTransport = supportsTransport;
                m_BaseUrl = baseUrl;
            }
        }



        /// <summary>
        /// Validates that the repository is correctly configured and attempts to correct any defects it can. If the repository
        /// is severaly damaged or not accessible, this may throw an exception.
        /// </summary>
        /// <param name="autoUpgradeDatabase">If true we will automatically allow the database to be upgraded to the latest version if necesssary</param>
        /// <param name="progressMonitor">(Optional) Provides a list of active tasks I can report on. If null I'll make my
        /// own list and use it for the duration of this call.</param>
        public void Validate(bool autoUpgradeDatabase, ProgressMonitorStack progressMonitor = null)
        {
            lock (m_Lock)
            {
                // Once a store has opened and validated, later calls return here. This check is
                // what makes the property getters cheap after the first call.
                if (m_Database != null)
                    return;  //nothing to do.

                //figure out what we're looking at here.
                MultitenantConfiguration multitenantConfiguration = m_Context.Configuration.Multitenant;
                // Multitenant mode and a non-blank management connection string are both required;
                // without either, every property access throws.
                if (multitenantConfiguration.Enabled == false || string.IsNullOrWhiteSpace(multitenantConfiguration.ManagementConnectionString))
                {
                    Log.Write(LogMessageSeverity.Error, "Loupe.Server.Repository", "No management database configuration detected", "The management database can't be initialized because no connection string could be determined");
                    throw new GarvatecDatabaseException("No sql configuration detected");
                }

                // The settings are always SQL settings, which the casts in Start,
                // TenantAutoRefreshStart and AddTenantRepository depend on.
                m_DatabaseProviderSettings = new SqlDatabaseProviderSettings
                {
                    ConnectionString = multitenantConfiguration.ManagementConnectionString,
                    MultiProcessLockName = "ManagementRepository",
                    EnableDependency = true,
                    EnableReadCommittedSnapshot = true
                };
                m_DatabaseProviderSettings.DatabaseType = "Management Repository";
                m_DatabaseProviderSettings.LockTimeout = 90;
                m_DatabaseProviderSettings.MaintenanceLockTimeout = 10;

                ManagementRelationalStore database = new ManagementRelationalStore(m_DatabaseProviderSettings);

                // If the store fails to open, m_Database stays null, and the next property or
                // Database access runs this whole method again.
                database.Open(); //if it's just a connection issue we don't need to seal this guy

                if (database.IsOpen)
                {
                    try
                    {
                        // The first pass runs without repair; the true on the retry requests the
                        // rebuild described in the log message.
                        database.Validate(autoUpgradeDatabase, false, progressMonitor);
                    }
                    catch (Exception ex)
                    {
                        //if this is a VistaDB database and we got a validation error, rebuild from scratch and try again.
                        if (m_DatabaseProviderSettings.GetType() == typeof(VistaDBDatabaseProviderSettings))
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Repository", "First chance repository validation failed, will repair and retry", "In case the repository was damaged we will try to validate it again, this time running a compress on it to rebuild it first.");
                            database.Validate(autoUpgradeDatabase, true, progressMonitor);
                        }
                        else
                            throw;  //Not much we can do here...
                    }

                    // m_Database is set only after validation succeeds, so a failed validation is
                    // retried on the next access.
                    m_Database = database;

                    // RefreshStatus runs while m_Lock is held; Monitor locks are re-entrant, so its
                    // own nested Validate call on this thread does not deadlock.
                    RefreshStatus();
                }
            }
        }

        /// <summary>
        /// The database being represented, may be null if it didn't initialize
        /// </summary>
        private ManagementRelationalStore Database
        {
            get
            {
                // Every access goes through Validate, so the first use of the store lazily opens
                // and validates the management database.
                Validate(false);
                return m_Database;
            }
        }
    }
}
