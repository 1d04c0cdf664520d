using System;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Represents the extensions for a repository that have been loaded in this instance of Loupe.
    /// </summary>
    public class RepositoryAddInManager : IDisposable
    {
        /// <summary>
        /// The application-wide manager that supplies the global add-ins this class wraps for one
        /// repository. It is also used to display sessions.
        /// </summary>
        private readonly AddInManager m_AddInManager;
        private readonly Garvatec.Analyst.AddIn.IRepository m_Repository;
        private readonly object m_Lock = new object();
        /// <summary>
        /// Add-in names are compared without regard to case, so two add-ins whose names differ only
        /// in case collide on Add and throw during loading.
        /// </summary>
        private readonly Dictionary<string, RepositoryAddIn> m_LoadedRepositoryAddIns = new Dictionary<string, RepositoryAddIn>(StringComparer.OrdinalIgnoreCase);
        private readonly LoadedExtensionCollection<SessionAnalyzerExtension, Garvatec.Analyst.AddIn.ISessionAnalyzer> m_SessionAnalyzerExtensions = new LoadedExtensionCollection<SessionAnalyzerExtension, Garvatec.Analyst.AddIn.ISessionAnalyzer>();
        private readonly LoadedExtensionCollection<SessionCommandExtension, Garvatec.Analyst.AddIn.ISessionCommand> m_SessionCommandExtensions=new LoadedExtensionCollection<SessionCommandExtension, Garvatec.Analyst.AddIn.ISessionCommand>();
        private readonly LoadedExtensionCollection<RepositorySummaryViewExtension, Garvatec.Analyst.AddIn.IRepositorySummaryView> m_RepositorySummaryViewExtensions=new LoadedExtensionCollection<RepositorySummaryViewExtension, Garvatec.Analyst.AddIn.IRepositorySummaryView>();
        private readonly LoadedExtensionCollection<SessionSummaryViewExtension, Garvatec.Analyst.AddIn.ISessionSummaryView> m_SessionSummaryViewExtensions = new LoadedExtensionCollection<SessionSummaryViewExtension, Garvatec.Analyst.AddIn.ISessionSummaryView>();
        /// <summary>
        /// Keyed by session Id, so every caller asking for the same session gets the same manager
        /// until DisposeSessionManager removes it.
        /// </summary>
        private readonly Dictionary<Guid, SessionAddInManager> m_LoadedSessionManagers=new Dictionary<Guid, SessionAddInManager>();
        private SessionCommandManager m_SessionCommandManager;
        /// <summary>
        /// Set only after LoadAddIns has walked every global add-in. An add-in that fails to load
        /// is not retried, because loading happens only once.
        /// </summary>
        private bool m_IsLoaded;
        private bool m_Disposed;

        /// <summary>
        /// Nothing is loaded here. Add-ins are wrapped on first use through EnsureLoaded, so
        /// creating a manager costs nothing until extensions are asked for.
        /// </summary>
        internal RepositoryAddInManager(AddInManager addInManager, Garvatec.Analyst.AddIn.IRepository repository)
        {
            m_AddInManager = addInManager;
            m_Repository = repository;
        }

        /// <summary>
        /// The repository this manager is working against.
        /// </summary>
        public Garvatec.Analyst.AddIn.IRepository Repository
        {
            get { return m_Repository; }
        }

        /// <summary>
        /// Determines whether this manager is for the specified repository instance.
        /// </summary>
        /// <param name="repository">The repository instance to compare this managers repository to.</param>
        /// <returns>True if the repository object represents the same instance.</returns>
        public bool IsRepository(Garvatec.Analyst.AddIn.IRepository repository)
        {
            // Compares references, not identity or paths. Two different objects for the same
            // underlying repository count as different repositories.
            return object.ReferenceEquals(m_Repository, repository);
        }

        /// <summary>
        /// The add-in manager for the application.
        /// </summary>
        public AddInManager AddInManager
        {
            get { return m_AddInManager; }
        }

        /// <summary>
        /// Displays the Session Summary Viewer for the specified session ID.
        /// </summary>
        /// <param name="sessionId">The sessionId to display.</param>
        public void SessionDisplay(Guid sessionId)
        {
            m_AddInManager.SessionDisplay(m_Repository, sessionId);
        }

        #region Session Analyzers

        /// <summary>
        /// Determines whether the repository has any session analyzers.
        /// </summary>
        public bool HaveSessionAnalyzers
        {
            get
            {
                // Reads Count outside m_Lock. EnsureLoaded takes the lock itself, but the count
                // can still change if Dispose runs at the same moment.
                EnsureLoaded();
                return (m_SessionAnalyzerExtensions.Count > 0);
            }
        }

        /// <summary>
        /// Gets a collection of session analyzers loaded for the repository.
        /// </summary>
        /// <returns></returns>
        public IList<SessionAnalyzerExtension> GetSessionAnalyzers()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // Returning an array means that later changes to the live collection, such as
                // clearing it on Dispose, do not affect a list the caller is iterating.
                return m_SessionAnalyzerExtensions.ToArray(); //we want a copy of it to protect against add-ins dynamically disabling themselves
            }
        }

        #endregion Session Analyzers

        #region Add-Ins

        /// <summary>
        /// Gets a collection of all add-ins that have been loaded from the common repository.
        /// </summary>
        /// <returns></returns>
        public IList<RepositoryAddIn> GetLoadedAddIns()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // A fresh list snapshot, taken under the lock so it cannot see a half-built
                // dictionary.
                return new List<RepositoryAddIn>(m_LoadedRepositoryAddIns.Values);
            }
        }

        #endregion Add-Ins

        #region Repository Summary Views

        /// <summary>
        /// Determines whether the repository has any session summary views.
        /// </summary>
        public bool HaveRepositorySummaryViews
        {
            get
            {
                EnsureLoaded();
                return (m_RepositorySummaryViewExtensions.Count > 0);
            }
        }

        /// <summary>
        /// Gets a collection of repository summary views loaded for the repository.
        /// </summary>
        /// <returns></returns>
        public IList<RepositorySummaryViewExtension> GetRepositorySummaryViews()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                return m_RepositorySummaryViewExtensions.ToArray(); //we want a copy of it to protect against add-ins dynamically disabling themselves
            }
        }

        #endregion Repository Summary Views

        #region Session Summary Views (our Data Views)

        /// <summary>
        /// Determines whether the repository has any session summary views.
        /// </summary>
        public bool HaveSessionSummaryViews
        {
            get
            {
                EnsureLoaded();
                return (m_SessionSummaryViewExtensions.Count > 0);
            }
        }

        /// <summary>
        /// Gets a collection of session summary views loaded for the repository.
        /// </summary>
        /// <returns></returns>
        public IList<SessionSummaryViewExtension> GetSessionSummaryViews()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                return m_SessionSummaryViewExtensions.ToArray(); //we want a copy of it to protect against add-ins dynamically disabling themselves
            }
        }

        #endregion Session Summary Views (our Data Views)

        #region Session Commands

        /// <summary>
        /// Determines whether the repository has any session commands.
        /// </summary>
        public bool HaveSessionCommands
        {
            get
            {
                EnsureLoaded();
                return (m_SessionCommandExtensions.Count > 0);
            }
        }

        /// <summary>
        /// Manager for the session commands for this session
        /// </summary>
        public SessionCommandManager SessionCommands
        {
            get
            {
                lock (m_Lock)
                {
                    // Created lazily under the lock so concurrent callers share one instance.
                    // Dispose sets it back to null, and a later read would create a new one.
                    if (m_SessionCommandManager == null)
                        m_SessionCommandManager = new SessionCommandManager(this);
                    return m_SessionCommandManager;
                }
            }
        }

        #endregion Session Commands

        #region Session Managers

        /// <summary>
        /// Gets or creates the session manager for a specific session in the repository.
        /// </summary>
        /// <param name="session">The session to get the manager for.</param>
        /// <param name="state">The state to pass into the session controller for this session.</param>
        /// <returns>Existing session manager or one that was just created.</returns>
        public SessionAddInManager GetSessionManager(ISession session, Object state)
        {
            SessionAddInManager manager;

            lock (m_Lock)
            {
                // The session's Id is the key, so a null session throws here before anything is
                // created.
                m_LoadedSessionManagers.TryGetValue(session.Id, out manager);

                //If we don't have one yet, create one...
                if (manager == null)
                {
                    // The state is used only when the manager is first created. Later calls for
                    // the same session return the existing manager and ignore their state
                    // argument.
                    manager = new SessionAddInManager(this, session, state);
                    m_LoadedSessionManagers.Add(session.Id, manager);
                }
            }

            return manager;
        }

        /// <summary>
        /// Disposes a session manager for a specific session in the repository (if any).
        /// </summary>
        /// <param name="session">The session to dispose the manager for.</param>
        public void DisposeSessionManager(ISession session)
        {
            SessionAddInManager manager;

            lock (m_Lock)
            {
                m_LoadedSessionManagers.TryGetValue(session.Id, out manager);

                //If we do have one, dispose it...
                if (manager != null)
                {
                    // A failing session manager is logged instead of rethrown, so it is still
                    // removed from the dictionary and a later GetSessionManager creates a fresh
                    // one.
                    try
                    {
                        manager.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose a loaded Session Add In Manager", "While attempting to dispose a session add in manager an exception was thrown.  Some resources may not be cleaned up until the process exists.\r\nException: {0}", ex.Message);
                    }
                    // Removed even when Dispose threw, so a broken manager is never handed out
                    // again.
                    m_LoadedSessionManagers.Remove(session.Id);
                }
            }
        }

        #endregion Session Managers
        
        /// <summary>
        /// Loading runs inside the lock, so two threads that both see m_IsLoaded as false cannot
        /// load the add-ins twice. The lock is reentrant, so calls from methods that already hold
        /// m_Lock are fine.
        /// </summary>
        private void EnsureLoaded()
        {
            lock (m_Lock)
            {
                if (m_IsLoaded) 
                    return;

                LoadAddIns();
            }
        }

        /// <summary>
        /// Must be called with m_Lock held, which EnsureLoaded does. Each global add-in and each
        /// extension is guarded on its own, so one failure skips only that piece and the rest still
        /// load.
        /// </summary>
        private void LoadAddIns()
        {
            IList<GlobalAddIn> globalAddIns = m_AddInManager.GetLoadedAddIns();

            //now go through each add in and wrap it if the app is supported
            foreach (GlobalAddIn globalAddIn in globalAddIns)
            {
                //it's possible that we don't recognize the operating system or that something about the add-in won't load.
                //don't prevent loading on other types of errors - although they may have not displayed during the add-in's startup because they aren't in a context that can.
                RepositoryAddIn addIn = null;
                try
                {
                    // A constructor exception leaves addIn null, which skips all of this add-in's
                    // extensions below.
                    addIn = new RepositoryAddIn(globalAddIn, m_Repository);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load part of an addin", "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", globalAddIn.AddInType.FullName, ex.Message, "repository");
                }

                // Add-ins that build but report IsValid false are dropped silently, without a log
                // entry.
                if (addIn != null && addIn.IsValid)
                {
                    // Registered before its extensions, so an add-in whose every extension fails
                    // is still listed by GetLoadedAddIns and still disposed.
                    m_LoadedRepositoryAddIns.Add(addIn.Name, addIn);

                    //now load all of the exposed interquancy addins

                    //Session Analyzers
                    foreach (RegisteredExtensionType<Analyst.AddIn.ISessionAnalyzer> registeredType in globalAddIn.RegisteredSessionAnalyzers)
                    {
                        try
                        {
                            // Each extension is wrapped separately, so one bad registration does
                            // not stop its siblings or the other extension kinds from loading.
                            m_SessionAnalyzerExtensions.Add(new SessionAnalyzerExtension(registeredType, addIn));
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load part of an addin", "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", registeredType.AddInType.FullName, ex.Message, "Session Analyzer");
                        }
                    }
                    
                    //Session commands
                    foreach (RegisteredExtensionType<Analyst.AddIn.ISessionCommand> registeredType in globalAddIn.RegisteredSessionCommands)
                    {
                        try
                        {
                            m_SessionCommandExtensions.Add(new SessionCommandExtension(registeredType, addIn));
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load part of an addin", "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", registeredType.AddInType.FullName, ex.Message, "Session Command");
                        }
                    }
                    
                    //Repository Summary Views
                    foreach (RegisteredExtensionViewType<Analyst.AddIn.IRepositorySummaryView> registeredType in globalAddIn.RegisteredRepositorySummaryViews)
                    {
                        try
                        {
                            m_RepositorySummaryViewExtensions.Add(new RepositorySummaryViewExtension(registeredType, addIn));
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load part of an addin", "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", registeredType.AddInType.FullName, ex.Message, "Repository Summary View");
                        }
                    }
                    
                    //Session Summary Views
                    foreach (RegisteredExtensionViewType<Analyst.AddIn.ISessionSummaryView> registeredType in globalAddIn.RegisteredSessionSummaryViews)
                    {
                        try
                        {
                            m_SessionSummaryViewExtensions.Add(new SessionSummaryViewExtension(registeredType, addIn));
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load part of an addin", "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", registeredType.AddInType.FullName, ex.Message, "Session Summary View");
                        }
                    }
                }
            }

            // Set even if every add-in failed. An empty result is final, and the Have properties
            // then report false.
            m_IsLoaded = true;
        }

        /// <summary>
        /// Dispose of a repository add in manager and clean up all of it's resources.
        /// </summary>
        public void Dispose()
        {
            // Once m_Disposed is set, further calls do nothing. The collections are cleared, but
            // m_IsLoaded stays true, so later getters return empty results instead of reloading.
            lock(m_Lock)
            {
                if(!m_Disposed)
                {
                    m_Disposed = true;

                    //now unload all the extensions, but that means we need to call dispose on them
                    foreach (SessionSummaryViewExtension extension in m_SessionSummaryViewExtensions)
                    {
                        try
                        {
                            extension.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose session summary view", "While disposing the view an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);
                        }
                    }
                    // Cleared even if some disposals threw, so no failed extension can be handed
                    // out afterward.
                    m_SessionSummaryViewExtensions.Clear();
                
                    foreach (RepositorySummaryViewExtension extension in m_RepositorySummaryViewExtensions)
                    {
                        try
                        {
                            extension.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose repository summary view", "While disposing the view an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);
                        }
                    }
                    m_RepositorySummaryViewExtensions.Clear();

                    foreach (SessionCommandExtension extension in m_SessionCommandExtensions)
                    {
                        try
                        {
                            extension.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose session command", "While disposing the command an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);
                        }
                    }
                    m_SessionCommandExtensions.Clear();

                    foreach (SessionAnalyzerExtension extension in m_SessionAnalyzerExtensions)
                    {
                        try
                        {
                            extension.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose session analyzer", "While disposing the analyzer an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);
                        }
                    }
                    m_SessionAnalyzerExtensions.Clear();

                    // Session managers in m_LoadedSessionManagers are not disposed here. Each one
                    // must be released through DisposeSessionManager.
                    foreach (RepositoryAddIn addIn in m_LoadedRepositoryAddIns.Values)
                    {
                        try
                        {
                            addIn.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose Repository Add In", "While disposing the addin an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);
                        }
                    }
                    m_LoadedRepositoryAddIns.Clear();

                    //clear the session command manager
                    m_SessionCommandManager = null;

                    //we won't need to call the finalizer now.
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// The collection of loaded session commands for this Repository.
        /// </summary>
        internal IList<SessionCommandExtension> GetSessionCommands()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                return m_SessionCommandExtensions.ToArray(); //we want a copy of it to protect against add-ins dynamically disabling themselves
            }
        }

    }
}
