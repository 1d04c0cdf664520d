namespace Garvatec.Server.Notifications
{
    #region Using Directives

    using Garvatec.Analyst.Data;
    using Garvatec.Monitor;
    using System;
    using System.Collections.Generic;

    #endregion Using Directives

    /// <summary>
    /// QueuedEventProcess which handles refreshing the configuration of addins when requested.
    /// </summary>
    public class AddInConfigurationProcessor : IQueuedEventSubscriber
    {
        #region Private Members

        /// <summary>
        /// Kept from Initialize so each refresh can reach the publisher's context and its add-in
        /// manager.
        /// </summary>
        private IQueuedEventPublisher m_Publisher;

        #endregion Private Members

        #region Public Methods

        /// <summary>
        /// Initializes this subscriber with the publisher provided
        /// </summary>
        /// <param name="publisher">Publisher to register with</param>
        public void Initialize(IQueuedEventPublisher publisher)
        {
            m_Publisher = publisher;

            // Registers for the "addIn" source and "addInConfigChanged" event; Process also checks
            // the source again.
            publisher.Register(this, "addIn", "addInConfigChanged");
        }

        /// <summary>
        /// Process a queued event
        /// </summary>
        /// <param name="queuedEvent">The event to process</param>
        public void Process(QueuedEvent queuedEvent)
        {
            //in theory this wouldn't be necessary since we've registered it as the only event we care about.
            //just an extra level of safety.
            if (!String.Equals(queuedEvent.Source, "addIn", StringComparison.OrdinalIgnoreCase))
                return;

            // Any addIn event refreshes every add-in, not just the one that changed.
            RefreshAddInConfiguration(queuedEvent);
        }

        #endregion

        #region Private Methods

        private void RefreshAddInConfiguration(QueuedEvent queuedEvent)
        {
            // Every global add-in is reloaded, regardless of which repository raised the event.
            ICollection<Garvatec.Monitor.AddIn.GlobalAddIn> addInCollection = m_Publisher.Context.AddInManager.GetAddIns();

            foreach (Garvatec.Monitor.AddIn.GlobalAddIn addIn in addInCollection)
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Events.Dispatcher.Calculated Values", "Processing Reload " + addIn.Name + " AddIn Configuration Request", "Repository Id: {0}\r\nEvent Id: {1}\r\nEntry Timestamp: {2}", queuedEvent.RepositoryId, queuedEvent.Identity, queuedEvent.EntryDateTime);

                try
                {
                    // Each reload is isolated so one failing add-in does not stop the others from
                    // reloading.
                    addIn.ReloadConfiguration();
                }
                catch (Exception ex)
                {
                    // The error is queued rather than written synchronously, and the loop goes on
                    // with the next add-in.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to Reload " + addIn.Name + " AddIn Configuration Due to " + ex.GetType(), "Add In: {0}\r\nException: {1}", addIn.Name, ex.Message);
                }
            }
        }

        #endregion Private Methods
    }
}
