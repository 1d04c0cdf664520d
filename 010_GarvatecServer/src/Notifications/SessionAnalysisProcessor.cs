using System;

namespace Garvatec.Server.Notifications
{
    /// <summary>
    /// Handles session analysis and full reanalysis events; both registrations are made in
    /// Initialize.
    /// </summary>
    public class SessionAnalysisProcessor : IQueuedEventSubscriber
    {
        private IQueuedEventPublisher m_Publisher;
        private SessionAnalysisEngine m_AnalysisEngine;

        /// <summary>
        /// Initializes the processor to prepare to publish events it is responsible for to the publisher
        /// </summary>
        /// <param name="publisher">The Publisher we are registering the current processor with</param>
        public void Initialize(IQueuedEventPublisher publisher)
        {
            m_Publisher = publisher;
            // The engine is built from the publisher's context, so Initialize must run before
            // Process.
            m_AnalysisEngine = new SessionAnalysisEngine(m_Publisher.Context);

            //now we register to be included in the processing chain for a few specific events
            publisher.Register(this, "session", "sessionData");
            // A version change triggers reanalysis of every session in the repository, not just
            // one.
            publisher.Register(this, "analysisVersion", "versionChanged");
        }

        /// <summary>
        /// Performs the required processing for a simple event coming in
        /// </summary>
        /// <param name="queuedEvent">The event that must be processed</param>
        public void Process(QueuedEvent queuedEvent)
        {
            // Session events must carry an ItemId; a null one throws InvalidOperationException
            // from .Value.
            if (String.Equals(queuedEvent.Source, "session", StringComparison.OrdinalIgnoreCase))
            {
                //individual session - analyze it!
                m_AnalysisEngine.AnalyzeSession(queuedEvent.Repository, queuedEvent.ItemId.Value);
                return;
            }

            // Any other source is silently ignored.
            if (String.Equals(queuedEvent.Source, "analysisVersion", StringComparison.OrdinalIgnoreCase))
            {
                //time to reanalyze everything....
                m_AnalysisEngine.UpdateSessionAnalysis(queuedEvent.Repository);
            }
        }
    }
}
