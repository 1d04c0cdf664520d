using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client;
using Garvatec.Server.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Base for a background client that keeps a local session store in step with one server
    /// subscription. One worker thread runs the sync loop; derived classes supply the per-pass work
    /// in OnSubscriptionProcess.
    /// </summary>
    public abstract class RepositorySyncClientBase
    {
        /// <summary>
        /// Guards the connection and data state pair so a change and its equality check happen
        /// together. It is separate from the subscription thread lock so state reporting never
        /// waits on the sync loop's sleep.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// Monitor for the worker thread's wake-ups. Start, RetrieveSessionData and
        /// RefreshSubscription pulse it, and SleepUntilNextCheck waits on it, so every flag that
        /// ends a sleep is set while holding it.
        /// </summary>
        private readonly object m_SubscriptionThreadLock = new object();

        private readonly ISessionStore m_DestinationRepository;
        private readonly RepositorySubscription m_Subscription;
        private readonly RepositorySubscriptionState m_SubscriptionState;
        private readonly String m_SubscriptionPath;
        private readonly String m_MultiProcessLockName; //This process must also have the specified lock name for the specified subscription.

        private readonly TimeSpan m_MultiprocessLockCheckInterval = new TimeSpan(0, 0, 30);
        private readonly TimeSpan m_HubConfigurationRecheckInterval = new TimeSpan(0, 15, 0);

        private Thread m_SubscriptionThread;

        private bool m_SubscriptionUpdated = false; //Set to true when our subscription has been explicitly updated.
        /// <summary>
        /// Starts true so the first Start creates the worker thread. It goes back to true only when
        /// the thread exits, which lets a later Start bring it back.
        /// </summary>
        private bool m_SubscriptionThreadFailed = true;
        private bool m_ForceSubscriptionCheck = false;
        private volatile bool m_ApplicationExiting = false;

        private volatile ChannelConnectionState m_ConnectionState = ChannelConnectionState.Unknown;
        private volatile SubscriptionDataState m_DataState = SubscriptionDataState.Unknown;
        private DateTimeOffset? m_ExpirationDt = null;

        /// <summary>
        /// MinValue plus any check interval is already past, so the first SleepUntilNextCheck
        /// returns at once.
        /// </summary>
        private DateTimeOffset m_LastSubscriptionCheck = DateTimeOffset.MinValue; //So we always check as soon as we start.
        private TimeSpan m_SubscriptionBackgroundCheckInterval = new TimeSpan(0, 0, 30); 

        public event EventHandler SubscriptionChanged;

        public event SubscriptionDataStateChangedEventHandler StateChanged;

        protected RepositorySyncClientBase(ISessionStore repository, RepositorySubscription subscription, String workingPath, String multiProcessLockName = null)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");

            if (String.IsNullOrEmpty(workingPath))
                throw new ArgumentNullException("workingPath");


            m_MultiProcessLockName = multiProcessLockName;
            m_DestinationRepository = repository;
            // With a working path of "C:\work" the lock lives under "C:\work\Subscription", away
            // from repository files that may sit directly in the working path.
            m_SubscriptionPath = Path.Combine(workingPath, "Subscription"); //Don't collide with any repository files since our repos are sometimes just directories.
            m_Subscription = subscription;
            m_SubscriptionState = m_Subscription.State; //Each subscription has only one state, shared by everybody using it.

            //Now we hook our events to acknowledge shutdown.
            Application.ApplicationExit += Application_ApplicationExit;
            // Both handlers only set m_ApplicationExiting so the worker's loops can end between
            // steps instead of being cut off mid-download.
            AppDomain.CurrentDomain.DomainUnload += CurrentDomain_DomainUnload;
        }

        /// <summary>
        /// The amount of time between checks (pulls) for new content on the service.
        /// </summary>
        public TimeSpan BackgroundCheckInterval
        {
            get
            {
                lock (m_SubscriptionThreadLock)
                {
                    return m_SubscriptionBackgroundCheckInterval;
                }
            }
            set
            {
                lock (m_SubscriptionThreadLock)
                {
                    // The worker reads this interval on each sleep, so a change takes effect at
                    // the next wait rather than interrupting the current one.
                    m_SubscriptionBackgroundCheckInterval = new TimeSpan(value.Ticks);
                }
            }
        }

        public void Start()
        {
            lock (m_SubscriptionThreadLock)
            {
                // Creates a thread only when none is running, so repeated calls never start a
                // second worker. Otherwise the pulse just wakes the existing one early.
                if (m_SubscriptionThreadFailed)
                    CreateSubscriptionThread();

                System.Threading.Monitor.PulseAll(m_SubscriptionThreadLock);
            }
        }

        /// <summary>
        /// Signal the subscription manager that all content must be downloaded.
        /// </summary>
        /// <remarks>Should only be called when an error or other exceptional situation has occurred
        /// that would be normally expected to be recovered by pulling data again</remarks>
        public void RetrieveSessionData()
        {
            lock (m_SubscriptionThreadLock)
            {
                // The worker sees this flag at its next wake-up (within about a second) and skips
                // the rest of its interval. The flag is cleared at the top of each pass.
                m_ForceSubscriptionCheck = true;

                Start();
                System.Threading.Monitor.PulseAll(m_SubscriptionThreadLock);
            }
        }

        public RepositorySubmissionMetricsXml RetrieveSubmissionMetrics()
        {
            RepositorySubmissionMetricsXml result = null;

            //obtain a connection
            using (HubConnection connection = m_Subscription.CreateConnection())
            {
                //and retrieve the metrics from it
                SubmissionMetricsGetRequest rq = new SubmissionMetricsGetRequest();
                // A retry count of 1 means a failed request throws to the caller; nothing here
                // catches it.
                connection.ExecuteRequest(rq, 1);
                result = rq.SubmissionMetrics;
            }
            return result;
        }

        /// <summary>
        /// The current state of our connection with the server.  Informational, tracked for consumption by UI.
        /// </summary>
        /// <remarks>Is always guaranteed to be from the correct subscription.</remarks>
        public ChannelConnectionState ConnectionState
        {
            get
            {
                lock (m_Lock)
                {
                    return m_ConnectionState;
                }
            }
        }

        /// <summary>
        /// The current state of our knowledge about the data on the server.  Informational, tracked for consumption by UI.
        /// </summary>
        /// <remarks>Is always guaranteed to be from the correct subscription.</remarks>
        public SubscriptionDataState DataState
        {
            // Read without m_Lock; the field is volatile, so readers see the latest value but not
            // one paired with ConnectionState.
            get { return m_DataState; }
        }

        public DateTimeOffset? ExpirationDt
        {
            get { return m_ExpirationDt; }
        }

        public bool HasSubscription
        {
            get { return m_Subscription.Exists; }
        }

        /// <summary>
        /// Reload the subscription configuration, typically because we just made a change to it, and flush current data and caches.
        /// </summary>
        public void RefreshSubscription()
        {
            lock (m_SubscriptionThreadLock)
            {
                m_Subscription.Refresh();
                // Ends the current processing loop and the CancelProcessing checks in derived
                // classes; the worker then builds a new connection from the reloaded
                // configuration.
                m_SubscriptionUpdated = true;
            }

            // Raised outside the lock so handlers cannot block the worker's wake-ups.
            OnSubscriptionChanged();
        }

        //These properties are all protected so that our derived classes can use them but the consumers cannot, which might
        //interfere with the management being performed in the background or cause us to confuse ourselves.
        protected bool CancelProcessing
        {
            get
            {
                // True between a RefreshSubscription call and the start of the next processing
                // loop. Long-running work in derived classes should stop when it turns true.
                return m_SubscriptionUpdated;
            }
        }

        protected ISessionStore DestinationRepository
        {
            get { return m_DestinationRepository; }
        }

        protected RepositorySubscription Subscription
        {
            get { return m_Subscription; }
        }

        protected RepositorySubscriptionState SubscriptionState
        {
            get { return m_SubscriptionState; }
        }

        /// <summary>
        /// Determine if the server has new session information.
        /// </summary>
        /// <param name="connection">The hub connection to check.</param>
        /// <param name="inError">Boolean is set to true if the hub is in some sort of error state.</param>
        protected long GetServerSessionsVersion(HubConnection connection, out bool inError)
        {
            inError = false;
            try
            {
                //let's see if if there's any new data and see if we need to sync.
                SessionsVersionGetRequest rq = new SessionsVersionGetRequest();
                connection.ExecuteRequest(rq, 1);

                // Recorded only after a successful request, so the last contact time reflects real
                // server replies.
                m_SubscriptionState.SaveLastContactDt();
                return rq.SessionsVersion;
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to retrieve server repository sessions version", "While attempting to retrieve the server repository sessions version an exception was thrown.  The server will be assumed unreachable and not updated.\r\nException:\r\n{0}", ex.Message);
                inError = true;
            }

            // Zero is returned only together with inError set to true; callers must check the flag
            // before using the version.
            return 0;
        }

        /// <summary>
        /// Wait until the specified check interval has been satisfied or until the subscription thread is forced to
        /// cancel (which typically happens because the underlying repository is going away).
        /// </summary>
        protected void SleepUntilNextCheck(TimeSpan checkInterval)
        {
            //now - before we release the subscription thread lock, let's specify our new LastSubscriptionCheck (before we ever actually
            //perform the check) so that nobody else will come behind us and try to get their own.
            lock (m_SubscriptionThreadLock)
            {
                // Measured from the last check, not from now. A pass that ran longer than the
                // interval makes the next sleep return at once.
                DateTimeOffset minNextSubscriptionCheckDt = m_LastSubscriptionCheck + checkInterval;

                //we now sleep until our explicit updated flag gets set (like by a change to the subscription configuration) or it's not set and
                //we're told to exit or we're forced to not wait any longer.
                while (!m_ForceSubscriptionCheck && minNextSubscriptionCheckDt > DateTimeOffset.Now && false == m_SubscriptionUpdated && false == m_ApplicationExiting)
                {
                    System.Threading.Monitor.Wait(m_SubscriptionThreadLock, 1000);
                }

                //and then we take over this update
                m_LastSubscriptionCheck = DateTimeOffset.Now;

                System.Threading.Monitor.PulseAll(m_SubscriptionThreadLock);
            }
        }

        protected void SetConnectionState(ChannelConnectionState newState)
        {
            lock (m_Lock)
            {
                // Raises StateChanged only on a real change, so the repeated resets to Unknown in
                // the loops do not flood the UI.
                if (m_ConnectionState == newState)
                    return;

                m_ConnectionState = newState;
            }

            // The event runs outside m_Lock so a handler that reads the state properties cannot
            // deadlock. As a result it may report a pair that has already moved on.
            OnStateChanged(this.DataState, this.ConnectionState, this.ExpirationDt);
        }

        protected void SetDataState(SubscriptionDataState newState)
        {
            lock (m_Lock)
            {
                if (m_DataState == newState)
                    return;

                m_DataState = newState;
            }

            OnStateChanged(this.DataState, this.ConnectionState, this.ExpirationDt);
        }

        protected bool MergeSessionXml(SessionXml sessionSummary)
        {
            //and we add that to our repository
            try
            {
                // A failed add is logged and reported as false instead of ending the caller's sync
                // pass.
                return m_DestinationRepository.AddSession(sessionSummary);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to merge session summary from server into the repositor", "While attempting to merge the session summary that was retrieved into the repository an exception was thrown. The summary is likely not updated or added.\r\nException:{0}", ex.Message);
            }

            return false;
        }

        protected void MergeSessionData(Guid sessionId, HubConnection connection, Int32 maxRetries)
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Subscribe", "Retrieving session detail from the server to merge into the repository", "Calling the server to retrieve the detail stream for session with id {0}.", sessionId);

            Boolean useFileFragments = false;
            SessionFilesListXml sessionFilesList = null;
            if (connection.SupportsFileFragments)
            {
                //first we need to get the list of files that we will download.
                SessionFilesGetRequest filesRequest = new SessionFilesGetRequest(sessionId);
                connection.ExecuteRequest(filesRequest, maxRetries);

                sessionFilesList = filesRequest.Files;
                // An empty file list means the fragment path has nothing to fetch, so the
                // single-stream download is used instead.
                if ((sessionFilesList.files != null) && (sessionFilesList.files.Length > 0))
                    useFileFragments = true;
            }

            if (useFileFragments)
                MergeSessionFragments(sessionId, sessionFilesList.files, connection, maxRetries);
            else
                MergeSessionDataStream(sessionId, connection, maxRetries);
        }

        /// <summary>
        /// Used to perform a file fragment merge when the session in question has multiple fragment files.
        /// </summary>
        /// <remarks>Do not use this method if the session in question has a single detail file, because this takes
        /// much longer and requires more computing resources than the simple merge otherwise used.</remarks>
        protected void MergeSessionFragments(Guid sessionId, SessionFileXml[] files, HubConnection connection, Int32 maxRetries)
        {
            //next we need to retrieve each fragment and add it to our repository
            foreach (SessionFileXml fileInfo in files)
            {
                //we always have the id... it's just formatted as a guid and the its type is the fragment type.
                Guid fragmentId = Guid.Parse(fileInfo.id);

                // Fragments already stored are skipped, so a sync that broke part way through
                // resumes where it stopped.
                Boolean haveData = m_DestinationRepository.SessionDataExists(sessionId, fragmentId);
                if (haveData)
                    continue; //skip this one, we already have it.

                using (BatchOperation repoBatch = m_DestinationRepository.BatchStart())
                {
                    using (SessionDownloadRequest detailRequest = new SessionDownloadRequest(m_DestinationRepository.Id, sessionId, fragmentId))
                    {
                        connection.ExecuteRequest(detailRequest, maxRetries);
                        // Leaves this fragment unstored so the existence check retries it on a
                        // later call.
                        if (false == detailRequest.IsComplete)
                            continue; //it's pretty likely that the file didn't exist yet, so we'll just try again next time.

                        try
                        {
                            using (Stream sessionData = detailRequest.GetSessionStream())
                            {
                                m_DestinationRepository.AddSession(sessionData);
                            }
                        }
                        catch (Exception ex)
                        {
                            //We don't return false here because the session summary has been added already and Unregistered
                            //Detail will not be found and retrieved.  This problem will be permant for this session, but it
                            //is something that wil need to be investigated manually.  This was an unexpected exception.
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to merge session detail from server into the repository", "While attempting to merge the session detail that was retrieved into the repository an exception was thrown.  We will assume the data is somehow permanently bad and not try it again.\r\nSession Id:{0}\r\nException:\r\n{1}", sessionId, ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used to perform a simple file fragment merge when the session in question only has a single fragment file.
        /// </summary>
        /// <remarks>Prefer this method when not in the special case that the session in question has multiple detail files.</remarks>
        protected void MergeSessionDataStream(Guid sessionId, HubConnection connection, Int32 maxRetries)
        {
            //And retrieve the session from the server.
#pragma warning disable 168
            using (SessionDownloadRequest detailRequest = new SessionDownloadRequest(m_DestinationRepository.Id, sessionId))
            {
                // A negative maxRetries from the queue processor keeps retrying; 1 lets a single
                // failure throw to the caller.
                connection.ExecuteRequest(detailRequest, maxRetries);

                if (detailRequest.IsComplete)
                {
                    //and we add that to our repository
                    try
                    {
                        using (Stream sessionData = detailRequest.GetSessionStream())
                        {
                            m_DestinationRepository.AddSession(sessionData);
                        }
                    }
                    catch (Exception ex)
                    {
                        //We still return true because the session summary has been added already and Unregistered
                        //Detail will not be found and retrieved.  This problem will be permant for this session, but it
                        //is something that wil need to be investigated manually.  This was an unexpected exception.
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to merge session detail from server into the repository", "While attempting to merge the session detail that was retrieved into the repository an exception was thrown.  We will assume the data is somehow permanently bad and not try it again.\r\nSession Id:{0}\r\nException:\r\n{1}", sessionId, ex.Message);
                    }
                }
            }
#pragma warning restore 168
        }

        /// <summary>
        /// Called the first time after we've reset because something is different - once per subscription.
        /// </summary>
        /// <remarks>Does not need to be thread-safe to access the subscription thread lock</remarks>
        protected virtual void OnSubscriptionProcessStart()
        {
            //intentionally left blank
        }

        /// <summary>
        /// Called just before the subscription process is going to exit.
        /// </summary>
        /// <remarks>Does not need to be thread-safe to access the subscription thread lock</remarks>
        protected virtual void OnSubscriptionProcessStopping(bool subscriptionUpdated, bool applicationExiting)
        {
            //intentionally left blank
        }

        protected virtual void OnSubscriptionChanged()
        {
            // Copying the delegate first keeps a handler removed on another thread from leaving a
            // null to call.
            EventHandler handler = SubscriptionChanged;
            if (handler != null)
                try
                {
                    // Handler exceptions are logged and swallowed so a faulty subscriber cannot
                    // stop the worker thread.
                    handler(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Exception while Sending Repository Subscription changed Event", "While raising the subscription changed event an exception was thrown.  Processing will continue.\r\nException ({0}):\r\n{1}", ex.GetType().FullName, ex.Message);
                }
        }

        protected virtual void OnStateChanged(SubscriptionDataState dataState, ChannelConnectionState connectionState, DateTimeOffset? expirationDt)
        {
            SubscriptionDataStateChangedEventHandler handler = StateChanged;
            if (handler != null)
                try
                {
                    handler(this, new RepositorySubscriptionStateChangedEventArgs(dataState, connectionState, expirationDt));
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Exception while Sending Repository Subscription State Changed Event", "While raising the state changed event to report the data state {0} and connection state {1} an exception was thrown.  Processing will continue.\r\nException ({2}):\r\n{3}", dataState, connectionState, ex.GetType().FullName, ex.Message);
                }
        }

        private void CreateSubscriptionThread()
        {
            // Read-only stores get no thread, and m_SubscriptionThreadFailed stays true, so every
            // Start logs this again.
            if (m_DestinationRepository.IsReadOnly)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Repository.Subscribe", "Unable to associate a subscription with the provided repository", "The background subscription thread was asked to start however the current repository is not writeable.  The request will be ignored.");
                return;
            }
            
            lock (m_SubscriptionThreadLock)
            {
                m_SubscriptionThreadFailed = false;
                m_SubscriptionThread = new Thread(SubscriptionMain);
                m_SubscriptionThread.Name = "Loupe Repository Synchronization";
                // MTA is requested because this thread is never the UI thread; it does no Windows
                // Forms work.
                m_SubscriptionThread.TrySetApartmentState(ApartmentState.MTA);
                // A background thread lets the process end even if the worker is blocked on a
                // network call.
                m_SubscriptionThread.IsBackground = true; //shouldn't keep us alive during shutdown
                m_SubscriptionThread.Start();

                System.Threading.Monitor.PulseAll(m_SubscriptionThreadLock);
            }
        }

        private void SubscriptionMain()
        {
            SetConnectionState(ChannelConnectionState.Unknown);
            SetDataState(SubscriptionDataState.Unknown);

            InterprocessLock multiProcessLock = null;
            try
            {
                while (false == m_ApplicationExiting)
                {
                    //If we aren't connected we wait until we're specifically told to go again - there's absolutely no point in doing anything until
                    //we either get new subscriptions or are otherwise told to search for them again.
                    while (m_Subscription.IsConnected == false)
                    {
                        SleepUntilNextCheck(m_SubscriptionBackgroundCheckInterval);

                        //And we always reset this since we're starting the process.
                        m_SubscriptionUpdated = false;
                    }

                    //reacquire our lock (if we need one)
                    if (!String.IsNullOrEmpty(m_MultiProcessLockName))
                    {
                        // A zero timeout makes this a non-blocking attempt; it returns null when
                        // another process holds the lock.
                        multiProcessLock = InterprocessLockManager.Lock(this, m_SubscriptionPath, m_MultiProcessLockName, 0);
                        while ((multiProcessLock == null) && (false == m_ApplicationExiting))
                        {
                            //if we didn't get it, try again, after we've given up a bit of time.
                            SleepUntilNextCheck(m_MultiprocessLockCheckInterval);
                            // Each failed attempt is followed by a 30-second sleep, so a second
                            // process polls the lock slowly instead of spinning.
                            multiProcessLock = InterprocessLockManager.Lock(this, m_SubscriptionPath, m_MultiProcessLockName, 0);
                        }
                    }

                    // The lock can still be null here only if the application began exiting while
                    // waiting, in which case processing is skipped.
                    if ((multiProcessLock != null) || (String.IsNullOrEmpty(m_MultiProcessLockName)))
                    {
                        //if we have our lock we process. We process even if an external lock wasn't specified.
                        SubscriptionProcessLoop();
                    }

                    if (multiProcessLock != null)
                    {
                        // The lock is released after each processing loop so that after a
                        // subscription change another process gets a chance to take over.
                        multiProcessLock.Dispose();
                        multiProcessLock = null;
                    }
                }

                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Subscribe", "Repository Subscription Engine Thread Exiting Normally.", null);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Repository Subscription Engine Thread Failed", "The background repositoyr subscription engine thread is about to exit because of an exception ({0}): {1}", ex.GetType().FullName, ex.Message);
                //We have no choice but to go away silently,
                //if something has been flagged in error, then it sets itself.
            }
            finally
            {
                //clean up our lock - it's important that this go away before we transfer control out of our method,
                if (multiProcessLock != null)
                    multiProcessLock.Dispose();

                //eventually we wear out and stop trying and we have to start again when the calling application calls. The most
                //likely scenario here is a local database that just isn't there , in which case we will never have to do
                //anything again. If the environment is bad, we just stop trying and make it someone else's problem.
                lock (m_SubscriptionThreadLock)
                {
                    // Marking the thread failed lets the next Start or RetrieveSessionData create
                    // a fresh worker after a crash.
                    m_SubscriptionThreadFailed = true;
                    m_SubscriptionThread = null;

                    System.Threading.Monitor.PulseAll(m_SubscriptionThreadLock);
                }
            }
        }

        private void SubscriptionProcessLoop()
        {
            SetConnectionState(ChannelConnectionState.Unknown);
            SetDataState(SubscriptionDataState.Unknown);

            //the simplest form of cancellation.
            if (m_Subscription.IsConnected == false)
                return;

            HubConnection connection = null;
            DateTimeOffset nextHubCheckDateTime;

            try
            {
                // Cleared before the connection is built, so a refresh that arrives during setup
                // still ends this loop.
                m_SubscriptionUpdated = false;

                //a new connection has current hub configuration, so we won't need to recheck it for a while.
                nextHubCheckDateTime = DateTimeOffset.Now + m_HubConfigurationRecheckInterval;

                //When we start a new loop we definitely need a new hub instance.
                connection = m_Subscription.CreateConnection();
                // The handler is removed in finally before disposal so a disposed connection
                // cannot keep updating our state.
                connection.ConnectionStateChanged += Channel_ConnectionStateChanged;

                OnSubscriptionProcessStart();

                while (false == m_SubscriptionUpdated && false == m_ApplicationExiting)
                {
                    //each time through we must update the last check time so we get checked when people
                    //get around to asking for that.
                    lock (m_SubscriptionThreadLock)
                    {
                        // Clearing here, before the pass, means a force request that arrives
                        // during the pass still cuts the following sleep short.
                        m_ForceSubscriptionCheck = false; //we don't want to skip another sleep if we've just slept
                        m_LastSubscriptionCheck = DateTimeOffset.Now;

                        System.Threading.Monitor.PulseAll(m_SubscriptionThreadLock);
                    }

                    //determine if we need to recheck the hub configuration
                    if (nextHubCheckDateTime < DateTimeOffset.Now)
                    {
                        try
                        {
                            //refresh hubs IN THIS CONNECTION ONLY.
                            connection.Reconnect();
                        }
                        catch (Exception ex)
                        {
                            //if we can't connect then clearly the hub is unavailable, but we don't really care that much but there's no reason to be noisy either.
                            Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to Update Hub Configuration (probably network or hub unavailable)", "Reconnect Exception: {0}", ex.Message);
                        }

                        // Advanced even when the reconnect fails, so an unreachable hub is retried
                        // every 15 minutes, not on every pass.
                        nextHubCheckDateTime = DateTimeOffset.Now + m_HubConfigurationRecheckInterval;
                    }

                    //and do our work
                    SubscriptionProcessOnce(connection);

                    //before we loop back around to do all that again we wait 
                    //until we get reset or our check time has passed.
                    SleepUntilNextCheck(m_SubscriptionBackgroundCheckInterval);
                }

                // Runs only on a normal exit; an exception skips this callback.
                OnSubscriptionProcessStopping(m_SubscriptionUpdated, m_ApplicationExiting);

                //manually exited the loop, we must have been signalled to reset.
                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Subscribe", "Subscription process loop completing normally", "The subscription process loop is completing without error, typically due to the configuration of the subscription changing.");
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Subscription process loop failed", "The repository subscription processing loop is exiting early because of an exception ({0}): {1}", ex.GetType().FullName, ex.Message);
            }
            finally
            {
                if (connection != null)
                {
                    connection.ConnectionStateChanged -= Channel_ConnectionStateChanged;
                    connection.Dispose();   //always release our connection immediately.
                }

                // The UI reports Unknown between loops, since no connection exists to describe.
                SetConnectionState(ChannelConnectionState.Unknown);
                SetDataState(SubscriptionDataState.Unknown);
            }
        }

        private void SubscriptionProcessOnce(HubConnection connection)
        {
            //determine if the server has new data.
            bool inError;
            long serverSessionsVersion = GetServerSessionsVersion(connection, out inError);

            if (!inError)
            {
                //we recapture the expiration date every time just because its possible to update the subscription without
                //resetting this thread and we don't want the status to be out of date as long as the server is available
                m_ExpirationDt = connection.ExpirationDt;
            }

            // A missing license is treated like an error for connection state, but it also marks
            // the data as Expired.
            if ((inError) || (connection.Status == HubStatus.NoLicense))
            {
                //since we don't know the exact cause of the error we'll just treat any error as a communications issue.  In practice the errors we care about
                //are telling us we've communicated with the server and it told us something.
                this.SetConnectionState(ChannelConnectionState.Unknown);

                if (connection.Status == HubStatus.NoLicense)
                    this.SetDataState(SubscriptionDataState.Expired);

                return;
            }

            //Lets make sure we are authenticated - it's much easier for the underlying connection to do this all of the time since requests
            //will normally be multi-stage and we don't want to authenticate between the stages.
            if (false == connection.IsAuthenticated)
            {
                try
                {
                    // Authenticating here, before the derived work, keeps multi-stage requests
                    // from needing to authenticate between their stages.
                    connection.Authenticate();
                }
                catch (WebChannelAuthorizationException)
                {
                    //you can't really get more authoritative than "huh?  you don't like these securiy credentials"
                    this.SetDataState(SubscriptionDataState.NotAuthenticated);
                    // Credential and repository-not-found failures are told apart from network
                    // errors through the data state; connection state stays Unknown for all of
                    // them.
                    inError = true;
                }
                catch (WebChannelFileNotFoundException)
                {
                    //you can't really get more authoritative than "no repository of that name" (likely as opposed to no subscription credentials for it)
                    this.SetDataState(SubscriptionDataState.NotAuthenticated);
                    inError = true;
                }
                catch (Exception)
                {
                    //pretty much any other exception is just a comm failure.  At least until something more specific is needed.
                    inError = true;
                }
            }

            if (inError)
            {
                this.SetConnectionState(ChannelConnectionState.Unknown);
                return; //server is already noted, so we just go away.
            }

            OnSubscriptionProcess(connection, serverSessionsVersion); //Call our "real work" method.
        }

        protected abstract void OnSubscriptionProcess(HubConnection connection, Int64 serverSessionsVersion);


        //these events are used to correctly gracefully handle shutdown - since we are running in a separate process we
        //can't let it just go away, which is what would happen if Windows Forms is shut down while our process is running
        //since it does not GUARANTEE the other threads will get a shutdown signal before the rug is pulled out from under them.
        void Application_ApplicationExit(object sender, EventArgs e1)
        {
            m_ApplicationExiting = true;

            // Both handlers are removed on the first exit signal so a later event from either
            // source is not handled a second time.
            Application.ApplicationExit -= Application_ApplicationExit;
            AppDomain.CurrentDomain.DomainUnload -= CurrentDomain_DomainUnload;
        }

        void CurrentDomain_DomainUnload(object sender, EventArgs e1)
        {
            m_ApplicationExiting = true;

            Application.ApplicationExit -= Application_ApplicationExit;
            AppDomain.CurrentDomain.DomainUnload -= CurrentDomain_DomainUnload;
        }

        void Channel_ConnectionStateChanged(object sender, ChannelConnectionStateChangedEventArgs e)
        {
            if (sender is HubConnection)
            {
                // Keeps the expiration date current whenever the connection reports a change, not
                // only after a version check.
                m_ExpirationDt = (sender as HubConnection).ExpirationDt;
            }

            SetConnectionState(e.State);
        }
    }
}
