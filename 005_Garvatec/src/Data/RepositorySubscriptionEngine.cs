using System;
using System.IO;

using Garvatec.Messaging;
using Garvatec.Monitor;

using Garvatec.Server.Client;
using Garvatec.Server.Data;


namespace Garvatec.Data
{
    /// <summary>
    /// A background engine that constantly monitors for new summaries and data on a remote server and subscribes that
    /// data as needed to the local session repository.
    /// </summary>
    public class RepositorySubscriptionEngine
    {
        #region Private Fields

        private readonly object m_Lock = new object();
        private readonly ISessionStore m_DestinationRepository;
        private readonly RepositorySubscription m_Subscription;
        private readonly string m_SubscriptionPath;

        private readonly RepositorySyncDataClient m_DataClient;
        private readonly RepositorySyncSummariesClient m_SummariesClient;
        #endregion

        #region Public Events

        /// <summary>
        /// Fires if the subscription has been changed and the subscription engine needs to restart
        /// </summary>
        public event EventHandler SubscriptionChanged;

        /// <summary>
        /// Occurs when a new state is available.  The new state is the state provided to the subscriber,
        /// not necessarily the state of the session in the viewer.
        /// </summary>
        public event SubscriptionDataStateChangedEventHandler StateChanged;

        /// <summary>
        /// Occurs when new sessions are available from the repository.  The actual sesions may
        /// not yet be synchronized to the local repository.
        /// </summary>
        public event EventHandler NewSessionsAvailable;

        /// <summary>
        /// Occurs when new sessions are retrieved from the safety valve and merged with the local repository.
        /// </summary>
        public event NewSessionsEventHandler NewSessionsRetrieved;

        /// <summary>
        /// Occurs when the status of a LiveClient has changed
        /// </summary>
        public event EventHandler LiveClientChanged;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Create an instance with the default region.  This read the state of the subscription, if it exists,
        /// and use that to operate against the repository.  If no subscription is specified, it will wait for
        /// a subscription to be placed in the assigned directory.  You must have already start()'ed a session repository
        /// in the assigned folder.
        /// </summary>
        /// <param name="destination">The local session repository to which new sessions and data will be merged</param>
        /// <param name="workingPath">The folder in which to write synchronization and subscription status information.</param>
        public RepositorySubscriptionEngine(ISessionStore destination, string workingPath)
        {
            m_DestinationRepository = destination;

            // Subscription files go in the Subscription subfolder of workingPath, while the sync
            // clients are given workingPath itself.
            m_SubscriptionPath = Path.Combine(workingPath, "Subscription");

            // The subscription is loaded once, and both clients share that single instance.
            m_Subscription = GetSubscription();

            m_SummariesClient = new RepositorySyncSummariesClient(destination, m_Subscription, workingPath);
            m_DataClient = new RepositorySyncDataClient(destination, m_Subscription, workingPath);

            // The engine re-raises each event from the summaries client with itself as the sender,
            // so subscribers only need to attach to the engine. Nothing is hooked on the data
            // client.
            m_SummariesClient.LiveClientChanged += delegate(object sender, EventArgs args) { OnLiveClientChanged(args); };
            m_SummariesClient.NewSessionsAvailable += delegate(object sender, EventArgs args) { OnNewSessionsAvailable(args); };
            m_SummariesClient.NewSessionsRetrieved += delegate(object sender, NewSessionsEventArgs args) { OnNewSessionsRetrieved(args); };

            m_SummariesClient.StateChanged += delegate(object sender, RepositorySubscriptionStateChangedEventArgs args) { OnStateChanged(args); };
            m_SummariesClient.SubscriptionChanged += delegate(object sender, EventArgs args) { OnSubscriptionChanged(args); };
        }

        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// Determines how frequently the background synchronization should refresh the session summaries.  Set to zero to 
        /// disable the background check.  Defaults to ten seconds.
        /// </summary>
        public TimeSpan BackgroundCheckInterval
        {
            get { return m_SummariesClient.BackgroundCheckInterval; }
            set { m_SummariesClient.BackgroundCheckInterval = value; }
        }

        /// <summary>
        /// Start the background synchronization engine so that it can begin synchronizing subscription information from the server and
        /// write out status files memorializing the subscription
        /// </summary>
        public void Start()
        {
            // The summaries client is started before the data client. Both run in the background
            // after Start returns.
            m_SummariesClient.Start();
            m_DataClient.Start();
        }

        /// <summary>
        /// Causes the data synchronization client to synchronize data for summaries it already has that aren't marked finished or abandonded,
        /// as well as any new sessions that are in the repository for our associated repository Id.
        /// </summary>
        public void RetrieveSessionData()
        {
            m_DataClient.RetrieveSessionData();
        }

        /// <summary>
        /// retrieves session data for a specific summary.  Typically used to synchronizing a single session in parallel with
        /// multiple sessions.
        /// </summary>
        /// <param name="sessionId"></param>
        public void RetrieveSessionData(Guid sessionId)
        {
            m_DataClient.RetrieveSessionData(sessionId);
        }

        /// <summary>
        /// Performs a complete update of session summaries to determine if there are new sessions available or new complete
        /// status available for sessions.
        /// </summary>
        public void UpdateSessionSummaries()
        {
            m_SummariesClient.UpdateSessionSummaries();
        }

        /// <summary>
        /// Get the "current" submission metrics from the server, which are often cached by the safety valve, precluding unnecessary
        /// database hits.  Only the current metrics for the currently (otherwise running) safety valve are available.
        /// </summary>
        public RepositorySubmissionMetricsXml RetrieveSubmissionMetrics()
        {
            RepositorySubmissionMetricsXml result = null;
            // Each call opens and disposes its own connection built from the current subscription
            // settings.
            using (HubConnection connection = m_Subscription.CreateConnection())
            {
                SubmissionMetricsGetRequest request = new SubmissionMetricsGetRequest();
                connection.ExecuteRequest(request, 1);

                result = request.SubmissionMetrics;
            }
            return result;
        }

        /// <summary>
        /// The current connection state of the summary and live channels.
        /// </summary>
        /// <remarks>If this shows offline, check the exception.</remarks>
        public ChannelConnectionState ConnectionState
        {
            get { return m_SummariesClient.ConnectionState; }
        }

        /// <summary>
        /// The current state of this subscription engine
        /// </summary>
        public SubscriptionDataState DataState
        {
            get { return m_SummariesClient.DataState; }
        }

        /// <summary>
        /// The subscription engine won't function beyond this time
        /// </summary>
        public DateTimeOffset? ExpirationDt
        {
            get { return m_SummariesClient.ExpirationDt; }
        }

        /// <summary>
        /// Determines if the current destination repository has a subscription
        /// </summary>
        public bool HasSubscription
        {
            get { return m_Subscription.Exists; }
        }

        /// <summary>
        /// Creates a new subscription instance for the current repository.
        /// </summary>
        /// <returns></returns>
        public RepositorySubscription GetSubscription()
        {
            return new RepositorySubscription(m_DestinationRepository.Id, m_SubscriptionPath);
        }

        /// <summary>
        /// Refreshes the current subscription information from disk.  Used to update the subscription state after the subscription
        /// has been changed externally (typically due to a subscription).
        /// </summary>
        public void RefreshSubscription()
        {
            // The clients are refreshed before the shared subscription reloads from disk.
            m_SummariesClient.RefreshSubscription();
            m_DataClient.RefreshSubscription();
            m_Subscription.Refresh();
        }

        /// <summary>
        /// The underlying LiveSessionsClient that's being used for the Live sessions.  Null if not yet connected.
        /// </summary>
        public LiveSessionsClient LiveClient
        {
            get { return m_SummariesClient.LiveClient; }
        }

        /// <summary>
        /// Determines if the current session data we've retrieved for a particular session is partial due to reaching a
        /// maximum number of items for the session or wehter its an incremental update to data we already have.
        /// </summary>
        public bool HasPendingSessionData(Guid sessionId)
        {
            return m_DataClient.HasPendingSessionData(sessionId);
        }
        #endregion

        #region Events

        /// <summary>
        /// Fires when the Live client changes status
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnLiveClientChanged(EventArgs e)
        {
            var handler = LiveClientChanged;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Fires if new sessions are available for retrieval.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNewSessionsAvailable(EventArgs e)
        {
            var handler = NewSessionsAvailable;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Fires if new sessions are retrieved and merged with the local repository.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNewSessionsRetrieved(NewSessionsEventArgs e)
        {
            NewSessionsEventHandler handler = NewSessionsRetrieved;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Fires if the engine state has changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnStateChanged(RepositorySubscriptionStateChangedEventArgs e)
        {
            SubscriptionDataStateChangedEventHandler subscriptionChanged = StateChanged;
            if (subscriptionChanged != null)
            {
                subscriptionChanged(this, e);
            }
        }

        /// <summary>
        /// Fires if the subscription has changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSubscriptionChanged(EventArgs e)
        {
            EventHandler handler = SubscriptionChanged;
            if (handler != null) handler(this, e);
        }
        #endregion
    }
}
