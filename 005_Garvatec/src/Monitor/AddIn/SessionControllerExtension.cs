using System;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A wrapper for a session controller extension that manages loading and unloading the extension and disposing the extension
    /// when its container is disposed.
    /// </summary>
    public class SessionControllerExtension : LoadedExtension<ISessionController>
    {
        private readonly ISessionAddInContext m_SessionAddInContext; //the manager for the addin this extension wrapper is loaded under.
        private readonly ISession m_Session;
        private readonly object m_State;

        /// <summary>
        /// Create a new extension wrapper
        /// </summary>
        /// <param name="registeredType"> </param>
        /// <param name="sessionAddInContext">The addin this wrapper is part of.</param>
        /// <param name="session">The session for this addin.</param>
        /// <param name="state">The state for this addin.</param>
        public SessionControllerExtension(RegisteredExtensionType<ISessionController> registeredType, ISessionAddInContext sessionAddInContext, ISession session, object state)
            : base(registeredType)
        {
            m_SessionAddInContext = sessionAddInContext;
            m_Session = session;
            m_State = state;
        }

        /// <inheritdoc />
        protected override void OnInitialize(ISessionController newExtension)
        {
            // Initialize is called before Open, so the controller has its context and session
            // before it receives the state.
            newExtension.Initialize(m_SessionAddInContext, m_Session);
            newExtension.Open(m_State);
        }

        /// <inheritdoc />
        protected override void OnConfigurationChanged(object sender, EventArgs args)
        {
            try
            {
                // Extension is read without a null check, unlike the command wrapper.
                Extension.ConfigurationChanged();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update", "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Session Controller", Name, ex.Message);
            }
        }
    }
}
