using System;
using System.Reflection;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A wrapper for creating session summary views.
    /// </summary>
    public class SessionSummaryViewExtension : LoadedExtensionView<ISessionSummaryView>
    {
        private readonly RepositoryAddIn m_RepositoryAddIn; //the addin this is part of.
        /// <summary>
        /// Set only while CreateView runs, so that OnInitialize, called from OnCreateView, can read
        /// it; it is cleared afterwards.
        /// </summary>
        private object m_BarManager;

        /// <summary>
        /// Create a new extension wrapper
        /// </summary>
        public SessionSummaryViewExtension(RegisteredExtensionViewType<ISessionSummaryView> registeredType, RepositoryAddIn repositoryAddIn)
            : base(registeredType)
        {
            m_RepositoryAddIn = repositoryAddIn;
            // Subscribed for the wrapper's whole life; no unsubscribe is shown, so the add-in
            // holds a reference to this wrapper.
            m_RepositoryAddIn.AddIn.ConfigurationChanged += AddIn_ConfigurationChanged;
        }

        /// <summary>
        /// Create a new view for this session summary extension
        /// </summary>
        /// <param name="barManager">The bar manager extension loaded for this repository addin.</param>
        /// <returns></returns>
        public ISessionSummaryView CreateView(object barManager)
        {
            // The set, create and clear sequence is not locked, so concurrent CreateView calls
            // could pass one call's bar manager to another call's view.
            m_BarManager = barManager;
            var view = OnCreateView();
            m_BarManager = null;

            return view;
        }

        /// <inheritdoc />
        protected override void OnInitialize(ISessionSummaryView newExtension)
        {
            if (m_BarManager != null)
            {
                // Set by reflection because ISessionSummaryView has no bar manager member; views
                // without a public writable BarManager property are skipped silently.
                PropertyInfo prop = newExtension.GetType().GetProperty("BarManager", BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(newExtension, m_BarManager, null);
                }
            }

            // Initialize runs after BarManager is assigned, so the view can use it during
            // initialization.
            newExtension.Initialize(m_RepositoryAddIn);
        }

        private void AddIn_ConfigurationChanged(object sender, EventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread cannot
            // null it between the check and the call.
            EventHandler handler = ConfigurationChanged;
            if (handler != null)
            {
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update", "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Session Summary View", Name, ex.Message);
                }
            }
        }

        /// <summary>
        /// Raised when the configuration of the add in this view belongs to has changed.
        /// </summary>
        public event EventHandler ConfigurationChanged;
    }
}
