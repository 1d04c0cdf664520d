using System;

namespace Garvatec.Server.Notifications
{
    /// <summary>
    /// Update index information for search and retrieval.
    /// </summary>
    public class IndexingEventProcessor : IQueuedEventSubscriber
    {
        private IQueuedEventPublisher m_Publisher;

        /// <summary>
        /// Called by <see cref="IQueuedEventPublisher"/> to register subscribers.
        /// </summary>
        /// <param name="publisher"></param>
        public void Initialize(IQueuedEventPublisher publisher)
        {
            // Kept so Process can reach the server context through the publisher.
            m_Publisher = publisher;

            /*
             * these are the items which might change that need indexes. This is how the indexer gets notified that something
             * requires an update.
             */
            publisher.Register(this, "issue", "issueUpdate");
            publisher.Register(this, "issue", "issueClosed");
            publisher.Register(this, "issue", "issueOpened");
            publisher.Register(this, "sessionEvent", "sessionEventNew");
            publisher.Register(this, "logEvent", "logEventNew");
            publisher.Register(this, "logEvent", "logEventChanged");
            publisher.Register(this, "issueSearchIndex", "versionChanged");
        }

        /// <summary>
        /// Called by <see cref="EventQueueDispatcher"/> To have the item process the pending event.
        /// </summary>
        /// <param name="queuedEvent"></param>
        public void Process(QueuedEvent queuedEvent)
        {
            // Source names match ignoring case, matching the dispatcher's lookup. Each branch but
            // the last uses ItemId.Value, which throws when the item id is null; the dispatcher
            // logs that as a failure.
            if (String.Equals(queuedEvent.Source, "issue", System.StringComparison.OrdinalIgnoreCase))
                m_Publisher.Context.IndexWriter.AddUpdateIssue(queuedEvent.Repository, queuedEvent.ItemId.Value);
            else if (String.Equals(queuedEvent.Source, "sessionEvent", System.StringComparison.OrdinalIgnoreCase))
                m_Publisher.Context.IndexWriter.AddUpdateSessionEvent(queuedEvent.Repository, queuedEvent.ItemId.Value);
            else if (String.Equals(queuedEvent.Source, "logEvent", System.StringComparison.OrdinalIgnoreCase))
                m_Publisher.Context.IndexWriter.AddUpdateLogEvent(queuedEvent.Repository, queuedEvent.ItemId.Value);
            else if (String.Equals(queuedEvent.Source, "issueSearchIndex", System.StringComparison.OrdinalIgnoreCase))
                m_Publisher.Context.IndexWriter.RebuildIndex(queuedEvent.Repository, rebuildEvenIfCurrent: false);
        }
    }
}
