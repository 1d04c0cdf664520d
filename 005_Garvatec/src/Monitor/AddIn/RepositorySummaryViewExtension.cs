using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A class that contains all externally visible members for the IRepositorySummaryView interface that don't expose add-ins that aren't protected from exceptions.
    /// </summary>
    public class RepositorySummaryViewExtension : LoadedExtensionView<Analyst.AddIn.IRepositorySummaryView>
    {
        private readonly RepositoryAddIn m_RepositoryAddIn;

        /// <summary>
        /// The event that is raised when the Loupe configuration has changed.  Implement this to make your extension aware of when the configuration changes so it can adapt, if necessary.
        /// </summary>
        public event EventHandler ConfigurationChanged;

        /// <summary>
        /// Subscribes to the add-in's configuration event straight away. Dispose must unsubscribe,
        /// or the add-in keeps this view reachable.
        /// </summary>
        public RepositorySummaryViewExtension(RegisteredExtensionViewType<Analyst.AddIn.IRepositorySummaryView> registeredType, RepositoryAddIn repositoryAddIn)
            : base(registeredType)
        {
            m_RepositoryAddIn = repositoryAddIn;

            m_RepositoryAddIn.AddIn.ConfigurationChanged += AddIn_ConfigurationChanged;
        }

        /// <summary>
        /// Create the view and initialize it.
        /// </summary>
        /// <returns></returns>
        public Analyst.AddIn.IRepositorySummaryView CreateView()
        {
            return OnCreateView();
        }

        /// <summary>
        /// Initialize the add-in, passing it the context it will run within.
        /// </summary>
        /// <param name="newExtension"></param>
        protected override void OnInitialize(Analyst.AddIn.IRepositorySummaryView newExtension)
        {
            // The view receives the repository add-in itself as its context.
            newExtension.Initialize(m_RepositoryAddIn);
        }
        
        /// <summary>
        /// Performs all defined cleanup when the add-in is being unloaded.
        /// </summary>
        /// <param name="releaseManagedResources"></param>
        protected override void Dispose(bool releaseManagedResources)
        {
            // Unsubscribing before the base dispose stops configuration events from reaching a
            // view that is being torn down.
            m_RepositoryAddIn.AddIn.ConfigurationChanged -= AddIn_ConfigurationChanged;
            base.Dispose(releaseManagedResources);
        }

        private void AddIn_ConfigurationChanged(object sender, EventArgs e)
        {
            // Copying the delegate first stops a subscriber that removes itself between the null
            // check and the call from causing a null reference.
            EventHandler eventHandler = this.ConfigurationChanged;
            if (eventHandler != null)
            {
                //notify whoever wants to know that we've changed the configuration...
                try
                {
                    // A throwing subscriber is logged, so an exception from one view does not
                    // reach the add-in raising the event.
                    eventHandler(this, e);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update", "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Repository Summary View", this.Name, ex.Message);
                }
            }
        }
    }
}
