using System;

using Garvatec.Analyst.AddIn;


namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Encapsulates repository-specific add in functionality for IRepositoryAddIn instances.  These are the same interface regardless of location
    /// (global or session) but we need location-specific implementations.
    /// </summary>
    public class RepositoryAddIn : IRepositoryAddInContext, IAddInContext, IDisposable
    {
        private readonly GlobalAddIn m_AddIn;
        private IRepository m_Repository;
        private bool m_IsDisposed;
        private readonly object m_Lock = new object();

        /// <summary>
        /// Creates a new repository add in instance wrapping the specified global add in
        /// </summary>
        public RepositoryAddIn(GlobalAddIn addIn, IRepository repository)
        {
            // Fields are assigned before the null checks, but the constructor throws, so no caller
            // receives a half-built instance.
            m_AddIn = addIn;
            m_Repository = repository;

            if (addIn == null)
                throw new ArgumentNullException("addIn");

            if (repository == null)
                throw new ArgumentNullException("repository");
        }

        /// <summary>
        /// The type providing this add in functionality
        /// </summary>
        public Type AddInType
        {
            get { return m_AddIn.AddInType; }
        }

        /// <summary>
        /// The unique name for this extension
        /// </summary>
        public string Name
        {
            get { return m_AddIn.Name; }
        }

        /// <summary>
        /// True if this extension is valid
        /// </summary>
        public bool IsValid
        {
            // Always reports valid, even after Dispose.
            get { return true; }
        }

        /// <summary>
        /// The global add in context hosting this service
        /// </summary>
        public GlobalAddIn AddIn
        {
            get { return m_AddIn;  }
        }

        /// <summary>
        /// Disposes this repository instance
        /// </summary>
        public void Dispose()
        {
            // Repeated Dispose calls are no-ops.
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
                // Only the reference is cleared; the repository itself is not disposed here, and
                // it is null for any later use.
                m_Repository = null;
                GC.SuppressFinalize(this);
            }
        }


        /// <summary>
        /// Context members forward to the owning global add in, so this object adds only repository
        /// scope.
        /// </summary>
        GarvatecEnvironment IAddInContext.Environment
        {
            get { return ((IAddInContext)m_AddIn).Environment; }
        }

        bool IAddInContext.IsUserInterfaceSupported
        {
            get { return ((IAddInContext)m_AddIn).IsUserInterfaceSupported; }
        }

        bool IAddInContext.IsServerConfigured
        {
            get { return ((IAddInContext)m_AddIn).IsServerConfigured; }
        }

        bool IAddInContext.IsServerAvailable
        {
            get { return ((IAddInContext)m_AddIn).IsServerAvailable; }
        }

        ILog IAddInContext.Log
        {
            get { return ((IAddInContext)m_AddIn).Log; }
        }

        IRepository IAddInContext.CommonRepository
        {
            get { return ((IAddInContext)m_AddIn).CommonRepository; }
        }

        IAddInConfiguration IAddInContext.Configuration
        {
            get { return ((IAddInContext)m_AddIn).Configuration; }
        }

        IAddInController IAddInContext.Controller
        {
            get { return ((IAddInContext) m_AddIn).Controller; }
        }

        /// <summary>
        /// Opens the repository summary view.
        /// </summary>
        /// <param name="state">State data that can be passed to the requesting window.  Must be MBSerializable.</param>
        public void DisplayRepositorySummary(object state)
        {
            ((IAddInContext)m_AddIn).DisplayRepositorySummary(state);
        }

        /// <summary>
        /// Opens the summary view for the specified session in the specified repository.
        /// </summary>
        /// <param name="repository">The repository instance to get the session from.</param>
        /// <param name="sessionId">The identifier of the session to display.</param>
        /// <param name="state">State data that can be passed to the requesting window.  Must be MBSerializable.</param>
        void IAddInContext.DisplaySession(IRepository repository, Guid sessionId, object state)
        {
            ((IAddInContext)m_AddIn).DisplaySession(repository, sessionId, state);
        }

        /// <summary>
        /// Uses this add in's own repository, which is null after Dispose.
        /// </summary>
        void IRepositoryAddInContext.DisplaySession(Guid sessionId, object state)
        {
            ((IAddInContext)m_AddIn).DisplaySession(m_Repository, sessionId, state);
        }

        /// <summary>
        /// Indicates we are supposed to open the add-in configuration dialog
        /// </summary>
        void IAddInContext.EditConfiguration()
        {
            ((IAddInContext)m_AddIn).EditConfiguration();
        }

        /// <summary>
        /// The repository this add in is managing access to.  The content will depend on the context.
        /// </summary>
        IRepository IRepositoryAddInContext.Repository
        {
            // Returns null once this instance has been disposed.
            get { return m_Repository; }
        }


    }
}
