using System;
using System.Linq;
using System.Transactions;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client;
using Garvatec.Server.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// The object that performs the actual realtime repository publish subscribe process
    /// </summary>
    public class RepositorySyncSummariesClient : RepositorySyncClientBase
    {
        #region Construction and Destruction

        /// <summary>
        /// Create a RepositorySync client suitable for managing publication or subscription to a Loupe Server router
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="subscription"></param>
        /// <param name="workingPath"></param>
        public RepositorySyncSummariesClient(ISessionStore repository, RepositorySubscription subscription, string workingPath)
            : base(repository, subscription, workingPath, "repository_sync")
        {
        }
        #endregion Construction and Destruction

        /// <summary>
        /// Raised when there are new sessions available on the subscribed server.
        /// </summary>
        /// <remarks>This may be raised even if nothing actually changed if the subscription account doesn't have sufficient
        /// access to the new sessions.</remarks>
        public event EventHandler NewSessionsAvailable;

        /// <summary>
        /// Raised after a successful retrieval of the session headers from the subscribed server, once the 
        /// sessions are saved in the repository
        /// </summary>
        public event NewSessionsEventHandler NewSessionsRetrieved;
        
        /// <summary>
        /// The number of sessions to check at the tail when processing session headers, this is useful because for busy servers 
        /// sometimes sessions are completed out of order and we don't want to issue the corresponding fetch requests in
        /// backwards order.
        /// </summary>
        /// <remarks>The assumption here is that not more than 50 sessions will complete in the time it takes us to process
        /// the subsequent fetch requests.  That means that if we raise fetch requests for 50 newly reported sessions and 
        /// those completed between them not all of them will be in order.  If we fetch the tail ourselves instead, we
        ///  fully remove the number of out of order fetch requests.</remarks>
        private const int TailSessionsToProcess = 50;

        /// <summary>
        /// Requests processing stop on this client as soon as possible.
        /// </summary>
        /// <remarks>If subscriptionUpdated is false and applicationExiting is false then no
        /// additional action will be taken by this class when the StopProcessing method returns.</remarks>
        protected override void OnSubscriptionProcessStopping(bool subscriptionUpdated, bool applicationExiting)
        {
            // Only a configuration change resets the subscription state. A plain stop or an
            // application exit leaves the queue and version markers in place.
            if (subscriptionUpdated)
            {
                //tell the view that we're not updating anymore because we're flushing our queue
                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Subscribe", "Flushing session data queue due to configuration change", "Any incomplete work will need to be recalculated when we reload the new configuration");
                // The reset comes before the base call, so the base stop logic runs against the
                // cleared state.
                SubscriptionState.Reset();
            }

            base.OnSubscriptionProcessStopping(subscriptionUpdated, applicationExiting);
        }

        /// <summary>
        /// The event raised if the Live client is changed, so that the UI may appropriately respond
        /// </summary>
        public event EventHandler LiveClientChanged;

        /// <summary>
        /// Raises the <see cref="LiveClientChanged"/> event.
        /// </summary>
        /// <remarks>The repository lock is not held when this method is called</remarks>
        protected virtual void OnLiveClientChanged()
        {
            //need to safely raise the event.
            var localEvent = LiveClientChanged;
            // The delegate was copied into a local first, so an unsubscribe on another thread
            // between the null check and the call cannot cause a null invocation.
            if (localEvent != null)
            {
                try
                {
                    // A throwing handler stops any later handlers in the list, but the exception
                    // is logged and never reaches the sync loop.
                    localEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    //If the event caller has problems, that's their problem as long as we log it.
                    Log.Write(
                        LogMessageSeverity.Warning,
                        LogWriteMode.Queued,
                        ex,
                        "Loupe.Repository.Subscribe",
                        "Exception while Sending Repository Subscription Live Client Changed Event",
                        "While raising the subscription changed event an exception was thrown.  Processing will continue.\r\nException ({0}):\r\n{1}",
                        ex.GetType().FullName,
                        ex.Message);
                }
            }
        }

        /// <summary>
        /// Called when new sessions are available after merging the session headers into the repository
        /// </summary>
        /// <remarks>The repository lock is not held when this method is called</remarks>
        protected virtual void OnNewSessionsAvailable()
        {
            //need to safely raise the event.
            var localEvent = NewSessionsAvailable;
            if (localEvent != null)
            {
                try
                {
                    // The same isolation as above: a failing handler is logged and processing
                    // continues.
                    localEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    //If the event caller has problems, that's their problem as long as we log it.
                    Log.Write(
                        LogMessageSeverity.Warning,
                        LogWriteMode.Queued,
                        ex,
                        "Loupe.Repository.Subscribe",
                        "Exception while sending Repository Subscription New Sessions Available Event",
                        "While raising the new sessions available event to report that there are new sessions available an exception was thrown.  Processing will continue.\r\nException ({0}):\r\n{1}",
                        ex.GetType().FullName,
                        ex.Message);
                }
            }
        }

        /// <summary>
        /// Called when new sessions are available after merging the session headers into the repository
        /// </summary>
        /// <remarks>The repository lock is not held when this method is called</remarks>
        protected virtual void OnNewSessionsRetrieved(int newSessions, int warningSessions, int errorSessions, int criticalSessions, LogMessageSeverity maxSeverity)
        {
            //need to safely raise the event.
            NewSessionsEventHandler localEvent = NewSessionsRetrieved;
            if (localEvent != null)
            {
                try
                {
                    // Raised only when at least one session was newly added. Each count covers
                    // only sessions added in this header pass.
                    localEvent(this, new NewSessionsEventArgs(newSessions, warningSessions, errorSessions, criticalSessions, maxSeverity));
                }
                catch (Exception ex)
                {
                    //If the event caller has problems, that's their problem as long as we log it.
                    Log.Write(
                        LogMessageSeverity.Warning,
                        LogWriteMode.Queued,
                        ex,
                        "Loupe.Repository.Subscribe",
                        "Exception while sending Repository Subscription New Sessions Retrieved Event",
                        "While raising the new sessions retrieved event to report that there are {0} new sessions retrieved with a maximum severity of {1} an exception was thrown.  Processing will continue.\r\nException ({2}):\r\n{3}",
                        newSessions,
                        maxSeverity,
                        ex.GetType().FullName,
                        ex.Message);
                }
            }
        }

        /// <summary>
        /// Called each time we're ready to process new sessions that are available
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="serverSessionsVersion">Session version of the last session available on the server (even if we don't process it)</param>
        protected override void OnSubscriptionProcess(HubConnection connection, long serverSessionsVersion)
        {
            var newSessionsAvailable = false;
            var autoGetNewSessions = false;

            // When the connection has no live stream options this stays null, and SetLiveClient
            // below replaces and disposes any existing client.
            LiveSessionsClient liveClient = null;

            if (connection.ClientLiveStreamOptions != null)
            {
                liveClient = m_LiveClient;

                // A new client is built when there is none or when the connection's options differ
                // from the current client's. It is started here, before it is swapped in.
                if (liveClient == null || connection.ClientLiveStreamOptions != liveClient.GetOptions())
                {
                    //Establish our live stream client if we can.
                    liveClient = new LiveSessionsClient(
                        connection.ClientLiveStreamOptions,
                        DestinationRepository.Id,
                        RepositoryManager.UserDataPreferences);
                    liveClient.Start();
                }
            }

            // Called on every pass. If the client is unchanged, SetLiveClient returns without
            // raising the event.
            SetLiveClient(liveClient);

            // Sessions are only marked available when the server is strictly ahead of our sessions
            // version. Manual mode still reports them but does not fetch headers.
            if (SubscriptionState.SessionsVersion < serverSessionsVersion)
            {
                //we're behind
                newSessionsAvailable = true;

                //do we we want session headers?
                if(Subscription.SyncMode != SessionSynchronizationMode.Manual)
                {
                    autoGetNewSessions = true;
                }
            }

            if(newSessionsAvailable)
            {
                //tell the UI something's available, whether we collect it or not
                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Subscribe", "New Sessions Available on Server", "The server reported it has sessions version {0} which is better than our current reference version of {1} so we'll indicate there is data available.", serverSessionsVersion, SubscriptionState.SessionsVersion);
                SetDataState(SubscriptionDataState.SessionsAvailable);
                OnNewSessionsAvailable();
            }

            // A cancel request arriving after the availability notice skips the long header fetch.
            // newSessionsAvailable then stays true, so the state is not set to up to date.
            if (autoGetNewSessions && !CancelProcessing)
            {
                //we need to let the UI know we're loading new headers before we do this because we're about to do a potentially long
                //HTTP operation here
                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Subscribe", "Automatically starting to retrieve session headers", "There are one or more session headers waiting to be retrieved and subscription is not set to manual mode so we'll load them.");
                // Any failure is handled inside ProcessSessionHeaderUpdates, so execution always
                // continues and the flag below is cleared.
                ProcessSessionHeaderUpdates(connection);

                //we'll consider us "up to date" now because we've completed updating.
                newSessionsAvailable = false;
            }

            //at this point, if there's no new sessions available AND nothing in the session data queue we're up to date as far as we're concerned.
            var sessionDataQueueWork = SubscriptionState.SessionDataQueueCount > 0;
            // UpToDate needs both conditions: no unfetched headers and an empty session data
            // queue.
            if (!newSessionsAvailable && !sessionDataQueueWork)
            {
                SetDataState(SubscriptionDataState.UpToDate);
            }
        }

        #region Processing New Session Headers

        /// <summary>
        /// Contacts the provider and attempts to retrieve the summary of any sessions that we're missing 
        /// </summary>
        private void ProcessSessionHeaderUpdates(HubConnection connection)
        {
            try
            {
                // The batch is disposed in the finally block on every path, including the early
                // return and exceptions.
                BatchOperation batch = DestinationRepository.BatchStart();
                try
                {
                    var request = new SessionHeadersGetRequest(SubscriptionState.SessionsVersion);
                    connection.ExecuteRequest(request, -1);

                    // A null response, a null array and an empty array are all handled here as
                    // "nothing to merge".
                    if ((request.Sessions == null) || (request.Sessions.sessions == null) || (request.Sessions.sessions.Length == 0))
                    {
                        //nothing to process.
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Subscribe", "No session header updates available on server", "The server was succesfully contacted, but no new session headers are available.");

                        //Update what needs updating.
                        if (request.Sessions != null)
                        {
                            // The sessions version marker advances even when no headers came back.
                            // Without this, the same empty request would be repeated from the old
                            // version.
                            SubscriptionState.SaveSessionsVersion(request.Sessions.version);
                            // The data version may only catch up when nothing is waiting in the
                            // session data queue. Otherwise queued sessions would be treated as
                            // already fetched.
                            if (SubscriptionState.SessionDataQueueCount == 0)
                            {
                                //this happens when we re-try processing a session header because we use the sessions version
                                //marker as a last known successful update marker.
                                SubscriptionState.SaveSessionsDataVersion(request.Sessions.version); 
                            }
                        }

                        return;
                    }

                    //Determine if we have any sessions worth noting to the user when we're done updating.
                    var maxSeverity = LogMessageSeverity.Verbose;
                    int newSessions = 0, warningSessions = 0, errorSessions = 0, criticalSessions = 0;

                    // The server's order is not relied on. Sorting by version lets the tail and
                    // body split, and the periodic version saves, follow version order.
                    var sessions = request.Sessions.sessions
                        .OrderBy(s => s.version)
                        .ToList();

                    // The tail is the newest TailSessionsToProcess sessions. With 120 sessions
                    // warmupLimit is 70, so indexes 119 down to 70 are merged newest first and 0
                    // to 69 are left for the body loop. With 30 sessions it is 0: everything is
                    // handled as tail and the body loop is skipped.
                    var warmupLimit = Math.Max(0, sessions.Count - TailSessionsToProcess);
                    
                    //First handle the tail, since we're generally most interested in those
                    for (var warmupIndex = sessions.Count - 1; warmupIndex >= warmupLimit; warmupIndex--)
                    {
                        // The tail loop walks backwards, so the newest sessions are merged and
                        // queued for data first.
                        var sessionXml = sessions[warmupIndex];
                        ProcessSessionHeader(sessionXml, ref newSessions, ref errorSessions, ref warningSessions, ref maxSeverity, ref criticalSessions);
                    }

                    //Then handle the body, being careful to periodically update our progress
                    if (warmupLimit > 0)
                    {
                        var processed = 0;
                        for (var bodyIndex = 0; bodyIndex < warmupLimit; bodyIndex++)
                        {
                            var sessionXml = sessions[bodyIndex];
                            ProcessSessionHeader(sessionXml, ref newSessions, ref errorSessions, ref warningSessions,
                                                 ref maxSeverity, ref criticalSessions);
                            processed++;

                            // Counting starts again after each save, so the sessions version is
                            // saved once every 11 body headers. The saved value is the version of
                            // the header just merged; the list is sorted ascending, so it only
                            // moves forward within the body.
                            if (processed > 10)
                            {
                                //commit every so often in case we're both stopped before we finish AND someone's open
                                //at the same time so that they see new content as it arrives.
                                SubscriptionState.SaveSessionsVersion(sessionXml.version);
                                processed = 0;
                            }
                        }
                    }

                    //update our progress marker to declare we're up to date as of this most recent load.  Do this even if the sessions
                    //list was empty because we could have come back because we're blocked on a users cert.
                    SubscriptionState.SaveSessionsVersion(request.Sessions.version);

                    //Also update our sessions data version marker if possible.
                    if (SubscriptionState.SessionDataQueueCount == 0)
                    {
                        //if nothing's queued for updates, this marker needs to catch up with the session version
                        SubscriptionState.SaveSessionsDataVersion(request.Sessions.version);
                    }
                    else
                    {
                        //save the last session version we fully processed so if we don't finish getting all the data, we won't
                        //have to retry them.
                        SubscriptionState.SaveSessionDataQueueSessionVersion(request.Sessions.version);
                    }
                    
                    //we don't know if the queue has items or not, and we can't know because this loop may be iterating multiple
                    //times per update, so we always just declare session data available in this case.
                    SetDataState(SubscriptionDataState.SessionDataAvailable);

                    //tell the UI we got some to show off
                    if (newSessions > 0)
                    {
                        OnNewSessionsRetrieved(newSessions, warningSessions, errorSessions, criticalSessions, maxSeverity);
                    }
                }
                finally
                {
                    if(batch != null)
                    {
                        batch.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers never see them. Version markers
                // saved before the failure stay saved.
                Log.Write(
                    LogMessageSeverity.Warning,
                    LogWriteMode.Queued,
                    ex,
                    "Loupe.Repository.Subscribe",
                    "Unable to retrieve session headers from the server",
                    "While attempting to retrieve the server session headers an exception was thrown.  The server will be assumed unreachable and not updated.\r\nException:\r\n{0}",
                    ex.Message);
            }
        }

        private void ProcessSessionHeader(SessionXml sessionXml, ref int newSessions, ref int errorSessions, ref int warningSessions, ref LogMessageSeverity maxSeverity, ref int criticalSessions)
        {
            var sessionDetailXml = sessionXml.sessionDetail;

            // A header without sessionDetail is skipped entirely: it is not merged, not counted
            // and not queued.
            if (sessionDetailXml != null)
            {
                // Only headers that MergeSessionXml reports as added go into the counts. Data is
                // still queued below for headers that were merged over an existing session.
                var sessionAdded = MergeSessionXml(sessionXml);
                
                //track max severity encountered so far. 
                if (sessionAdded)
                {
                    //track stats
                    newSessions += 1;

                    // Each added session lands in exactly one bucket: a crash counts as critical
                    // even with no critical messages, and the else-if chain stops errors and
                    // warnings from being counted as well.
                    if (sessionDetailXml.criticalMessageCount > 0 || sessionDetailXml.status ==  SessionStatusXml.Crashed)
                    {
                        //note max severity for post-processing notification
                        maxSeverity = LogMessageSeverity.Critical;
                        criticalSessions += 1;
                    }
                    else if (sessionDetailXml.errorMessageCount > 0)
                    {
                        //note max severity for post-processing notification
                        if (maxSeverity > LogMessageSeverity.Error)
                            maxSeverity = LogMessageSeverity.Error;
                        errorSessions += 1;
                    }
                    else if (sessionDetailXml.warningMessageCount > 0)
                    {
                        //note max severity for post-processing notification
                        if (maxSeverity > LogMessageSeverity.Warning)
                            maxSeverity = LogMessageSeverity.Warning;
                        warningSessions += 1;
                    }
                }

                //if there's content waiting to be gotten, queue that
                if (sessionDetailXml.fileAvailable || (sessionXml.files != null && sessionXml.files.Length > 0))
                {
                    //queue the session data request for later processing
                    SubscriptionState.QueueSessionData(new Guid(sessionXml.id), sessionXml.version);
                }
                else
                {
                    Log.Write(
                        LogMessageSeverity.Verbose,
                        "Loupe.Repository.Subscribe",
                        "Skipping session data because session header indicates the file is not available",
                        "If the session data becomes available later, the session version on the server will be updated and we'll get the header again.\r\nSession Id: {0}",
                        sessionXml.id);
                }
            }
        }
        #endregion Processing New Session Headers

        #region Private Implementation of Electronic Sync

        /// <summary>
        /// This method lets us update the live client safely
        /// </summary>
        /// <remarks>Overwrites any existing client</remarks>
        private void SetLiveClient(LiveSessionsClient client)
        {
            LiveSessionsClient oldClient;

            lock(m_Lock)
            {
                //If the client didn't change, we're done.  If we have two connections for some reason
                //we don't have a strict way to know which semantically is best, so we won't bother.
                if (ReferenceEquals(m_LiveClient, client))
                    return;

                oldClient = m_LiveClient;
                // Only the swap happens under the lock; the event and disposal run outside it so
                // listener code never runs while m_Lock is held.
                m_LiveClient = client;
            }

            //Raise this event so they know we have a new live client they can use.
            OnLiveClientChanged();

            //Shut the old one down if there is one
            if (oldClient != null)
            {
                // The old client is disposed only after listeners have been told about the
                // replacement. A dispose failure is logged and does not stop the switch.
                try
                {
                    oldClient.Dispose();
                }
                catch (Exception ex)
                {
                    //the client should be shut down gracefully.
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Network.Client", "Unable to safely dispose the live sessions client while switching it", "Some memory or other resources may not be freed.\r\nException: {0}", ex.Message);
                }
            }
        }

        #endregion Private Implementation of Electronic Sync

        /// <summary>
        /// A lock to provide thread safety 
        /// </summary>
        /// <remarks>Do not lock this object to implement overriding methods at a higher level, it
        /// MUST be internal to the service providers object creation and destruction and method invocation.  That
        /// is, the lock needs to protect internal state, not caller state.</remarks>
        private readonly object m_Lock = new object();

        private LiveSessionsClient m_LiveClient;

        /// <summary>
        /// Retrieves the summaries of any sessions that are missing from the repository
        /// </summary>
        public void UpdateSessionSummaries()
        {
            // The connection is created for this single call and disposed when it ends. Errors are
            // logged inside ProcessSessionHeaderUpdates, not thrown.
            using (HubConnection connection = Subscription.CreateConnection())
            {
                ProcessSessionHeaderUpdates(connection);
            }
        }

        /// <summary>
        /// The LiveSessionsClient for this sync client (the client the repository should use to listen for new sessions)
        /// </summary>
        public LiveSessionsClient LiveClient
        {
            get
            {
                // Reads under the same lock as SetLiveClient, so callers see either the old or the
                // new client, never a half-finished swap. The returned client may still be
                // disposed by a later switch.
                lock(m_Lock)
                {
                    return m_LiveClient;
                }
            }
        }
    }
}
