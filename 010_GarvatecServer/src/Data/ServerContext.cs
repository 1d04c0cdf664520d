using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Licensing;
using Garvatec.Licensing.Internal;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Server.Data.Entity.Internal;
using Garvatec.Server.Indexing;
using Garvatec.Server.Management;
using Garvatec.Server.Mail;
using Garvatec.Server.Web;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// Represents the set of data available and needed for the operation of the Garvatec Loupe Server
    /// </summary>
    /// <remarks>Until at least Loupe v4.0 this class was called ServerDataContext because we were using the RepositoryContext</remarks>
    public class ServerContext : IServerContext, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerContext"/> class with the default configuration from the registry.
        /// </summary>
        /// <param name="autoUpgradeRepositories"></param>
        /// <remarks>This is only used by jobs and unit tests.</remarks>
        public ServerContext(bool autoUpgradeRepositories)
            : this(autoUpgradeRepositories, ServerConfiguration.CurrentConfiguration())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerContext"/> class.
        /// </summary>
        /// <param name="autoUpgradeRepositories"></param>
        /// <param name="configuration"></param>
        public ServerContext(bool autoUpgradeRepositories, ServerConfiguration configuration)
        {
            m_AutoUpgradeRepositories = autoUpgradeRepositories;
            // The status starts as Failed and only OnInitialization or a successful repository
            // open changes it.
            m_HubStatus = HubStatusXml.Failed;

            // The configuration is sanitized before it is stored, so every member reads the
            // sanitized values.
            configuration.Sanitize();
            m_Configuration = configuration;

            // The mode is fixed at construction. Every branch on m_Multitenant relies on it never
            // changing.
            m_Multitenant = configuration.Multitenant.Enabled;
        }

        /// <summary>
        /// returns an addin manager current for the contxt
        /// </summary>
        /// <remarks>Not supported in multitenant mode.</remarks>
        public AddInManager AddInManager
        {
            get 
            {
                if (m_Multitenant)
                {
                    throw new InvalidOperationException("Retrieving the addin manager from the server context isn't supported in multitennant mode");
                }

                //at least for now we've got to make sure we've got a central repository
                EnsureInitialized();
                EnsureRepositoryInitialized();

                // In single-repository mode this getter also triggers repository opening on first
                // use, which can throw if opening fails.
                return m_SingleRepository.AddInManager;
            }
        }

        /// <summary>
        /// Returns the event queue for this context, switches between central and multiple based on mode
        /// </summary>
        public IEventQueueStore EventQueue
        {
            get 
            {
                //use local repo vs. management repo vs repo for request based on what we are
                if (m_EventQueue == null)
                {
                    // m_EventQueue is assigned only during repository initialization, so both
                    // initializations are needed. Once the value is set, later calls skip them.
                    EnsureInitialized();
                    EnsureRepositoryInitialized();
                }

                return m_EventQueue;
            }
        }

        /// <summary>
        /// The repository the core hub tables are stored in (GarvatecManagement.vdb4)
        /// </summary>
        public ManagementRepository ManagementRepository
        {
            get
            {
                if (m_CoreRepository == null)
                {
                    EnsureInitialized();
                }

                return m_CoreRepository;
            }
        }

        /// <summary>
        /// The collection of locally configured tenants supported by this serve (if any)
        /// </summary>
        public TenantCollection LocalTenants
        {
            get
            {
                EnsureInitialized();

                return m_Tenants;
            }
        }

        /// <summary>
        /// Opens a repository and ensures the repository is in place for this context (can be either multitenant or singe tenant)
        /// </summary>
        public void OpenRepository()
        {
            EnsureInitialized();
            EnsureRepositoryInitialized();
        }

        /// <summary>
        /// Opens a repository (if necessary) and starts the subscription engine
        /// </summary>
        public void StartSubscription()
        {
            OpenRepository();

            lock (m_Lock)
            {
                // In multitenant mode there is no single repository, so no subscription engine is
                // started here.
                if (m_SingleRepository != null)
                {
                    RepositorySubscriptionEngine subscriptionEngine = m_SingleRepository.SubscriptionEngine;
                    subscriptionEngine.Start();
                }
            }
        }

        /// <summary>
        /// The current status of this context (or of the hub if the licensing is applied at that level)
        /// </summary>
        public HubStatusXml Status
        {
            get
            {
                EnsureInitialized();
                return m_HubStatus;
            }
        }

        /// <summary>
        /// The message queue for email messages waiting to be sent
        /// </summary>
        public MailMessageQueue MailMessageQueue
        {
            get
            {
                EnsureInitialized();
                return m_MailQueue;
            }
        }

        /// <summary>
        /// Gets the index writer for this context.
        /// </summary>
        public RepositoryIndexWriter IndexWriter
        {
            get
            {
                EnsureInitialized();
                return m_IndexWriter;
            }
        }

        /// <summary>
        /// Returns the public key for encrypted credentials (if this context supports it) 
        /// </summary>
        public string PublicKey
        {
            get
            {
                lock (m_Lock)
                {
                    // The key is cached once a non-empty value is read. An empty result is fetched
                    // again on each access before it is rejected below.
                    if (String.IsNullOrEmpty(m_PublicKey))
                    {
                        StoredCredentialCollection credentialStore = new StoredCredentialCollection(StoredCredentialScope.Hub);
                        m_PublicKey = credentialStore.PublicKey;
                    }
                }

                //if we don't have the public key, we don't *have* a key.
                if (String.IsNullOrEmpty(m_PublicKey))
                {
                    throw new GarvatecServerException("The server has no public key.  There is a failure of the permissions or installation of the Hub and it can't operate securely.");
                }

                return m_PublicKey;
            }
        }

        /// <summary>
        /// Initializes hub support for licensing
        /// </summary>
        public static void InitializeLicensing()
        {
            lock (s_LicensingLock)
            {
                // The handlers are attached once per process. Repeated calls only pulse the lock.
                if (!s_LicensingInitialized)
                {
                    //Determine the product and application codes to use
                    LicensingContext.GetProductApplicationCodes += LicensingContext_GetProductApplicationCodes;

                    //Determine the license key to use
                    LicensingContext.GetLicenseDefinition += LicensingContext_GetLicenseDefinition;

                    //Determine the application name to use
                    LicensingContext.GetApplicationName += LicensingContext_GetApplicationName;

                    LicensingContext.Initialize();
                    s_LicensingInitialized = true;
                }

                System.Threading.Monitor.PulseAll(s_LicensingLock);
            }
        }

        /// <summary>
        /// The hub license key (or null if none) 
        /// </summary>
        public static ApplicationFeatureLicense LicenseKey
        {
            get
            {
                EnsureLicensingInitialized();

                lock (s_LicensingLock)
                {
                    if (s_LicenseKey == null)
                    {
                        // A non-null license is cached for the life of the process. A null result
                        // is not cached, so each access retries Validate until one succeeds.
                        s_LicenseKey = LicensingContext.Validate(ProductFeatureType.Standard);
                    }

                    System.Threading.Monitor.PulseAll(s_LicensingLock);
                }

                return s_LicenseKey;
            }
        }

        /// <summary>
        /// The user license key (or null if none) 
        /// </summary>
        public static ApplicationFeatureLicense UserLicenseKey
        {
            get
            {
                EnsureLicensingInitialized();

                lock (s_LicensingLock)
                {
                    if (s_UserLicenseKey == null)
                    {
                        s_UserLicenseKey = LicensingContext.Validate(ProductFeatureType.User);
                    }

                    System.Threading.Monitor.PulseAll(s_LicensingLock);
                }

                return s_UserLicenseKey;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ServerContext"/> instance is multitenant enabled.
        /// </summary>
        public bool Multitenant
        {
            get
            {
                return m_Multitenant;
            }
        }

        /// <summary>
        /// This method is not ideal and will fail if there is no session data request
        /// </summary>
        public ITenant GetCustomerForRequest()
        {
            EnsureInitialized();

            if (m_Multitenant)
            {
                //if we can't grab the customer - don't make one up
                SessionDataRequest sessionDataRequest = HttpContext.Current.Items[SessionDataHandler.RequestContextKey] as SessionDataRequest;
                if (sessionDataRequest == null)
                {
                    throw new InvalidOperationException("There is no current session data request to determine a customer with.");
                }

                // Unlike GetRepositoryForRequest, this does not check for an empty CustomerId, so
                // a request whose customer name was unknown reaches the indexer with Guid.Empty.
                return m_Tenants[sessionDataRequest.CustomerId];
            }

            throw new InvalidOperationException("There is no customer for the current request because multitennant mode is not enabled.");
        }

        /// <summary>
        /// Initializes the repository if needed, using the indicated monitors for updates
        /// </summary>
        /// <returns></returns>
        /// <remarks>This is the only time you can get the repository directly (because we use repo for request in multi-tennant mode)</remarks>
        public CentralRepository InitializeRepository(ProgressMonitorStack monitors)
        {
            EnsureInitialized();

            lock (m_Lock)
            {
                if (m_Multitenant)
                {
                    throw new GarvatecException("Direct initialization is not supported in multitennant repositories.");
                }

                // If another thread is already opening the repository, this returns at once
                // without waiting, and the result may still be null.
                if (!m_RepositoryInitializing && !m_RepositoryInitialized)
                {
                    OnRepositoryInitialization(monitors);

                    if (m_HubStatus == HubStatusXml.Failed)
                    {
                        m_HubStatus = HubStatusXml.Ready;
                    }
                }

                return m_SingleRepository;
            }
        }

        /// <summary>
        /// Returns the repository applicable for the context
        /// </summary>
        public CentralRepository GetRepositoryForRequest()
        {
            EnsureInitialized();
            EnsureRepositoryInitialized();

            if (m_Multitenant)
            {
                //Be aware - we can not call GetCustomerForRequest here as it will cause unpredictable recursion in licensing

                SessionDataRequest sessionDataRequest = HttpContext.Current.Items[SessionDataHandler.RequestContextKey] as SessionDataRequest;
                if (sessionDataRequest == null)
                {
                    throw new InvalidOperationException("There is no current session data request to determine a customer with.");
                }

                //This could return an empty ID if the customer name specified in the URL was not known.
                if (sessionDataRequest.CustomerId == Guid.Empty)
                {
                    throw new KeyNotFoundException("There is no customer id to retrieve a repository for.");
                }

                return m_Tenants[sessionDataRequest.CustomerId].Repository;
            }

            return m_SingleRepository;
        }

        /// <summary>
        /// The session request for the current context (without an ITenant it carries basic customer information)
        /// </summary>
        public SessionDataRequest GetCurrentRequest()
        {
            SessionDataRequest retVal = HttpContext.Current.Items[SessionDataHandler.RequestContextKey] as SessionDataRequest;
            if (retVal == null)
            {
                throw new InvalidOperationException("There is no current session data request.");
            }

            return retVal;
        }

        /// <summary>
        /// Notifies the service to reload the addin configuration, for the indicated addin, asynchronously
        /// </summary>
        public void NotifyServiceToReloadAddInConfiguration(string addInName)
        {
            if (String.IsNullOrEmpty(addInName))
            {
                throw new ArgumentNullException("addInName");
            }

            object[] state = new object[] { addInName, GetRepositoryForRequest() };
            // The repository is resolved here on the request thread because HttpContext.Current is
            // not available on the thread-pool thread that runs the callback.
            ThreadPool.QueueUserWorkItem(AsyncServiceReloadAddInConfiguration, state);
        }

        /// <summary>
        /// The display value of this object
        /// </summary>
        public override string ToString()
        {
            if (m_Configuration == null)
            {
                return "(No server configuration)";
            }

            return m_Configuration.ToString();
        }

        /// <summary>
        /// Handles cleaning up the resources associated with this context.
        /// </summary>
        public void Dispose()
        {
            //remove event handler to avoid memory leak
            ManagementRepository coreRepository = m_CoreRepository;
            // Dispose only detaches event handlers. It does not dispose the repositories, the mail
            // queue or the index writer.
            if (coreRepository != null)
            {
                coreRepository.TenantChanged -= ManagementRepositoryTenantChanged;
            }

            TenantCollection tenants = m_Tenants;
            if (tenants != null)
            {
                tenants.ListChanged -= LocalTenantsOnListChanged;
            }
        }

        /// <summary>
        /// The server configuration
        /// </summary>
        /// <remarks>The managers don't really seem to need to know server configuration, 
        /// there are few good defaults.</remarks>
        public ServerConfiguration Configuration
        {
            get
            {
                return m_Configuration;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the repositories for this context should be upgraded automatically or not
        /// </summary>
        public bool AutoUpgradeRepositories
        {
            get
            {
                return m_AutoUpgradeRepositories;
            }
        }

        /// <summary>
        /// Get or set whether the context should auto-refresh tenants.
        /// </summary>
        public bool AutoRefreshTenants
        {
            get { return m_AutoRefreshTenants; }
            set { SetAutoRefreshTenants(value); }
        }
        /// <summary>
        /// Notifies the service to reload the addin configuration - in a worker thread
        /// </summary>
        /// <param name="state"></param>
        private static void AsyncServiceReloadAddInConfiguration(object state)
        {
            string addInName = null;

            try
            {
                // The state layout is fixed by NotifyServiceToReloadAddInConfiguration: index 0 is
                // the add-in name and index 1 is the CentralRepository.
                object[] stateArray = (object[])state;
                addInName = (string)stateArray[0];

                CentralRepository repository = (CentralRepository)stateArray[1];
                repository.AddQueuedEvent("addIn",
                                         "addInConfigChanged",
                                         null, null, false);
                //We're talking to the remote service now using business objects.
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server", "Unable to signal service to reload addin configuration", "While we were attempting to notify the service to reload the configuration of an addin an exception was thrown, so it will not get updated in a prompt manner.\r\nAdd In Name: {0}\r\nException: {1}", addInName, ex.Message);

                //There is no place to send this back to who asked for it, so we just ignore it and the service will find it eventually
            }
        }

        #region Initialization

        private void EnsureInitialized()
        {
            if (m_Initialized)
            {
                return;
            }

            //now that thread safe, this doesn't need a lock - but initialize should never be slow.
            bool doInitialization = false;

            // The first caller takes the initializing role. Later callers block until it finishes,
            // then fall through to the m_Initialized check, so a failed initialization throws on
            // every waiting thread too.
            lock (m_InitializingLock)
            {
                if (m_Initializing)
                {
                    while (m_Initializing)
                    {
                        System.Threading.Monitor.Wait(m_InitializingLock);
                    }
                }
                else
                {
                    doInitialization = true;
                    m_Initializing = true;
                }

                System.Threading.Monitor.PulseAll(m_InitializingLock);
            }

            if (doInitialization)
            {
                try
                {
                    OnInitialization();
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.Server", "Unable to Initialize Repository",
                        "While attempting to initialize the repository so that web service requests can be handled an exception was thrown:\r\n{0}\r\n",
                        ex.Message);
                    // The flag stays false after a failure, so the next call to EnsureInitialized
                    // runs OnInitialization again instead of caching the failure.
                    m_Initialized = false;
                }
                finally
                {
                    lock (m_InitializingLock)
                    {
                        m_Initializing = false;
                        System.Threading.Monitor.PulseAll(m_InitializingLock);
                    }
                }
            }

            // This also runs for threads that only waited, so they see the same success or failure
            // as the thread that did the work.
            if (!m_Initialized)
            {
                throw new GarvatecServerException("The server could not initialize successfully.  Please verify the server configuration.");
            }
        }

        /// <summary>
        /// This should only ever get called a single time in a thread-safe way
        /// </summary>
        private void OnInitialization()
        {
            lock (m_Lock)
            {
                // The provider factory is registered before any repository below is created.
                Entity.Internal.GarvatecProviderFactory.Register();

                //We must initialize the core management repository if we're multitenant.
                if (m_Multitenant)
                {
                    try
                    {
                        m_CoreRepository = new ManagementRepository(this);
                        // Validate may upgrade the management schema when
                        // m_AutoUpgradeRepositories is true.
                        m_CoreRepository.Validate(m_AutoUpgradeRepositories);

                        m_Tenants = new TenantCollection(this);
                    }
                    catch
                    {
                        m_HubStatus = HubStatusXml.Failed;

                        // Only a partly built repository is disposed here. Errors from Dispose are
                        // swallowed so that the rethrow below reports the original exception.
                        if (m_CoreRepository != null)
                        {
                            try
                            {
                                m_CoreRepository.Dispose();
                            }
                            catch
                            {
                            }
                            m_CoreRepository = null;
                        }
                        throw;
                    }
                }

                // LicenseKey is static, so every ServerContext in the process shares one
                // validation result. A null result is validated again on the next access.
                ApplicationFeatureLicense hubLicense = LicenseKey;

                if (hubLicense != null)
                {
                    if (hubLicense.ActivationRequired)
                    {
                        string errorMessage;
                        ActivationResult result = hubLicense.Activate(out errorMessage);

                        if (result != ActivationResult.Valid)
                        {
                            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Licensing", "Unable to activate license", "License activation is required and an activation attempt returned {0} because {1}.\r\nLicense: {2}", result, errorMessage, hubLicense);
                        }
                        else
                        {
                            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Licensing", "License reactivated", "License activation was required and activation was successful.");
                        }
                    }

                    if (hubLicense.IsValid)
                    {
                        // A valid license leaves a single-repository hub at Failed on purpose.
                        // EnsureRepositoryInitialized or InitializeRepository moves it to Ready
                        // only after the repository has opened. A multitenant hub is Ready here
                        // because its tenant repositories open one by one later.
                        m_HubStatus = m_Multitenant ? HubStatusXml.Ready : HubStatusXml.Failed; //a single repository stays failed until it has been opened
                    }
                    else
                    {
                        m_HubStatus = HubStatusXml.Expired;
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Licensing", "Hub license considered expired", "The license was determined to be invalid, so the hub will be set as expired.\r\nLicense: {0}", hubLicense == null ? "(no license found)" : hubLicense.ToString());
                    }
                }
                else
                {
                    m_HubStatus = HubStatusXml.Expired;
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Licensing", "Hub license considered expired", "The license was determined to be invalid, so the hub will be set as expired.\r\nLicense: {0}", "(no license found)");
                }

                // The mail queue and index writer are built last. If licensing or the management
                // repository threw above, they are never created.
                m_MailQueue = new MailMessageQueue(m_Configuration.Email);
                m_IndexWriter = new RepositoryIndexWriter(this);

                m_Initialized = true;
            }
        }

        #region Repository Initialization
        /// <summary>
        /// Handles making sure the repository is ready to use before we proceed
        /// </summary>
        private void EnsureRepositoryInitialized()
        {
            if (m_RepositoryInitialized)
            {
                return;
            }

            //now that thread safe, this doesn't need a lock - but initialize should never be slow.
            bool doInitialization = false;

            Exception initializationException = null;

            // This uses the same handshake as EnsureInitialized, but the exception is kept so it
            // can be passed as the inner exception to every caller.
            lock (m_InitializingLock)
            {
                if (m_RepositoryInitializing)
                {
                    while (m_RepositoryInitializing)
                    {
                        System.Threading.Monitor.Wait(m_InitializingLock);
                    }
                }
                else
                {
                    doInitialization = true;
                    m_RepositoryInitializing = true;
                }

                System.Threading.Monitor.PulseAll(m_InitializingLock);
            }

            if (doInitialization)
            {
                try
                {
                    // Null monitors means this path reports no progress.
                    OnRepositoryInitialization(null);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.Server", "Unable to Initialize Repository",
                        "While attempting to initialize the repository so that web service requests can be handled an exception was thrown:\r\n{0}\r\n",
                        ex.Message);
                    m_RepositoryInitialized = false;
                    initializationException = ex;
                }
                finally
                {
                    lock (m_InitializingLock)
                    {
                        m_RepositoryInitializing = false;
                        System.Threading.Monitor.PulseAll(m_InitializingLock);
                    }
                }
            }

            if (!m_RepositoryInitialized)
            {
                throw new GarvatecServerException("The server could not initialize successfully.  Please verify the server configuration.", initializationException);
            }

            // Only Failed is promoted, so an Expired status set during licensing survives a
            // successful repository open.
            if (m_HubStatus == HubStatusXml.Failed)
            {
                //we come back from failed if everything else worked out after we Open() - this should only happen the first time you connect to the hub
                m_HubStatus = HubStatusXml.Ready;
            }
        }

        /// if customerManager is null it means the call came from a non web thread.
        /// This enables us to recycle worker threads using the standard thread pool, instead of relying on web requests to keep 
        /// our thread pool alive.
        private void OnRepositoryInitialization(ProgressMonitorStack monitors = null)
        {
            lock (m_Lock)
            {
                //So far the rest of the code assumes the event queue comes from here and the *single* repo.

                if (m_Multitenant)
                {
                    //we just use the management repo as the same queue store so we can write queued events to it in this environment
                    m_EventQueue = m_CoreRepository;

                    //at this point we don't initialize repositories in multi-tenant mode- just remember we did it so we can mark success later
                    try
                    {
                        // Copy takes a snapshot, so tenants added or removed during the parallel
                        // pass cannot disturb the enumeration. AsyncCustomerInit checks membership
                        // again for each tenant.
                        List<Tenant> currentCustomers = LocalTenants.Copy().Where(customer => !customer.IsExpired).ToList();

                        Log.Write(LogMessageSeverity.Information, "Loupe.Server",
                              "Starting multitenant repository initialization", "There are {0} tenants to initialize.", currentCustomers.Count);

                        // Parallelism is capped at the processor count. A failure in one tenant is
                        // logged inside AsyncCustomerInit and does not stop the others.
                        Parallel.ForEach(currentCustomers, new ParallelOptions() {MaxDegreeOfParallelism = Environment.ProcessorCount}, AsyncCustomerInit);

                        //This needs to happen after the first round of repository initializations.
                        LocalTenants.ListChanged += LocalTenantsOnListChanged;

                        //and finally after all that sets the auto refresh so the management repository events start feeding our uninitialized collection
                        AutoRefreshTenants = true;

                        Log.Write(LogMessageSeverity.Information, "Loupe.Server",
                              "Completed multitenant repository initialization", "We initialized (or attempted) {0} tenants.", currentCustomers.Count);
                    }
                    catch (AggregateException)
                    {
                        //This *shouldn't* throw exceptions, each of the tenant initializations handles all exceptions internally.
                        //We don't want to stop the server because of one repository, so the exceptions tracked by this throw are ignored.
                    }
                }
                else
                {
                    //this is the single repository, our work is very different
                    try
                    {
                        //normally I require this already be done, but it seems we sometimes need to handle setting it up since it's relative.
                        string baseRepositoryFolder = Configuration.ServerStorage.DataPath;
                        // Without a data path the repository folder cannot be built, so the call
                        // fails and EnsureRepositoryInitialized will retry it on the next access.
                        if (String.IsNullOrEmpty(baseRepositoryFolder))
                        {
                            throw new GarvatecException("There is no server storage path configured, we can't start yet.");
                        }

                        //the repository folder is based on the server folder - the SharedRepositoryFolder is empty in single tennant mode.
                        string repositoryFolder = Path.Combine(baseRepositoryFolder, "Repository");

                        DatabaseProviderSettingsBase providerSettings;
                        
                        SqlServerConnectorConfiguration connector = Configuration.SqlServerConnector;
                        // When the SQL Server connector is enabled it replaces the VistaDB file.
                        // The local repository folder is still passed to the CentralRepository.
                        if (connector.Enabled)
                        {
                            providerSettings = new SqlDatabaseProviderSettings
                            {
                                ConnectionString = connector.ConnectionString,
                                EnableDependency = true,
                                EnableReadCommittedSnapshot = true
                            };
                        }
                        else
                        {
                            providerSettings = new VistaDBDatabaseProviderSettings
                            {
                                DatabaseFileNamePath =
                                    Path.Combine(repositoryFolder, "repository.vdb4"),
                                MultiUserMode = true
                            };
                        }

                        m_SingleRepository = new CentralRepository(this, Configuration.Site.BaseAddress(), providerSettings, repositoryFolder);
                        // The event queue is assigned only after Open succeeds, so a failed open
                        // leaves no half-open queue behind.
                        m_SingleRepository.Open(m_AutoUpgradeRepositories, monitors);

                        //Stick the repository in as the event queue for the context to use if we're using a single repository on the context.
                        m_EventQueue = m_SingleRepository;

                        m_SingleRepository.ValidateIndex();
                    }
                    catch
                    {
                        m_HubStatus = HubStatusXml.Failed;

                        // This mirrors the multitenant cleanup: a repository that failed to open
                        // is disposed and cleared so a later retry starts from scratch.
                        if (m_SingleRepository != null)
                        {
                            try
                            {
                                m_SingleRepository.Dispose();
                            }
                            catch
                            {
                            }
                            m_SingleRepository = null;
                        }
                        throw;
                    }
                }

                m_RepositoryInitialized = true;
            }
        }

        /// intended for parallel execution
        private void AsyncCustomerInit(Tenant currentCustomer)
        {
            try
            {
                // Once a server stop is requested, remaining tenants are skipped without being
                // opened.
                if (ServerEngine.StopRequested)
                {
                    return;
                }

                //This can happen if the tenants are initialized and the user deletes a tenant (quickly), or the tenant file can't be found in the right place.
                if (!LocalTenants.Contains(currentCustomer))
                {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server",
                              "Skipping tenant '" + currentCustomer.Name + "' because they are no longer in the tenant collection", "They were probably removed while we were initializing.");
                    return;
                }

                //Tenants that expired won't be checked - this avoids opening old expired repositories.
                if (currentCustomer.IsExpired)
                {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server",
                              "Skipping tenant '" + currentCustomer.Name + "' because they expired", "They expired while we were initializing. Which is surprising.");
                    return;
                }

                //Tenants that are configured to something other than available remain that way
                if (currentCustomer.Status != ServerStatus.Available)
                {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server",
                                  "Skipping tenant '" + currentCustomer.Name + "' because they are in " + currentCustomer.Status, "They will have to get initialized later when they are configured to be available");
                    return;
                }

                CentralRepository tenantRepo = currentCustomer.Repository;
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server", "Unable to initialize tenant repository", "While initializing the tenant repository {0} an exception was thrown, the repository is not usable.\r\nRepository Path: {1}\r\nException: {2}", currentCustomer.Name, currentCustomer.RepositoryPath, ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Enables or disables auto refresh to update customer collection in multitenant mode.
        /// </summary>
        private void SetAutoRefreshTenants(bool value)
        {
            lock (m_Lock)
            {
                // Returning early when the value is unchanged keeps the TenantChanged handler from
                // being subscribed twice.
                if (m_AutoRefreshTenants == value)
                {
                    return;
                }

                if (Multitenant)
                {
                    try
                    {
                        if (value)
                        {
                            ManagementRepository.TenantAutoRefreshStart();
                            ManagementRepository.TenantChanged += ManagementRepositoryTenantChanged;
                        }
                        else
                        {
                            ManagementRepository.TenantAutoRefreshStop();
                            ManagementRepository.TenantChanged -= ManagementRepositoryTenantChanged;
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, exception, "Loupe.Server", 
                                  "Unable to set AutoRefreshTenants to " + value + " due to " + exception.GetType(), 
                                  "{0}", exception.Message);
                    }
                }

                // The flag is recorded even when starting or stopping refresh threw, and even in
                // single-repository mode where nothing is subscribed.
                m_AutoRefreshTenants = value;
            }
        }

        #region Licensing
        private static void EnsureLicensingInitialized()
        {
            lock (s_LicensingLock)
            {
                // This is the same one-time registration as InitializeLicensing. LicenseKey and
                // UserLicenseKey use it so licensing works without an explicit InitializeLicensing
                // call.
                if (!s_LicensingInitialized)
                {
                    //Determine the product and application codes to use
                    LicensingContext.GetProductApplicationCodes += LicensingContext_GetProductApplicationCodes;

                    //Determine the license key to use
                    LicensingContext.GetLicenseDefinition += LicensingContext_GetLicenseDefinition;

                    //Determine the application name to use
                    LicensingContext.GetApplicationName += LicensingContext_GetApplicationName;

                    LicensingContext.Initialize();
                    s_LicensingInitialized = true;
                }

                System.Threading.Monitor.PulseAll(s_LicensingLock);
            }
        }

        /// <summary>
        /// Figure out what version of the Garvatec Server and of Garvatec we're running and get it to Analyst
        /// </summary>
        private static void LicensingContext_GetApplicationName(object sender, EventArgs e)
        {
            SessionSummary mySession = Log.SessionSummary;
            LicensingContext.SetApplicationName("Loupe", "Server", mySession.ApplicationVersion);
        }

        /// <summary>
        /// Get the product and application codes to use for licensing from Analyst
        /// </summary>
        private static void LicensingContext_GetProductApplicationCodes(object sender, ProductApplicationCodesEventArgs e)
        {
            e.ProductCode = 1;
            e.ApplicationCode = 2;
            e.LicensedProductName = "Garvatec";
            e.LicensedApplicationName = "HubServer";
        }

        /// <summary>
        /// Get the license definition to use from Analyst
        /// </summary>
        private static void LicensingContext_GetLicenseDefinition(object sender, LicenseDefinitionEventArgs e)
        {
            e.LicenseDefinition = "AAAAAQAAAAIAAAABQDOLHTFQMMRENIEPRSIMYFJKA8TRTEYBVMPBNVFmNHCMPVBsIEJDY8FgRVwCZWDFMINYGFKTFYTsyYSQAbWfGFEPkcsZH7HhUDLFVXnbX1QUyQhuMDDOiaLzsWifs07sFGD1JJjyVVvfqMTVXfSdAT20ZGLeSPn1F6WiuCg2iAzqwJpQW8MPZLXOY6IDACpsXX93DvcRgCA8BNCHRLObTi42PS7iTCu5wY92VBxDyyEJv08ac3c2SU99aNYxfH9ADEhDUZzly9uaQ2TiqesVQ6hzr91qMVxaz2gufQ4eNWS9am58";
            e.LicenseReference = new DateTimeOffset(2013, 4, 15, 0, 0, 0, new TimeSpan(-4, 0, 0));
        }
        #endregion Licensing Initialization
        #endregion

        #region Event Handling

        /// <summary>
        /// Runs when the local customer collection list changes, which can happen after start up and when refresh is enabled (in multi-tennant mode).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="listChangedEventArgs"></param>
        private void LocalTenantsOnListChanged(object sender, ListChangedEventArgs listChangedEventArgs)
        {
            try
            {
                TenantCollection tenants = (TenantCollection) sender;
                // Only additions and in-place changes are handled. Removals and resets are
                // ignored, and NewIndex is read only for these two change types.
                if (listChangedEventArgs.ListChangedType == ListChangedType.ItemAdded
                    || listChangedEventArgs.ListChangedType == ListChangedType.ItemChanged)
                {
                    Tenant newTenant = tenants[listChangedEventArgs.NewIndex];
                    // Only tenants that are not yet available, not expired and not redirected get
                    // a background initialization. AsyncCustomerInit still skips any whose Status
                    // is not Available.
                    if (!newTenant.IsAvailable && !newTenant.IsExpired && !newTenant.IsRedirected)
                    {
                        //fire off a task to initialize the thing (we don't really even need to wait), the call gets
                        //ignored if it's already initialized by another thread.
                        Task.Factory.StartNew(() => AsyncCustomerInit(newTenant), TaskCreationOptions.LongRunning);
                    }
                }
            }
            catch (Exception ex)
            {
                //This has to be a try / catch because we're subscribed to events that are raised outside of this thread.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server",
                          "Unable to process local tenant list change event due to " + ex.GetType(), "While processing the {0} change event an exception was thrown:\r\n{1}", listChangedEventArgs.ListChangedType, ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the local tenants when the management repository reports a tenant change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ManagementRepositoryTenantChanged(object sender, EventArgs args)
        {
            try
            {
                LocalTenants.Refresh();
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Loupe.Server", true);
            }
        }
        #endregion

        #region Private variables
        private static readonly object s_LicensingLock = new object();
        private static bool s_LicensingInitialized;
        private static ApplicationFeatureLicense s_LicenseKey;
        private static ApplicationFeatureLicense s_UserLicenseKey;

        private readonly object m_Lock = new object();
        private readonly ServerConfiguration m_Configuration;
        private readonly bool m_Multitenant;
        private readonly bool m_AutoUpgradeRepositories;
        private ManagementRepository m_CoreRepository;
        private TenantCollection m_Tenants;
        private CentralRepository m_SingleRepository;

        private MailMessageQueue m_MailQueue;
        private RepositoryIndexWriter m_IndexWriter;

        private IEventQueueStore m_EventQueue;
        private string m_PublicKey;

        /// <summary>
        /// This is changed only through SetAutoRefreshTenants under m_Lock.
        /// </summary>
        private bool m_AutoRefreshTenants; //Indicates whether the context should refresh the tenants when the underlying management repository changes.

        //This is started and stopped with the context (which is the central client repo in single mode)
        private readonly object m_InitializingLock = new object();

        /// <summary>
        /// These flags are volatile because the fast-path checks in EnsureInitialized and
        /// EnsureRepositoryInitialized read them outside any lock.
        /// </summary>
        private volatile bool m_Initialized;
        private volatile bool m_Initializing;

        private volatile bool m_RepositoryInitialized;
        private volatile bool m_RepositoryInitializing;

        private HubStatusXml m_HubStatus;
        #endregion
    }
}
