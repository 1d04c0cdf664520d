using System;
using Garvatec.Server.Client;
using Garvatec.Server.Data;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// Sync client that downloads session data queued in the subscription state, either on its own
    /// in automatic mode or on demand by id.
    /// </summary>
    public class RepositorySyncDataClient : RepositorySyncClientBase
    {
        public RepositorySyncDataClient(ISessionStore repository, RepositorySubscription subscription, String workingPath)
            : base(repository, subscription, workingPath)
        {
            
        }

        /// <summary>
        /// Retrieve session data from the server outside of queue processing.
        /// </summary>
        /// <remarks>The application must handle whatever retry logic that might be required.</remarks>
        public void RetrieveSessionData(Guid sessionId)
        {
            // Builds its own connection instead of using the worker's, so it can run while the
            // background loop is active.
            using (HubConnection connection = Subscription.CreateConnection())
            {
                //and perform the download (with no internal retry).
                MergeSessionData(sessionId, connection, 1);
            }
        }

        /// <summary>
        /// Used to determine if a session exists remotely but has not yet been cached locally.
        /// </summary>
        /// <param name="sessionId">Guid of the session in question</param>
        public Boolean HasPendingSessionData(Guid sessionId)
        {
            return this.SubscriptionState.HasPendingSessionData(sessionId);
        }

        protected override void OnSubscriptionProcessStart()
        {
            base.OnSubscriptionProcessStart();

            // Reloads the queue at the start of each processing loop, then wakes the worker
            // whenever a session is queued. The subscription is added on every start and never
            // removed in the code here.
            this.SubscriptionState.RefreshSessionDataQueue();
            this.SubscriptionState.SessionQueued += OnSubscriptionStateOnSessionQueued;
        }


        protected override void OnSubscriptionProcess(HubConnection connection, long serverSessionsVersion)
        {
            Boolean shouldAutoLoad = false;
            // A non-empty queue in manual mode leaves the data state alone, so the UI is not told
            // the data is up to date while items still wait.
            Boolean sessionDataExists = (SubscriptionState.SessionDataQueueCount > 0);
            if (Subscription.SyncMode == SessionSynchronizationMode.Automatic)
            {
                if (sessionDataExists)
                    shouldAutoLoad = true;
            }

            if (shouldAutoLoad && (false == this.CancelProcessing))
            {
                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Subscribe", "Automatically starting to process the session data queue", "There are one or more items in the session data queue waiting to be processed and subscription is set to automatic mode so we'll load them.");
                SetDataState(SubscriptionDataState.SessionDataAvailable);

                ProcessSessionDataQueue(connection);

                //indicate that there is no longer more system data available.
                sessionDataExists = false;
            }
            
            if (false == sessionDataExists)
            {
                this.SetDataState(SubscriptionDataState.UpToDate);
            }
        }

        private void ProcessSessionDataQueue(HubConnection connection)
        {
            try
            {
                Boolean queueHasMore = (SubscriptionState.SessionDataQueueCount > 0);
                // Read before the loop so an empty queue still saves a valid version.
                long sessionDataVersion = SubscriptionState.SessionDataQueueSessionVersion;

                using (BatchOperation repoBatch = DestinationRepository.BatchStart())
                {
                    //check that we're not supposed to stop before taking the next item off the queue
                    while (queueHasMore && (false == CancelProcessing))
                    {
                        // Peeked, not dequeued, so a download that throws leaves the session at
                        // the head for the next pass.
                        Guid sessionId = SubscriptionState.PeekSessionData();

                        //and get the session data, which only gets removed from the queue when its completely downloaded
                        try
                        {
                            //and perform the download (allow retry if the download fails.
                            MergeSessionData(sessionId, connection, -1);
                        }
                        catch (WebChannelFileNotFoundException ex)
                        {
                            //there's no session data for this session - we'll go ahead and remove it from the queue since
                            //permanently retrying only has the result of burning bandwidth.
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Server reports that there is no data available for the requested session", "While attempting to retrieve the server session data the server reported that the session was not found.  We will assume the session data will never be available and dequeue the request.\r\nSession Id: {0}\r\nUrl: {1}\r\nException:\r\n{2}", sessionId, ex.ResponseUri, ex.InnerException);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to retrieve session data from the server", "While attempting to retrieve the server session data an exception was thrown.  The server will be assumed unreachable and not updated.\r\nException:\r\n{0}", ex.Message);
                            // Other errors stop the pass and keep the item queued; the outer catch
                            // logs this and the next pass retries.
                            throw;
                        }

                        //Since all the other adds that need to happen have happened, we can mark this session as processed,
                        //whether it succeeded or not.
                        SubscriptionState.DequeueSessionData();

                        //record if we have more BEFORE we check on cancel
                        queueHasMore = (SubscriptionState.SessionDataQueueCount > 0);
                        // The version is read after each dequeue so it matches the queue position
                        // that is saved below.
                        sessionDataVersion = SubscriptionState.SessionDataQueueSessionVersion;
                    }
                }

                //we only update our sessions version if we have completed the entire queue
                if ((false == queueHasMore) && (false == CancelProcessing))
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Subscribe", "Suspending session data queue processing due to empty queue", "We've stopped processing the session data queue because there are no more sessions waiting.\r\nFinal Session Data Version: {0}", sessionDataVersion);
                    // Saved only when the whole queue drained without cancellation. A partial pass
                    // must not tell the server this client is current.
                    SubscriptionState.SaveSessionsDataVersion(sessionDataVersion);

                    //and we upload our new sessions version so the hubs know we're current
                    SessionsVersionUploadRequest setVersion = new SessionsVersionUploadRequest(DestinationRepository.Id, SubscriptionState.SessionsVersion);
                    // Retries without limit, since a failed upload would leave the server thinking
                    // this client is behind.
                    connection.ExecuteRequest(setVersion, -1);
                }
                else if (CancelProcessing)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Subscribe", "Suspending session data queue processing due to request to stop", "We've stopped processing the session data queue even though there are still queued sessions because we've been told to stop.");
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to retrieve session headers from the server", "While attempting to retrieve the server session headers an exception was thrown.  The server will be assumed unreachable and not updated.\r\nException:\r\n{0}", ex.Message);
            }
        }

        private void OnSubscriptionStateOnSessionQueued(object sender, EventArgs args)
        {
            // Raised from the state object, perhaps on another thread; it forces an early pass
            // rather than downloading on the caller's thread.
            RetrieveSessionData();
        }
    }
}
