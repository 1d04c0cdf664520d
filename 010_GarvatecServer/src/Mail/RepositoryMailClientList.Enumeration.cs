using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Configuration;
using Garvatec.Server.Data;
using ThreadState = System.Threading.ThreadState;
using Timer = System.Threading.Timer;

namespace Garvatec.Server.Mail
{
    using Monitor = System.Threading.Monitor;

    /// <summary>
    /// A collection of RepositoryMailClient instances
    /// </summary>
    public class RepositoryMailClientCollection : IList<RepositoryMailClient>
    {
        
        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event System.ComponentModel.CollectionChangeEventHandler CollectionChanged;

        //NOTE: All internal private members are NOT thread safe themselves so the main class MUST use the thread lock for all public methods
        private readonly Dictionary<Guid, RepositoryMailClient> m_ConfigurationsByRepositoryId = new Dictionary<Guid, RepositoryMailClient>();
        private readonly List<RepositoryMailClient> m_ConfigurationsList = new List<RepositoryMailClient>();
        private readonly object m_Lock = new object(); //The thread lock object


        #region Construction


        /// <summary>
        /// Constructs a collection of RepositoryMailClient instances
        /// </summary>
        internal RepositoryMailClientCollection()
        { }

        #endregion

        #region Public Properties and Methods
        public IEnumerator<RepositoryMailClient> GetEnumerator()
        {
            lock(m_Lock)
            {
                // The lock covers only obtaining the enumerator; iteration runs unlocked, so a
                // concurrent Add or Remove during a foreach makes the list enumerator throw on its
                // next step.
                return m_ConfigurationsList.GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds a new instance to the collection
        /// </summary>
        public void Add(RepositoryMailClient item)
        {
            if(item == null)
            {
                throw new ArgumentNullException("item");
            }

            lock(m_Lock)
            {
                if(m_ConfigurationsByRepositoryId.ContainsKey(item.Id))
                {
                    // Ids are unique per collection, so a second client for the same repository is
                    // rejected rather than replacing the first.
                    throw new ArgumentException("There is already a session file with the provided ID.", "item");
                }

                AddItem(item);
            }

            // The event is raised outside the lock so handlers can call back into the collection
            // without holding it.
            OnCollectionChanged(new System.ComponentModel.CollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Add, item));
        }

        /// <summary>
        /// Clears the entire collection
        /// </summary>
        public void Clear()
        {
            lock(m_Lock)
            {
                m_ConfigurationsByRepositoryId.Clear();
                m_ConfigurationsList.Clear();
            }

            // A clear reports Refresh with a null element, since no single item describes the
            // change.
            OnCollectionChanged(new System.ComponentModel.CollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Refresh, null));
        }

        /// <summary>
        /// Tests to see if a specific instance is in the collection
        /// </summary>
        public bool Contains(RepositoryMailClient item)
        {
            lock(m_Lock)
            {
                // Membership is decided by Id only, so a different instance with the same Id also
                // counts as contained; a null item throws here.
                return m_ConfigurationsByRepositoryId.ContainsKey(item.Id);
            }
        }

        /// <summary>
        /// Tests to see if an instance with the specified Id is in the collection
        /// </summary>
        public bool Contains(Guid repositoryId)
        {
            lock(m_Lock)
            {
                return m_ConfigurationsByRepositoryId.ContainsKey(repositoryId);
            }
        }

        /// <summary>
        /// Copies all of the configuration items into an array
        /// </summary>
        public void CopyTo(RepositoryMailClient[] array, int arrayIndex)
        {
            lock(m_Lock)
            {
                m_ConfigurationsList.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Removes an instance from the collection (it must be the same instance, not just an equal one)
        /// </summary>
        public bool Remove(RepositoryMailClient item)
        {
            bool found = false;

            lock(m_Lock)
            {
                // Both stores are tried independently, so the result is true if either held the
                // entry.
                if(m_ConfigurationsList.Remove(item))
                {
                    found = true;
                }

                // Removal by Id drops whatever instance is stored under that Id, even when the
                // list removal above matched nothing.
                if(m_ConfigurationsByRepositoryId.Remove(item.Id))
                {
                    found = true;
                }
            }

            if(found)
            {
                OnCollectionChanged(new System.ComponentModel.CollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Remove, item));
            }

            return found;
        }

        /// <summary>
        /// The count of items in the collection
        /// </summary>
        public int Count
        {
            get
            {
                lock(m_Lock)
                {
                    return m_ConfigurationsList.Count;
                }
            }
        }

        /// <summary>
        /// True if this collection is read-only, will always be false
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the index of the instance
        /// </summary>
        public int IndexOf(RepositoryMailClient item)
        {
            lock(m_Lock)
            {
                return m_ConfigurationsList.IndexOf(item);
            }
        }

        /// <summary>
        /// Gets the index of the instance.
        /// </summary>
        public int IndexOf(Guid Id)
        {
            lock(m_Lock)
            {
                // An unknown Id throws KeyNotFoundException from the dictionary rather than
                // returning -1. The nested IndexOf retakes the same lock, which Monitor allows on
                // the owning thread.
                return IndexOf(m_ConfigurationsByRepositoryId[Id]);
            }
        }

        public void Insert(int index, RepositoryMailClient item)
        {
            // Position is purely insertion order, so placing items at a chosen index is not
            // offered.
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public RepositoryMailClient this[int index]
        {
            get
            {
                lock(m_Lock)
                {
                    // Positional access relies on the list and dictionary holding the same items;
                    // an index past Count throws.
                    return m_ConfigurationsList[index];
                }
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the instance with the specified Id.
        /// </summary>
        public RepositoryMailClient this[Guid Id]
        {
            get
            {
                lock(m_Lock)
                {
                    // Throws KeyNotFoundException for an unknown Id; use TryGetValue when absence
                    // is expected.
                    return m_ConfigurationsByRepositoryId[Id];
                }
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the instance with the specified Id.
        /// </summary>
        public bool TryGetValue(Guid key, out RepositoryMailClient value)
        {
            lock(m_Lock)
            {
                return m_ConfigurationsByRepositoryId.TryGetValue(key, out value);
            }
        }

        #endregion
        
        #region Event handlers and methods to fire events

        /// <summary>
        /// Raises the CollectionChanged event.
        /// </summary>
        /// <param name="e">A CollectionChangeEventArgs that contains the event data.</param>
        protected virtual void OnCollectionChanged(System.ComponentModel.CollectionChangeEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        #endregion

        #region Private members
        //NOTE: All private members aren't thread safe alone and must be called with the thread lock outside

        /// <summary>
        /// Add the item to the actual collection
        /// </summary>
        private void AddItem(RepositoryMailClient item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Re-entering the lock already held by Add is legal because Monitor is reentrant, so
            // AddItem also stays consistent when called alone.
            lock(m_Lock)
            {
                // The dictionary is filled first; if its Add throws on a duplicate key the list is
                // left unchanged.
                m_ConfigurationsByRepositoryId.Add(item.Id, item);
                m_ConfigurationsList.Add(item);
            }
        }

        #endregion
    }

    #region Public classes

    /// <summary>
    /// Describes the mail transport configuration on this server
    /// </summary>
    public class MailProcessingConfiguration
    {
        #region Constructors

        /// <summary>
        /// Constructs the structure using specified values from a MailProcessingElement
        /// </summary>
        internal MailProcessingConfiguration(MailProcessingElement configuration)
        {
            if(configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            Initialize(configuration);
        }

        /// <summary>
        /// Constructs the structure using specified values from the server's XML config file
        /// </summary>
        public MailProcessingConfiguration(XmlNode garvatecNode)
        {
            //declare the section of XML configuration we want to look at
            MailProcessingElement defaults = new MailProcessingElement();

            // Read pre-populated defaults... this allows us to be non-destructive on save
            Initialize(defaults);
            
            XmlNode mailNode = garvatecNode.SelectSingleNode("mailProcessing");

            //and if the server configuration includes that section, use it as our starting point.
            if (mailNode != null)
            {
                // Each missing attribute falls back to the built-in default, so a partial section
                // keeps the other defaults.
                this.CheckInterval = ServerConfiguration.ReadValue(mailNode, "checkInterval", defaults.CheckInterval);
                this.MailboxConfigCheckInterval = ServerConfiguration.ReadValue(mailNode, "mailboxConfigCheckInterval", defaults.MailboxConfigCheckInterval);
                this.WorkerThreads = ServerConfiguration.ReadValue(mailNode, "workerThreads", defaults.WorkerThreads);
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        ///The interval at which we check for any changes to the server's configured mailboxes.
        /// </summary>
        public int CheckInterval { set; get; }

        /// <summary>
        /// The interval at which we refresh the configuration, incoming mail is checked more frequently than that
        /// </summary>
        public int MailboxConfigCheckInterval { get; set; }

        /// <summary>
        /// The number of threads available to check repository 
        /// </summary>
        public int WorkerThreads { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the node passed (the root configuration node) with values as configured for this mail server
        /// </summary>
        public void Save(XmlNode garvatecNode)
        {
            //we use our build-in defaults to know which values are the same as the defaults to avoid overwriting unnecessarily.
            MailProcessingElement defaults = new MailProcessingElement();

            //we're going to create a node to hold all our mail stuff
            XmlNode mailNode = garvatecNode.OwnerDocument.CreateElement("mailProcessing");

            //and store all essential values.            
            ServerConfiguration.WriteValue(mailNode, "checkInterval", this.CheckInterval, defaults.CheckInterval);
            // Values equal to the defaults are passed with the default, so the writer can skip
            // them and keep the file minimal.
            ServerConfiguration.WriteValue(mailNode, "mailboxConfigCheckInterval", this.MailboxConfigCheckInterval, defaults.MailboxConfigCheckInterval);
            ServerConfiguration.WriteValue(mailNode, "workerThreads", this.WorkerThreads, defaults.WorkerThreads);

            //if we have not added any nodes, skip adding it!
            if (mailNode.Attributes.Count > 0)
            {
                // An empty section is never appended, keeping configs that use only defaults free
                // of the element.
                garvatecNode.AppendChild(mailNode);
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder configString = new System.Text.StringBuilder(1024);
            configString.AppendLine("Mail Processing Configuration:");
            configString.AppendFormat("  Check Interval: {0} seconds\r\n", CheckInterval);
            configString.AppendFormat("  Configuration Check Interval: {0} seconds\r\n", MailboxConfigCheckInterval);
            configString.AppendFormat("  Worker Threads: {0}\r\n", WorkerThreads);

            return configString.ToString();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Resets any internal values to be sanitary
        /// </summary>
        internal void Sanitize()
        {
            if (CheckInterval <= 0)
            {
                CheckInterval = 1; // every second
            }

            // The configuration refresh can't run more often than the mailbox poll because it only
            // runs at the start of a poll loop; e.g. CheckInterval 60 and config 30 becomes 60.
            if (MailboxConfigCheckInterval < CheckInterval)
            {
                MailboxConfigCheckInterval = CheckInterval;
            }

            if (WorkerThreads <= 0)
            {
                WorkerThreads = 1; // just one
            }
        }

        #endregion

        #region Private methods

        private void Initialize(MailProcessingElement configuration)
        {
            this.CheckInterval = configuration.CheckInterval;
            this.MailboxConfigCheckInterval = configuration.MailboxConfigCheckInterval;
            this.WorkerThreads = configuration.WorkerThreads;
        }

        #endregion
    }

    /// <summary>
    /// Manages all activity involved in checking for incoming repository mail
    /// </summary>
    public class RepositoryMailEngine : IDisposable
    {
        private readonly Data.ServerContext m_ServerContext;
        private readonly List<Thread> m_BackgroundWorkers = new List<Thread>();
        private readonly PackageQueue m_PackageQueue;
        private readonly PackageQueueEngine m_PackageQueueEngine;
        private ServerConfiguration m_Configuration;
        private RepositoryMailClientCollection m_Configurations = new RepositoryMailClientCollection();
        private readonly object m_BackgroundWorkerLock = new object(); // for controlling async access to the background workers collection
        private long m_CurrentLoopIndex;
        private int m_CurrentMailboxIndex;
        private DateTimeOffset m_NextMailboxCheck;
        private DateTimeOffset m_NextConfigCheck;
        private TimeSpan m_MailboxCheckInterval;
        private TimeSpan m_ConfigCheckInterval;
        private readonly Dictionary<RepositoryMailClient, string> m_ActiveMailClients = new Dictionary<RepositoryMailClient, string>();
        private volatile bool m_ShuttingDown;

        /// <summary>
        /// Constructs an engine instance
        /// </summary>
        public RepositoryMailEngine(Data.ServerContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            m_Configuration = context.Configuration;
            m_ServerContext = context;
            m_PackageQueue = new PackageQueue(m_Configuration.ServerStorage.DataPath);
            m_PackageQueueEngine = new PackageQueueEngine(context, m_PackageQueue);

            // Both intervals are whole seconds; values are read once here, so later changes need a
            // new engine.
            m_MailboxCheckInterval = new TimeSpan(0, 0, m_Configuration.MailProcessing.CheckInterval);
            m_ConfigCheckInterval = new TimeSpan(0, 0, m_Configuration.MailProcessing.MailboxConfigCheckInterval);
        }

        /// <summary>
        /// The queue of packages waiting to be merged.
        /// </summary>
        public PackageQueue PackageQueue
        {
            get { return m_PackageQueue; }
        }

        /// <summary>
        /// Begins active processing
        /// </summary>
        public void Start()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Repository Mail Engine Start Requested");
            m_ShuttingDown = false;
            
            lock (m_BackgroundWorkerLock)
            {
                // Only tops up to the configured count, so a second Start adds no duplicates while
                // workers remain.
                while (m_BackgroundWorkers.Count < m_Configuration.MailProcessing.WorkerThreads)
                {
                    Thread newWorker = new Thread(MailboxProcessLoop);
                    newWorker.Name = "Loupe Mail Processor " + (m_BackgroundWorkers.Count +1); // humans count from one
                    newWorker.TrySetApartmentState(System.Threading.ApartmentState.MTA);
                    // Background threads don't keep the process alive; Stop still waits for them
                    // explicitly.
                    newWorker.IsBackground = true; // we can die at application exit, not useful at service exit, all of our other operations block until this thread completes anyway
                    m_BackgroundWorkers.Add(newWorker);
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server.Mail", "Starting new mailbox worker thread", "This will be thread {0} of {1}", m_BackgroundWorkers.Count, m_Configuration.MailProcessing.WorkerThreads);
                    newWorker.Start();
                }
                System.Threading.Monitor.PulseAll(m_BackgroundWorkerLock);
            }

            // Start the support processor last since it doesn't have to be done before we're considered started.
            m_PackageQueueEngine.Start();

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Repository Mail Engine Start Completed");
        }

        /// <summary>
        /// Stops current processing and shuts down
        /// </summary>
        public void Stop()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Repository Mail Engine Shutdown Requested", "Current shutdown status is {0}, it will be set to true.", m_ShuttingDown);
            m_ShuttingDown = true;

            m_PackageQueueEngine.Stop();

            //wait for no workers remaining
            lock (m_BackgroundWorkerLock)
            {
                while (m_BackgroundWorkers.Count > 0)
                {
                    // Workers remove themselves from the list on exit and pulse; the short timeout
                    // also re-checks in case a pulse is missed.
                    Monitor.Wait(m_BackgroundWorkerLock, 16);
                }
                Monitor.PulseAll(m_BackgroundWorkerLock);
            }
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Repository Mail Engine Shutdown Completed");
        }

        /// <summary>
        /// Releases all references and resources
        /// </summary>
        public void Dispose()
        {
            //first stop queue activity
            m_ShuttingDown = true;
            m_PackageQueueEngine.Stop();

            lock (m_BackgroundWorkerLock)
            {
                while (m_BackgroundWorkers.Count > 0)
                {
                    try
                    {
                        // Each thread is removed before Abort so a failing Abort can't make the
                        // loop spin forever on the same entry.
                        Thread worker = m_BackgroundWorkers[0];
                        m_BackgroundWorkers.Remove(worker);
                        worker.Abort();
                    }
                    catch
                    {
                        //ignore it, this is best trying to kill the process!
                    }
                }

                //let any other pending threads proceed now that things are clear.
                Monitor.PulseAll(m_BackgroundWorkerLock);
            }
       
            //Dispose of repository configurations
            while(m_Configurations.Count > 0)
            {
                try
                {
                    // Removal comes before Dispose, so a throwing Dispose still shrinks the
                    // collection and the loop ends.
                    RepositoryMailClient config = m_Configurations[0];
                    m_Configurations.Remove(config);
                    config.Dispose();
                }
                catch
                {}
            }
            // After this the engine can't be restarted; any later use of the collection throws.
            m_Configurations = null;

            //and we no longer need this instance to have a destructor
            GC.SuppressFinalize(this);
        }

        private void MailboxProcessLoop() // our thread delegate, run by each worker thread
        {
            DateTimeOffset now;
            long currentLoopIndex = 0;

            while (!m_ShuttingDown)
            {
                try
                {
                    // Are we tracking main loop timing? If so do that...
                    lock (m_BackgroundWorkerLock)
                    {
                        // Only the first worker to finish a pass sees its local index equal to the
                        // shared one; it alone advances the pass, resets the mailbox cursor and
                        // schedules the next check. Others just adopt the new index.
                        if (currentLoopIndex == m_CurrentLoopIndex)
                        {
                            m_CurrentLoopIndex++;
                            m_CurrentMailboxIndex = 0;
                            // Logs only when a pass started more than 5 seconds past its target
                            // time.
                            if (DateTimeOffset.Now > m_NextMailboxCheck.AddSeconds(5))
                            {
                                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Mail", "Last mail process loop took longer than our target", "We had wanted to start the next loop at {0} based on our check interval of {1}.", m_NextMailboxCheck, m_MailboxCheckInterval);
                            }
                            m_NextMailboxCheck = DateTimeOffset.Now + m_MailboxCheckInterval;

                            // do we need to update the mailbox configurations? Only do it when we're the first one around after the config check timer...
                            if (m_NextConfigCheck <= DateTimeOffset.Now)
                            {
                                // Runs under the worker lock, so no other thread can pick
                                // mailboxes while the set changes.
                                UpdateMailboxConfigurations();
                                m_NextConfigCheck = DateTimeOffset.Now + m_ConfigCheckInterval;
                            }
                        }
                        currentLoopIndex = m_CurrentLoopIndex;
                        Monitor.PulseAll(m_BackgroundWorkerLock);
                    }

                    // we may run loops multiple times within this loop if some mailboxes had nothing to check...

                    RepositoryMailClient mailboxConfig;
                    do
                    {
                        mailboxConfig = null;
                        lock (m_BackgroundWorkerLock) // pick off the mailboxes in sequence
                        {
                            // The shared cursor hands each mailbox to one worker per pass; a
                            // worker keeps taking mailboxes until the cursor passes Count.
                            while (m_CurrentMailboxIndex < m_Configurations.Count)
                            {
                                mailboxConfig = m_Configurations[m_CurrentMailboxIndex];
                                m_CurrentMailboxIndex++;
                                if (mailboxConfig != null)
                                {
                                    // A mailbox still being worked on from an earlier pass is
                                    // skipped for this pass instead of waited on.
                                    if (m_ActiveMailClients.ContainsKey(mailboxConfig))
                                    {
                                        //already being processed by another thread thread.
                                        mailboxConfig = null; // simpler than a while loop, just skip mailboxes being checked optimistically.
                                        continue;
                                    }

                                    // mark our new mailbox as active
                                    m_ActiveMailClients.Add(mailboxConfig, Thread.CurrentThread.Name);
                                    break;
                                }
                            }
                            Monitor.PulseAll(m_BackgroundWorkerLock);
                        }

                        //check the next available mailbox...
                        if (mailboxConfig != null)
                        {
                            try
                            {
                                //refresh the configuration so we're checking the latest credentials
                                try
                                {
                                    //If our refresh says to remove it then it is no longer supposed to be there, pull it!
                                    if(!mailboxConfig.Refresh())
                                    {
                                        Log.Write(LogMessageSeverity.Information, "Loupe.Server.Mail", "Existing repository mailbox configuration has been removed", "While refreshing the an existing mailbox configuration to check for mail we noticed that repository with id '{0}' no longer has any mailbox configuration associated with it so we're removing it from our collection.", mailboxConfig.Id);

                                        lock (m_BackgroundWorkerLock)
                                        {
                                            // Removing shifts later items down one position, so
                                            // the mailbox after this one may be skipped until the
                                            // next pass.
                                            m_Configurations.Remove(mailboxConfig);
                                            mailboxConfig.Dispose();
                                            Monitor.PulseAll(m_BackgroundWorkerLock);
                                        }
                                        // Continues to the do-while test; mailboxConfig is
                                        // non-null so the worker takes another mailbox, and
                                        // finally still clears the active marker.
                                        continue;
                                    }

                                    //check for new messages...
                                    mailboxConfig.CheckAndProcess();
                                }
                                catch (Exception ex) // this is a mostly safe area and heavily used by background threads that can fail, we don't want one error to kill our thread loop running
                                {
                                    Log.RecordException(0, ex, null, "Loupe.Server.Mail", true);
                                }
                            }
                            finally // important if we abort!  We ALWAYS clear the client marker...
                            {
                                lock (m_BackgroundWorkerLock)
                                {
                                    // Runs even on abort or error so a mailbox is never left
                                    // marked active and skipped forever.
                                    m_ActiveMailClients.Remove(mailboxConfig);
                                }
                            }
                        }
                    } while (mailboxConfig != null);
                }
                catch (Exception ex) // outer try just in case we thread abort somewhere unexpected...
                {
                    Log.RecordException(0, ex, null, "Loupe.Server.Mail", true);
                }

                // pause between checks
                lock (m_BackgroundWorkerLock)
                {
                    // Waits until the next scheduled pass or shutdown; the 128 ms timeout bounds
                    // how long shutdown takes to be noticed.
                    while (DateTimeOffset.Now < m_NextMailboxCheck && !m_ShuttingDown)
                    {
                        Monitor.Wait(m_BackgroundWorkerLock, 128);
                    }
                    Monitor.PulseAll(m_BackgroundWorkerLock);
                }
            }

            //remove ourself as a background worker
            lock (m_BackgroundWorkerLock)
            {
                // Lets Stop see the count fall to zero.
                m_BackgroundWorkers.Remove(Thread.CurrentThread);
                Monitor.PulseAll(m_BackgroundWorkerLock);
            }
        }

        /// <summary>
        /// Refreshes this engines collection of mailboxes from the server configuration database
        /// </summary>
        private void UpdateMailboxConfigurations()
        {
            //NOTE: This one is locked by the calling procedure because it is a background thread and we don't want multiple background threads doing this.
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Checking for configuration changes");
            try
            {
                if (m_ServerContext.Multitenant)
                {
                    m_ServerContext.LocalTenants.Refresh();
                    lock (m_BackgroundWorkerLock)
                    {
                        // Only tenants with Available status are considered; tenants absent here
                        // keep any existing client because they are never visited.
                        IEnumerable<Management.Tenant> liveTenants = m_ServerContext.LocalTenants.Copy().Where(t => t.Status == Management.ServerStatus.Available);
                        foreach (Management.Tenant tenant in liveTenants)
                        {
                            CentralRepository tenantRepo = tenant.Repository;
                            UpdateRepositoryMailboxConfiguration(tenantRepo, tenant.IsExpired);
                        }
                        Monitor.PulseAll(m_BackgroundWorkerLock);
                    }
                }
                else
                {
                    lock (m_BackgroundWorkerLock)
                    {
                        CentralRepository currentRepository = m_ServerContext.GetRepositoryForRequest();
                        UpdateRepositoryMailboxConfiguration(currentRepository, false);
                        Monitor.PulseAll(m_BackgroundWorkerLock);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Mail", "Failed to update mailbox configurations", "While refreshing the set of mailbox configurations an exception was thrown.  We'll try again at the next check interval.  Exception:\r\n{0}", ex.Message);
            }
        }
    
        /// <summary>
        /// Refreshes the mailbox configuration of our cached set for a specific repository in our system
        /// </summary>
        private void UpdateRepositoryMailboxConfiguration(CentralRepository repository, bool isExpired)
        {
            Mailbox mailbox = null;

            //we're exceedingly conservative about reaching out to tenant libraries
            //expired libraries should have been locked out earlier by tenancy engine already
            if (!isExpired)
            {
                // Expired tenants get a null mailbox so their client is removed without touching
                // the repository.
                mailbox = repository.GetMailbox();
            }

            //If we've gone from being fine to not having a config (or lacking the feature to process) remove the entry first.
            if (mailbox == null || mailbox.IsDeleted)
            {
                RepositoryMailClient inactiveRepositoryClient;
                if (m_Configurations.TryGetValue(repository.Id, out inactiveRepositoryClient))
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Existing repository mailbox configuration has been removed", "While refreshing the set of mailbox configurations we noticed that repository {0} no longer has any mailbox configuration associated with it so we're removing it from our collection.", repository.Id);
                    m_Configurations.Remove(inactiveRepositoryClient);
                    inactiveRepositoryClient.Dispose();
                    // A repository with no mailbox and no client needs nothing; an existing client
                    // is left untouched, so credential changes are picked up by Refresh before
                    // each check.
                    return;
                }
            }
            else
            {
                RepositoryMailClient currentRepositoryClient;
                if (!m_Configurations.TryGetValue(repository.Id, out currentRepositoryClient))
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Adding repository mailbox configuration", "While refreshing the set of mailbox configurations we noticed that repository {0} has a mailbox configuration associated with it so we're adding it to our collection.", repository.Id);
                    currentRepositoryClient = new RepositoryMailClient(this, mailbox);
                    m_Configurations.Add(currentRepositoryClient);
                }
            }
        }
    }

    #endregion
}
