using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Management.Entity;
using Garvatec.Server.Web;

namespace Garvatec.Server.Management
{
    /// <summary>
    /// Represents a tenant
    /// </summary>
    public class Tenant : INotifyPropertyChanged, IEquatable<Tenant>, IComparable<Tenant>, IComparable, IDisposable, ITenant
    {
        private readonly Object m_Lock = new Object();
        private readonly Object m_InitializingLock = new Object();
        
        private readonly Guid m_Id;
        private readonly ServerContext m_Context;

        private volatile bool m_Initialized;
        private bool m_Initializing;

        private string m_Name;
        private DateTimeOffset? m_ServiceExpirationDt;
        private bool m_IsTrial;
        private int m_FullUserLimit;
        private bool m_IsRedirected;
        private RepositoryRedirect m_Redirection;
        private string m_RepositoryPath;
        private string m_IndexDatabaseConnectionString;

        private DateTimeOffset m_LastRefreshDt;
        private volatile ServerStatus m_Status;
        
        private CentralRepository m_Repository;

        /// <summary>
        /// Creates a new instance of <see cref="Tenant"/>
        /// </summary>
        public Tenant(ServerContext context, TenantRepository tenant)
        {
            m_Context = context;
            m_Id = tenant.Id;

            Refresh(tenant);
        }

        /// <summary>
        /// Tenant Id
        /// </summary>
        public Guid Id { get { return m_Id; } }

        /// <summary>
        /// The number of machine records allowed for this tenant.  Zero is unlimited.
        /// </summary>
        public int FullUserLimit
        {
            get
            {
                lock(m_Lock)
                {
                    return m_FullUserLimit;
                }
            }
            private set
            {
                if (Field<int>.SetValue(m_Lock, ref m_FullUserLimit, value, null))
                    OnPropertyChanged("FullUserLimit");
            }
        }

        /// <summary>
        /// True if the service expiration date has passed
        /// </summary>
        public bool IsExpired
        {
            get
            {
                lock (m_Lock)
                {
                    return m_ServiceExpirationDt.HasValue && m_ServiceExpirationDt < DateTimeOffset.Now;
                }
            }
        }

        /// <summary>
        /// Indicates if tenant is ready for use
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                // IsExpired is checked first, and Status may trigger a refresh from central
                // configuration, so reading this property can block on I/O.
                if (this.IsExpired || this.Status != ServerStatus.Available || !m_Initialized)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Indicates if tenant is trial, vs fully licensed
        /// </summary>
        public bool IsTrial
        {
            get
            {
                lock (m_Lock)
                {
                    return m_IsTrial;
                }
            }
            private set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_IsTrial, value, null))
                    OnPropertyChanged("IsTrial");
            }
        }

        /// <summary>
        /// Indicates if the tenant is scheduled for redirection
        /// </summary>
        public bool IsRedirected
        {
            get
            {
                lock (m_Lock)
                {
                    return m_IsRedirected;
                }
            }
            private set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_IsRedirected, value, null))
                    OnPropertyChanged("IsRedirected");
            }
        }

        /// <summary>
        /// The redirect configuration, if any
        /// </summary>
        public RepositoryRedirect Redirect
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Redirection;
                }
            }
        }

        /// <summary>
        /// When was this tenant last refreshed from central configuration
        /// </summary>
        public DateTimeOffset LastRefreshDt
        {
            get
            {
                lock (m_Lock)
                {
                    return m_LastRefreshDt;
                }
            }
        }

        /// <summary>
        /// The current status of this tenant
        /// </summary>
        public ServerStatus Status
        {
            get
            {
                // The refresh is decided under m_Lock but run outside it. Refresh takes m_Lock
                // itself, and it calls the management repository, which should not be done while
                // holding the lock.
                bool refreshDue;

                lock (m_Lock)
                {
                    switch (m_Status)
                    {
                        case ServerStatus.Unknown:
                            //we don't know, so let's find out
                            refreshDue = true;
                            break;
                        case ServerStatus.Available:
                            //after five minutes we'll want to make sure the tenant is STILL available
                            refreshDue = (m_LastRefreshDt.AddMinutes(5) < DateTimeOffset.Now);
                            break;
                        case ServerStatus.Maintenance:
                            //let's see if the tenant has become available every thirty seconds.
                            refreshDue = (m_LastRefreshDt.AddSeconds(30) < DateTimeOffset.Now);
                            break;
                        case ServerStatus.Down:
                            //Availability is likely due to an error, so recheck every thirty seconds
                            refreshDue = (m_LastRefreshDt.AddSeconds(30) < DateTimeOffset.Now);
                            break;
                        default:
                            // Any status value outside these four throws, so every new
                            // ServerStatus member needs a case here.
                            throw new ArgumentOutOfRangeException();
                    }
                }

                if (refreshDue)
                    Refresh();

                // Reads the volatile field directly, so it returns whatever the refresh just
                // stored without taking m_Lock again.
                return m_Status;
            }
            private set
            {
                if (Field<ServerStatus>.SetValue(m_Lock, ref m_Status, value, null))
                    OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Name of the tenanet
        /// </summary>
        public string Name
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Name;
                }
            }
            private set
            {
                if (Field<string>.SetValue(m_Lock, ref m_Name, value, null))
                    this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The location of the repository
        /// </summary>
        public string RepositoryPath
        {
            get
            {
                lock (m_Lock)
                {
                    return m_RepositoryPath;
                }
            }
            private set
            {
                if (Field<string>.SetValue(m_Lock, ref m_RepositoryPath, value, null))
                    this.OnPropertyChanged("RepositoryPath");
            }
        }

        /// <summary>
        /// The date the service subscription expires
        /// </summary>
        public DateTimeOffset? ServiceExpirationDt
        {
            get
            {
                lock (m_Lock)
                {
                    return m_ServiceExpirationDt;
                }
            }
            private set
            {
                if (Field<DateTimeOffset?>.SetValue(m_Lock, ref m_ServiceExpirationDt, value, null))
                    this.OnPropertyChanged("ServiceExpirationDt");
            }
        }

        /// <summary>
        /// Provides access to the repository for a given customer
        /// </summary>
        public CentralRepository Repository
        {
            get
            {
                // Status is read a second time when building the message, so it can trigger
                // another refresh and may report a different value.
                if (Status != ServerStatus.Available)
                    throw new GarvatecServerException("The repository is currently not available.  Repository status: " + Status);

                return RawRepository;
            }
        }

        private CentralRepository RawRepository
        {
            get
            {
                // m_Initialized is volatile, so this fast path can skip both locks once the
                // repository has been opened.
                if (m_Initialized)
                    return m_Repository;

                // Set only by the thread that wins the race to initialize. Every other caller
                // waits until that thread finishes, then re-checks m_Initialized itself.
                bool myThread = false;

                lock (m_InitializingLock)
                {
                    // The loop waits until the winning thread clears m_Initializing. Monitor.Wait
                    // releases m_InitializingLock while it waits, so the winner can reacquire the
                    // lock in its finally block.
                    if (m_Initializing)
                    {
                        //make sure we're not already trying to open this repository from another thread
                        while (m_Initializing)
                        {
                            //yield to any thread that is already performing initialization
                            System.Threading.Monitor.Wait(m_InitializingLock);
                        }
                    }
                    else if (!m_Initialized)
                    {
                        //this is the first thread, so we signal that we are now initializing
                        // and that all other threads should wait
                        myThread = true;
                        m_Initializing = true;
                    }

                    // This pulse releases no waiter here, because waiters only stop on
                    // m_Initializing being cleared. The real wake-up comes from the PulseAll in
                    // the finally block below.
                    System.Threading.Monitor.PulseAll(m_InitializingLock);
                }

                //if we're the first thread, we do the initializing
                Exception exception = null;
                if (myThread)
                {
                    try
                    {
                        OnInitializeRepository();
                        m_Initialized = true;
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.Server", "Unable to Initialize Repository",
                                  "While attempting to initialize the repository so that web service requests can be handled an exception was thrown:\r\n{0}",
                                  ex.Message);
                        m_Initialized = false;
                    }
                    finally
                    {
                        // The flag is cleared under the lock and every waiter is pulsed even when
                        // initialization threw. Without this, waiting threads would block forever.
                        // Woken waiters see m_Initialized still false and throw.
                        lock (m_InitializingLock)
                        {
                            m_Initializing = false;
                            System.Threading.Monitor.PulseAll(m_InitializingLock);
                        }
                    }
                }

                // When initialization fails, both the initializing thread and every waiting thread
                // end up here. Only the initializing thread has the inner exception to attach;
                // waiters throw with a null inner exception.
                if (!m_Initialized)
                    throw new GarvatecServerException("The server could not initialize successfully.  Please verify the server configuration.", exception);

                return m_Repository;
            }
        }

        /// <summary>
        /// Runs under m_Lock for the whole open sequence. Property getters and Refresh on other
        /// threads therefore block until the repository is open or has been discarded.
        /// </summary>
        private void OnInitializeRepository()
        {
            lock (m_Lock)
            {
                try
                {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server.Repository", "Initializing customer repository for customer '" + m_Name + "'", "Repository Path: {0}", m_RepositoryPath);
                    string serviceBaseUrl = m_Context.ManagementRepository.BaseUrl;
                    // The service URL is built from the tenant name, encoded so it is safe as a
                    // single path segment.
                    serviceBaseUrl += "Customers/" + UrlPartEncoder.Encode(Name) + "/";

                    SqlDatabaseProviderSettings indexDbSettings = new SqlDatabaseProviderSettings { ConnectionString = m_IndexDatabaseConnectionString, EnableDependency = true, EnableReadCommittedSnapshot = true};
                    m_Repository = new CentralRepository(m_Context, serviceBaseUrl, indexDbSettings, m_RepositoryPath, this);
                    m_Repository.Open(m_Context.AutoUpgradeRepositories, null);
                    m_Repository.ValidateIndex();
                    
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server.Repository", "Completed initializing customer repository for customer '" + m_Name + "'", "Repository Path: {0}", m_RepositoryPath);
                }
                catch (Exception)
                {
                    //clear on error so we don't have a partially-instantiated repository.
                    if (m_Repository != null)
                    {
                        try
                        {
                            m_Repository.Dispose();
                        }
                        catch //we already have an issue, don't make it worse!
                        {
                        }

                        m_Repository = null;
                    }

                    throw;
                }

                // Queued events for this tenant are requeued only after a successful open. A
                // failed open rethrows and never reaches this line.
                m_Context.EventQueue.RequeueEvents(m_Id);
            }
        }

        /// <summary>
        /// Refresh the currently cached config data
        /// </summary>
        /// <remarks>
        /// This is public to suport the exposed ApiController 
        /// </remarks>
        public void Refresh()
        {
            // Looks the tenant up by its cached name, so a tenant renamed centrally must be found
            // under its old name.
            TenantRepository tenant = m_Context.ManagementRepository.GetTenantRepository(m_Name);
            Refresh(tenant);
        }

        /// <summary>
        /// Initialize the repository, changing status to Available.  
        /// </summary>
        /// <remarks>
        /// This should always be called through the Tenant Manager, not the tenant itself.
        /// Doing otherwise will lead to non-threadsafe behavior.
        /// </remarks>
        internal void Initialize(string initialPassword)
        {
            // Reading RawRepository opens the repository on first use. Any failure to open throws
            // here, before validation or setting the shared secret.
            CentralRepository repository = RawRepository;
            repository.Validate(true, null);

            repository.SetSharedSecret(initialPassword);
        }

        /// <summary>
        /// Refresh the currently cached config data
        /// </summary>
        internal void Refresh(TenantRepository tenant)
        {
            // The connection string is stored outside m_Lock. A concurrent OnInitializeRepository
            // holds m_Lock while reading it, so it may see either the old or the new value.
            SqlConnectionStringBuilder connectString = SqlServerConnectorConfiguration.PopulateConnectionString(tenant.DatabaseServer.ServerInstanceName, tenant.IndexDatabase, tenant.DatabaseServer.UseIntegratedAuth, tenant.DatabaseServer.SqlUser, tenant.DatabaseServer.SqlPassword);
            m_IndexDatabaseConnectionString = connectString.ToString();

            lock (m_Lock)
            {
                // The refresh time and the redirect are updated together under the lock, so
                // IsRedirected below is derived from the redirect just stored.
                m_LastRefreshDt = DateTimeOffset.Now;
                m_Redirection = tenant.Redirect;
            }

            this.Name = tenant.Name;
            // tenant.Status is nullable and this uses .Value, so a tenant with no status throws
            // InvalidOperationException.
            this.Status = tenant.Status.Value;
            this.ServiceExpirationDt = tenant.ExpiringOn;
            this.IsTrial = tenant.IsTrial;
            // A null limit from central configuration becomes 0, which means unlimited.
            this.FullUserLimit = tenant.FullUserLimit ?? 0;
            this.RepositoryPath = Path.Combine(tenant.StorageServer.ServerUncPath, tenant.FileRepositoryPath);
            this.IsRedirected = (m_Redirection != null);

            //if we haven't made a local repository yet, then indicate the instance isn't initialized so that
            //we will defer initializing it until it's actually needed (by GetRepository())
            lock(m_Lock)
            {
                // Once a repository exists it is kept across refreshes. Changes to the path or
                // connection string take effect only after Dispose clears it and initialization
                // runs again.
                if (m_Repository == null)
                    m_Initialized = false;
            }
        }

        /// <summary>
        /// Raise the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first avoids a null race if the last subscriber detaches between
            // the check and the call.
            PropertyChangedEventHandler tempEvent = PropertyChanged;
            if (tempEvent != null)
                tempEvent.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised on any properte change for this instance
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region IEquatable<> and To<>

        /// <summary>
        /// Indicates whether two instances of <see cref="Tenant"/> refer to the same object
        /// </summary>
        public static bool operator ==(Tenant source, Tenant comparison)
        {
            //if both are null, or both are the same instance, return true.
            bool sourceNull = ReferenceEquals(source, null);
            bool compareNull = ReferenceEquals(comparison, null);
            if (sourceNull && compareNull)
                return true;

            // No other comparisons return true if either object is null
            if (sourceNull != compareNull)
                return false;

            // Equality depends only on Id, so two separate instances loaded for the same tenant
            // compare equal, consistent with GetHashCode.
            if (source.Id == comparison.Id)
                return true;

            return false;
        }

        /// <summary>
        /// Indicates whether two instances of <see cref="Tenant"/> refer to the same object
        /// </summary>
        public static bool operator !=(Tenant source, Tenant comparsion)
        {
            return !(source == comparsion);
        }

        /// <summary>
        /// Overrides the standard <see cref="T:System.Object.Equals(Object)"/> method for this type to use our common <see cref="IEquatable{T}"/> functionality
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as Tenant);
        }

        /// <summary>
        /// Implements the required <see cref="IEquatable{Tenant}"/> interface for this type.
        /// </summary>
        public bool Equals(Tenant other)
        {
            return (this == other);
        }

        /// <summary>
        /// Overrides the standard <see cref="object.GetHashCode"/> method for this type since we overrode <see cref="Equals(Object)"/>
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }
        
        #endregion

        #region Dispose implementation

        public void Dispose()
        {
            CentralRepository repository;

            lock (m_Lock)
            {
                // The reference is taken and cleared under the lock, then disposed outside it, so
                // it is disposed only once even if Dispose is called repeatedly.
                repository = m_Repository;
                m_Repository = null;
            }

            if (repository != null)
                repository.Dispose();

            GC.SuppressFinalize(this);
        }
        #endregion

        #region IComparable implementation

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, 
        /// follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(Tenant other)
        {
            // Equal ids sort as equal even when the names differ. A null other sorts before this
            // instance.
            if (this == other)
                return 0;

            if (other == null)
                return 1;

            // This uses the culture-sensitive string CompareTo and throws if this tenant's Name is
            // null.
            return Name.CompareTo(other.Name);
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, 
        /// follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // A non-Tenant argument becomes null and so compares as greater instead of throwing
            // ArgumentException.
            return CompareTo(obj as Tenant);
        }

        #endregion
    }
}
