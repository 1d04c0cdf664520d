using System;
using System.Diagnostics;

using Garvatec.Analyst.Data;
using Garvatec.Server.Data;
using Garvatec.Server.Management;
using Garvatec.Monitor;

namespace Garvatec.Server.Notifications
{
    /// <summary>
    /// A simple SQL-based queue which is designed primarily just to dispatch events
    /// outside of our long running processing thread. One could argue that throwing 
    /// stuff in the database is a bit odd, but it makes tenant management more consistent
    /// and avoids issues in trying to maintain an in-memory queue.
    /// </summary>
    /// <remarks>
    /// This object maintains the actual persisted event queue.  Logic around processing events and
    /// what gets notified/dispatched is handled by the EventDispatcher.
    /// </remarks>
    public class EventQueue
    {
        /// <summary>
        /// Raised on every change to the underlying store, so listeners can wake and dequeue.
        /// </summary>
        public event EventHandler QueueChanged;

        private readonly ServerContext m_ServerContext;
        private readonly IEventQueueStore m_EventQueue;
        private readonly string m_HostName;
        private readonly int m_ProcessId;

        internal EventQueue(ServerContext serverContext)
        {
            m_ServerContext = serverContext;
            m_EventQueue = m_ServerContext.EventQueue;

            m_EventQueue.QueueChanged += delegate(object sender, EventArgs args) { OnQueueChanged(); };

            // Host name and process id together identify this queue as the owner of the events it
            // has taken but not finished.
            m_HostName = Log.SessionSummary.HostName;
            m_ProcessId = Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Starts up the queue (flags as active).  Queued events will still be queued up, but no
        /// one will be accessing them until the queue has been formally started.
        /// </summary>
        public void Start()
        {
            m_EventQueue.Start();

            //any time we start we requeue any events that were owned by this host/process id because
            //this is basically a firm start for ourselves.
            m_EventQueue.RequeueEvents(m_HostName, m_ProcessId);
        }

        /// <summary>
        /// Stops the queue, halting any calls to DequeueEvents (but events can still be queued).
        /// On return it is guaranteed that no attempts to DequeueEvent from this object will be accessing it.
        /// </summary>
        public void Stop()
        {
            m_EventQueue.Stop();
            // Events taken but not finished go back under the host and process id they were
            // taken with, so a later start, of this or another process, takes them again.
            m_EventQueue.RequeueEvents(m_HostName, m_ProcessId);
        }

        /// <summary>
        /// Adds an event to the SQL based queue.  Set allowDuplicates to true to allow duplicates (duplicate
        /// events will be queued up rather than just merged together).
        /// </summary>
        /// <param name="repositoryId">The repository that this event was introduced against.</param>
        /// <param name="source">A string name corresponding to the issuer in charge of the event.  For instance, if the
        /// event is about session data being updated, then the source might be "session".</param>
        /// <param name="eventName">A string name corresponding to what broad activity raised the event - what the source is.
        /// For instance in a session being updated, perhaps the sub-event is a state transition, so the new state is a session event.</param>
        /// <param name="itemId">Corresponds to the primary id of the item being most affected by the sub-event.</param>
        public long QueueEvent(Guid repositoryId, string source, string eventName, Guid? itemId, Guid? userId, bool allowDuplicates)
        {
            return m_EventQueue.AddQueuedEvent(repositoryId, source, eventName, itemId, userId, allowDuplicates);
        }

        /// <summary>
        /// Dequeues the next available event, if any (null if there are no currently active events).
        /// </summary>
        public QueuedEvent DequeueEvent()
        {
            // Loops past events that have no repository (removed, pended, or failed to load) until
            // one is usable or the queue is empty.
            while (true)
            {
                long? eventIdentity;
                Guid? repositoryId;
                string source;
                string eventName;
                Guid? itemId;
                Guid? userId;
                DateTime? dateQueued;

                //DequeueEvent - no repository manipulation
                try
                {
                    m_EventQueue.DequeueEvent(m_HostName, m_ProcessId, out eventIdentity, out repositoryId, out source, out eventName, out itemId, out userId, out dateQueued);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Events.Sql Event Queue", "Unable to successfully check queue for new events due to " + ex.GetType(), "While attempting to dequeue events an exception was thrown.  Our caller will get a null event and likely go idle, presuming there is nothing workable in the queue.");
                    return null;
                }

                if (eventIdentity == null)
                    return null; //no active events to return at this time

                CentralRepository repository = null;
                if (m_ServerContext.Multitenant)
                {
                    TenantCollection tenants = m_ServerContext.LocalTenants;

                    Tenant tenant;
                    // An unknown tenant id triggers one reload of the tenant list before the event
                    // is treated as orphaned.
                    if (tenants.TryGetValue(repositoryId.Value, out tenant) == false)
                    {
                        tenants.Refresh(); //get out there and re-load from the data store to see if it was just newly added.
                        if (tenants.TryGetValue(repositoryId.Value, out tenant) == false)
                        {
                            // The event is deleted from the store. tenant stays null, so the loop
                            // moves on to the next event.
                            RemoveEvent(eventIdentity.Value); //if we can't find it after all that, it's a zombie event and needs to be put out of our misery.
                        }
                    }

                    if (tenant != null)
                    {
                        try
                        {
                            if (tenant.IsAvailable)
                            {
                                repository = tenant.Repository;
                            }
                            else if (tenant.IsExpired)
                            {
                                // An expired tenant will never take the event, so it is dropped.
                                // An unavailable tenant's event is pended for later.
                                RemoveEvent(eventIdentity.Value);
                            }
                            else //neither available or expired, the tenant is just unavailable for now, so we need to pend the event until they are available...
                            {
                                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Events.Dispatcher", "Pending event because tenant repository is unavailable", "Event Id: {0}\r\nTenant Repository: {1}", eventIdentity.Value, repositoryId.Value);
                                m_EventQueue.PendEvent(eventIdentity.Value);
                            }
                        }
                        catch (GarvatecServerException ex)
                        {
                            // The event is neither removed nor pended here. repository stays null,
                            // so the loop moves on.
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Events.Dispatcher", "Unable to access repository of available tenant for current event",
                                "Event Id: {0}\r\nTenant Repository: {1}\r\n{2}: {3}", eventIdentity.Value, repositoryId.Value, ex.GetType(), ex.Message);
                        }
                    }
                }
                else
                {
                    // With a single tenant, every event goes to the one repository, whatever
                    // repositoryId the event holds.
                    repository = m_ServerContext.GetRepositoryForRequest();
                }

                if (repository == null)
                    continue; //We have no repository for the event

                // repositoryId and dateQueued are assumed non-null whenever eventIdentity is set.
                QueuedEvent evt = new QueuedEvent(this, repository, eventIdentity.Value, repositoryId.Value, source, eventName, itemId, userId, dateQueued.Value);
                return evt;
            }
        }

        /// <summary>
        /// Remove a currently queued event from the queue, used when an event was successfully processed.
        /// </summary>
        /// <param name="eventIdentity">The identity of the event we got back from a Dequeue event (which is an opaque type meant to point back to the stored location of the event)</param>
        public void RemoveEvent(long eventIdentity)
        {
            m_EventQueue.RemoveQueuedEvent(eventIdentity);
        }

        /// <summary>
        /// The queue has changed (added event, removed event, something from nothing, something)
        /// </summary>
        protected virtual void OnQueueChanged()
        {
            // Copying the handler first avoids a race if the last subscriber leaves between the
            // check and the call.
            EventHandler queueChanged = QueueChanged;
            if (queueChanged != null)
                queueChanged(this, EventArgs.Empty);
        }
    }
}
