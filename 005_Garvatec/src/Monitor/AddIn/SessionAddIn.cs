using System;
using System.Threading;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A session add-in that provides wrappers around all of the externally visible methods.
    /// </summary>
    public class SessionAddIn : ISessionAddInContext, IRepositoryAddInContext, IAddInContext, IDisposable
    {
        private readonly RepositoryAddIn m_AddIn;
        private readonly RegisteredExtensionType<ISessionController> m_RegisteredController;
        private readonly ISession m_Session;
        private readonly Object m_State;
        private readonly object m_Lock = new object();
        private SessionControllerExtension m_SessionController;
        private bool m_IsDisposed;
        private bool m_IsLoaded;
        private bool m_LoadFailed;

        /// <summary>
        /// Initializes the add-in and creates and protects all of the supported addins.
        /// </summary>
        /// <param name="addIn">The repository add-in.</param>
        /// <param name="session">The session add-in the controller refers to.</param>
        /// <param name="sessionController">The session controller for this session.  May be null.</param>
        /// <param name="state">Initial state for this session, can't be null - use empty instead.</param>
        public SessionAddIn(RepositoryAddIn addIn, ISession session, RegisteredExtensionType<ISessionController> sessionController, Object state)
        {
            if (addIn == null)
                throw new ArgumentNullException("addIn");
            if (session == null)
                throw new ArgumentNullException("session");
            //sessionController may be null

            m_AddIn = addIn;
            // Stored as given. The state is passed to the session controller only when loading
            // happens.
            m_State = state;
            // The controller type is optional. When it is null, loading succeeds with no
            // controller.
            m_RegisteredController = sessionController;
            m_Session = session;
        }

        /// <summary>
        /// The type for the add-in as provided by the underlying Global add-in.
        /// </summary>
        public Type AddInType
        {
            get { return m_AddIn.AddInType; }
        }

        /// <summary>
        /// The name of the add-in.
        /// </summary>
        public string Name
        {
            get { return m_AddIn.Name; }
        }

        /// <summary>
        /// Whether this session is valid - if at least some of the add-in loaded.
        /// </summary>
        public bool IsValid
        {
            get
            {
                lock (m_Lock)
                {
                    EnsureLoaded();
                    // Reading IsValid is what triggers loading. After a failed load, or after
                    // Dispose, it stays false.
                    return (m_IsLoaded && (!m_IsDisposed) && (!m_LoadFailed));
                }
            }
        }

        #region ISessionAddInContext Implementation

        /// <summary>
        /// The environment supported by this component.
        /// </summary>
        GarvatecEnvironment IAddInContext.Environment
        {
            get { return ((IAddInContext)m_AddIn).Environment; }
        }

        /// <summary>
        /// Whether this component supports the user interface.
        /// </summary>
        bool IAddInContext.IsUserInterfaceSupported
        {
            get { return ((IAddInContext)m_AddIn).IsUserInterfaceSupported; }
        }

        /// <summary>
        /// Whether this component is a server component and a server is configured.  It may or may not be available - check IsServerAvailable.
        /// </summary>
        bool IAddInContext.IsServerConfigured
        {
            get { return ((IAddInContext)m_AddIn).IsServerConfigured; }
        }

        /// <summary>
        /// Whether the component is a server component and currently has a remote server available.
        /// </summary>
        bool IAddInContext.IsServerAvailable
        {
            get { return ((IAddInContext)m_AddIn).IsServerAvailable; }
        }

        /// <summary>
        /// Provides access to the logging subsystem for adding in logging to your session controller.
        /// </summary>
        ILog IAddInContext.Log
        {
            get { return ((IAddInContext)m_AddIn).Log; }
        }

        /// <summary>
        /// Gets the "common" repository (not  a session repository).
        /// </summary>
        IRepository IAddInContext.CommonRepository
        {
            get { return ((IAddInContext)m_AddIn).CommonRepository; }
        }

        /// <summary>
        /// Provides access to configuration data for this specific add-in for temporary settings.
        /// </summary>
        IAddInConfiguration IAddInContext.Configuration
        {
            get { return ((IAddInContext)m_AddIn).Configuration; }
        }

        /// <summary>
        /// The controller for this add-in.
        /// </summary>
        IAddInController IAddInContext.Controller
        {
            get { return ((IAddInContext)m_AddIn).Controller; }
        }

        /// <summary>
        /// Displays the repository summary screen.
        /// </summary>
        void IAddInContext.DisplayRepositorySummary(object state)
        {
            ((IAddInContext)m_AddIn).DisplayRepositorySummary(state);
        }

        /// <summary>
        /// Displays the specified session in the session summary screen.
        /// </summary>
        void IAddInContext.DisplaySession(IRepository repository, Guid sessionId, object state)
        {
            ((IAddInContext)m_AddIn).DisplaySession(repository, sessionId, state);
        }

        /// <summary>
        /// Displays the specified session in the session summary screen.
        /// </summary>
        /// <param name="sessionId">The ID for the session to be displayed.</param>
        /// <param name="state">The initial state for the session, if any.</param>
        void IRepositoryAddInContext.DisplaySession(Guid sessionId, object state)
        {
            ((IRepositoryAddInContext)m_AddIn).DisplaySession(sessionId, state);
        }

        /// <summary>
        /// Starts the Loupe configuration editor.
        /// </summary>
        void IAddInContext.EditConfiguration()
        {
            ((IAddInContext)m_AddIn).EditConfiguration();
        }

        /// <summary>
        /// This add-in component's repository structure.  Session components all run from the scope of their session repository and all of the repository's parents.
        /// </summary>
        IRepository IRepositoryAddInContext.Repository
        {
            get { return ((IRepositoryAddInContext)m_AddIn).Repository; }
        }

        /// <summary>
        /// The session this add-in component is running in the context of.
        /// </summary>
       ISession ISessionAddInContext.Session
        {
            get { return m_Session; }
        }

        /// <summary>
        /// A session controller that lets you initialize it and ask it for configuration information.
        /// </summary>
        ISessionController ISessionAddInContext.SessionController
        {
            // This getter does not call EnsureLoaded. It returns null until something else, such
            // as IsValid, has caused loading.
            get
            {
                //this call implicitly loads it as needed - only load it when our session's add-ins are being loaded.
                if (m_SessionController == null)
                    return null; 
                
                // Extension belongs to SessionControllerExtension. This getter only forwards it.
                return m_SessionController.Extension;
            }
        }
        #endregion

        /// <summary>
        /// Dispose of a session add in and clean up all of it's resources.
        /// </summary>
        public void Dispose()
        {
            lock (m_Lock)
            {
                if (!m_IsDisposed)
                {
                    m_IsDisposed = true;

                    // The controller is cleared even if its Dispose throws, so a later call cannot
                    // dispose it a second time.
                    if (m_SessionController != null)
                    {
                        try
                        {
                            m_SessionController.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose session controller", "While disposing the controller an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);
                        }

                        m_SessionController = null;
                    }

                    //now that we've finalized, we don't need to be on the runtime finalizer list.
                    GC.SuppressFinalize(this);
                }
            }
        }

        private void EnsureLoaded()
        {
            lock (m_Lock)
            {
                // A failed load is final: m_LoadFailed stops any retry, and no exception reaches
                // the caller.
                if (m_IsLoaded || m_LoadFailed) 
                    return;

                //load this thing on demand
                LoadAddIns();
            }
        }

        private void LoadAddIns()
        {
            lock (m_Lock)
            {
                m_LoadFailed = false;

                //load the session controller
                if (m_RegisteredController != null)
                {
                    try
                    {
                        m_SessionController = new SessionControllerExtension(m_RegisteredController, this, m_Session, m_State);
                        // Construction and Initialize share one try block, so a failure in either
                        // one marks the load as failed.
                        m_SessionController.Initialize();
                    }
                    catch (Exception ex)
                    {
                        // Marking the object disposed on failure keeps IsValid false even if
                        // m_LoadFailed were reset. Dispose then skips cleanup, which leaves a
                        // half-built controller without a Dispose call.
                        m_IsDisposed = true;
                        m_LoadFailed = true;
                        Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load session addin", "While starting a session controller addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", m_RegisteredController.AddInType.FullName, ex.Message);
                    }
                }

                // A load that fails sets m_LoadFailed and never sets m_IsLoaded, so the two flags
                // are never true together.
                m_IsLoaded = !m_LoadFailed;
            }
        }




    }
}
