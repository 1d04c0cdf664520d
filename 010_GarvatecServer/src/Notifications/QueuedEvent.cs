using System;
using System.Diagnostics;

using Garvatec.Server.Data;

namespace Garvatec.Server.Notifications
{
    /// <summary>
    /// Represents a single queued event that should be processed by the server
    /// </summary>
    public class QueuedEvent
    {
        private Stopwatch m_ProcessingDuration; //tracks how long the event took to process.
        private DateTime m_ProcessingStart; //tracks when we started to process the event.

        /// <summary>
        /// The standard constructor for a queued server event
        /// </summary>
        /// <param name="queue">The queue this event came from</param>
        internal QueuedEvent(EventQueue queue, CentralRepository repository, long identity, Guid repositoryId, string sourceName, string eventName, Guid? itemId, Guid? userId, DateTime entryDt)
        {
            Queue = queue;
            Identity = identity;
            Repository = repository;
            RepositoryId = repositoryId;
            EventName = eventName;
            Source = sourceName;
            ItemId = itemId;
            UserId = userId;
            EntryDateTime = entryDt;
        }

        /// <summary>
        /// The specific queue that this event came from
        /// </summary>
        public EventQueue Queue { get; set; }

        /// <summary>
        /// The unique identity of this event
        /// </summary>
        public long Identity { get; private set; }

        /// <summary>
        /// The unique identifier for the repository this event applies to
        /// </summary>
        public Guid RepositoryId { get; private set; }

        /// <summary>
        /// The repository this event applies to
        /// </summary>
        public CentralRepository Repository { get; private set; }

        /// <summary>
        /// The source of the event (what "type" it is).  Examples might be "session" or "issue"
        /// </summary>
        /// <remarks>This should be a camel-cased name with no spaces.</remarks>
        public string Source { get; set; }

        /// <summary>
        /// The name of the specific event being queued
        /// </summary>
        /// <remarks>This should be a camel-cased name with no spaces.</remarks>
        public string EventName { get; set; }

        /// <summary>
        /// The unique item id that the event refers to if applicable.  May be null.
        /// </summary>
        public Guid? ItemId { get; set; }

        /// <summary>
        /// The unique user id that the event refers to if applicable.  May be null.
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// The time the event was entered.  Used for sorting multiple events that apply to the same Item or User id. 
        /// </summary>
        public DateTime EntryDateTime { get; set; }

        /// <summary>
        /// Removes the event from the Queue
        /// </summary>
        public void Remove()
        {
            Queue.RemoveEvent(Identity);
        }

        public TimeSpan Latency
        {
            get
            {
                // Measured from entry to the last StartProcessing call; before that call the start
                // is DateTime.MinValue, so the result is a large negative span. Entries stored in
                // local time would also skew it, since the start is UTC.
                return m_ProcessingStart - EntryDateTime;
            }
        }

        /// <summary>
        /// Reading this property also stops the clock, so read it only once processing is finished
        /// or the remaining time goes uncounted.
        /// </summary>
        public TimeSpan ProcessingDuration
        {
            get
            {
                //  if we haven't started processing, we have 0 duration
                if(m_ProcessingDuration == null)
                {
                    // Zero until StartProcessing has been called at least once.
                    return TimeSpan.Zero;
                }

                //  if we are still running then lets stop so we get the right value
                if (m_ProcessingDuration.IsRunning)
                {
                    // Stopping on read freezes the value, so later reads return the same span.
                    m_ProcessingDuration.Stop();
                }

                return m_ProcessingDuration.Elapsed;
            }
        }

        /// <summary>
        /// Calling this again restarts both the latency baseline and the stopwatch; earlier timing
        /// is discarded.
        /// </summary>
        public void StartProcessing()
        {
            m_ProcessingStart = DateTime.UtcNow;
            m_ProcessingDuration = Stopwatch.StartNew();
        }

        public void CompleteProcessing()
        {
            // Completing an event that was never started is a harmless no-op.
            if (m_ProcessingDuration == null)
            {
                //  we weren't in the middle of processing anyway...
                return;
            }

            // Stop is idempotent, so completing twice or after reading ProcessingDuration keeps
            // the first stop time.
            m_ProcessingDuration.Stop();
        }
    
        /// <summary>
        /// Overridden to present a human-readable string of the current event
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0} {1} - Id: {2} Repository: {3}", Source, EventName, Identity, RepositoryId);
        }
    }
}
