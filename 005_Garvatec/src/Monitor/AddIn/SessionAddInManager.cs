using System;
using System.Collections.Generic;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// An add in manager globally at the session level
    /// </summary>
    public class SessionAddInManager : IDisposable
    {
        /// <summary>
        /// Creates an add-in manager to load add-ins globally for a session.
        /// </summary>
        /// <param name="addInManager"> </param>
        /// <param name="session"> </param>
        /// <param name="state"> </param>
        public SessionAddInManager(RepositoryAddInManager addInManager, ISession session, object state)
        {
            m_AddInManager = addInManager;
            m_Session = session;
            m_State = state;
        }

        /// <summary>
        /// The monitoring session associated with this repository
        /// </summary>
        public ISession Session
        {
            get
            {
                return m_Session;
            }
        }

        /// <summary>
        /// The add in manager for the repository that uses this session
        /// </summary>
        public RepositoryAddInManager RepositoryAddInManager
        {
            get
            {
                return m_AddInManager;
            }
        }

        /// <summary>
        /// Gets the loaded log message commands associated with this session.
        /// </summary>
        /// <returns></returns>
        internal IList<LogMessageCommandExtension> GetLogMessageCommands()
        {
            // A copy is taken under the lock so callers can enumerate it while other threads load
            // or dispose extensions; changes to the copy never reach the manager.
            IList<LogMessageCommandExtension> extensions;
            lock (m_Lock)
            {
                // Loading is lazy: the first caller of any accessor pays for starting every add-in
                // part for this session.
                EnsureLoaded();

                extensions = m_LogMessageCommandExtensions.ToArray();
            }

            return extensions;
        }

        /// <summary>
        /// Gets the session views registered by add-ins loaded for this session.
        /// </summary>
        /// <returns></returns>
        /// <remarks>The returned list is read-only</remarks>
        public IList<SessionViewExtension> GetSessionViews()
        {
            // Returns an array copy, which is why the result is read-only; callers see a snapshot
            // and not later additions or the clear done by Dispose.
            IList<SessionViewExtension> extensions;
            lock (m_Lock)
            {
                EnsureLoaded();

                extensions = m_SessionViewExtensions.ToArray();
            }

            return extensions;
        }

        /// <summary>
        /// True if any log message command add-ins have successfully loaded for this session
        /// </summary>
        public bool HaveLogMessageCommands
        {
            get
            {
                // Reads the count outside m_Lock, so it can race with a Dispose that is clearing
                // the collection on another thread.
                EnsureLoaded();
                return m_LogMessageCommandExtensions.Count > 0;
            }
        }

        /// <summary>
        /// A command manager for all of the commands of all of the log message commands in this repository
        /// </summary>
        public LogMessageCommandManager LogMessageCommands
        {
            get
            {
                lock (m_Lock)
                {
                    // Created once under the lock, so concurrent first readers share one command
                    // manager rather than each building their own.
                    if (m_LogMessageCommandManager == null)
                    {
                        m_LogMessageCommandManager = new LogMessageCommandManager(this);
                    }
                }

                // Returned outside the lock; this is fine because the field is only ever set once
                // from null to a value.
                return m_LogMessageCommandManager;
            }
        }

        /// <summary>
        /// Destructs the manager and all loaded add ins
        /// </summary>
        public void Dispose()
        {
            // Dispose can be called more than once; the m_Disposed flag makes every call after the
            // first do nothing.
            lock (m_Lock)
            {
                if (m_Disposed == false)
                {
                    m_Disposed = true;

                    // Views and commands are disposed before the session add-ins they were built
                    // from, so each part can still reach its add-in while shutting down.
                    foreach (SessionViewExtension sessionView in m_SessionViewExtensions)
                    {
                        // Each dispose has its own try so that one faulty add-in cannot stop the
                        // others from being released.
                        try
                        {
                            sessionView.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose session view", "While disposing the view an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);

                            //continue handling views...
                        }
                    }

                    m_SessionViewExtensions.Clear();

                    foreach (LogMessageCommandExtension commandExtension in m_LogMessageCommandExtensions)
                    {
                        try
                        {
                            commandExtension.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose log message command", "While disposing the command an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);

                            //continue handling commands...
                        }
                    }

                    m_LogMessageCommandExtensions.Clear();

                    foreach (SessionAddIn sessionAddIn in m_LoadedSessionAddIns.Values)
                    {
                        try
                        {
                            sessionAddIn.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose Session Add In", "While disposing the addin an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);

                            //continue disposing these...
                        }
                    }

                    m_LoadedSessionAddIns.Clear();

                    // No finalizer is shown here; this call only has an effect if a derived type
                    // adds one.
                    GC.SuppressFinalize(this);
                }
            }
        }

        private void EnsureLoaded()
        {
            lock (m_Lock)
            {
                // m_IsLoaded is set only after a whole pass, so an exception escaping LoadAddIns
                // leaves it false and the next call tries again.
                if (false == m_IsLoaded)
                {
                    LoadAddIns();
                }
            }
        }

        /// <summary>
        /// Loads the session level parts (controller, log message commands and session views) of every loaded repository add in.
        /// </summary>
        private void LoadAddIns()
        {
            // Taken before the lock, so add-ins loaded by the repository manager after this point
            // are not picked up once m_IsLoaded is set.
            IList<RepositoryAddIn> regAddIns = m_AddInManager.GetLoadedAddIns();
            RegisteredExtensionTypeCollection<ISessionController> sessionControllers;
            RegisteredExtensionType<ISessionController> sessionController;
            SessionAddIn sessionAddIn;

            lock (m_Lock)
            {
                foreach (RepositoryAddIn regAddIn in regAddIns)
                {
                    sessionControllers = regAddIn.AddIn.RegisteredSessionControllers;

                    //the first ISessionController is used if there is more than one.
                    sessionController = null;
                    // A null or empty controller list still creates a SessionAddIn, passing a null
                    // controller; SessionAddIn.IsValid decides whether it is kept.
                    if ((sessionControllers != null) && (sessionControllers.Count > 0))
                    {
                        sessionController = sessionControllers[0];
                    }

                    sessionAddIn = null;
                    try
                    {
                        sessionAddIn = new SessionAddIn(regAddIn, m_Session, sessionController, m_State);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load part of an addin", "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", regAddIn.AddInType.FullName, ex.Message, "Session Controller");
                        // A controller that fails to start drops the whole add-in, including its
                        // commands and views, because they are never attached.
                        continue;
                    }

                    // Only add-ins that built a valid session part go on to register commands and
                    // views.
                    if (sessionAddIn == null || sessionAddIn.IsValid == false)
                    {
                        continue;
                    }

                    // Keys are compared case-insensitively. A later add-in whose name duplicates
                    // one already loaded is released and skipped so the rest still load.
                    if (m_LoadedSessionAddIns.ContainsKey(sessionAddIn.Name))
                    {
                        try
                        {
                            sessionAddIn.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to dispose Session Add In", "While disposing the addin an exception was thrown.  Some resources may not be freed until the process exits.\r\nException: {0}", ex.Message);
                        }

                        continue;
                    }

                    m_LoadedSessionAddIns.Add(sessionAddIn.Name, sessionAddIn);

                    //successfully added the session controller (the minimum requirement), so see what else we've got.
                    foreach (RegisteredExtensionType<ILogMessageCommand> regExtension in regAddIn.AddIn.RegisteredLogMessageCommands)
                    {
                        try
                        {
                            // A failing command is logged and skipped; the add-in's other parts
                            // still load.
                            m_LogMessageCommandExtensions.Add(new LogMessageCommandExtension(regExtension, sessionAddIn));
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load part of an addin", "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", regExtension.AddInType.FullName, ex.Message, "Log Message Command");
                        }
                    }

                    foreach (RegisteredExtensionViewType<ISessionView> regExtension in regAddIn.AddIn.RegisteredSessionViews)
                    {
                        try
                        {
                            // A failing view is logged and skipped in the same way as a failing
                            // command.
                            m_SessionViewExtensions.Add(new SessionViewExtension(regExtension, sessionAddIn));
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, "Loupe.Add Ins", "Unable to load part of an addin", "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}", regExtension.AddInType.FullName, ex.Message, "Session View");
                        }
                    }
                }

                //okay, we've tried to load everything.
                m_IsLoaded = true;
            }
        }

        private readonly RepositoryAddInManager m_AddInManager;
        private readonly object m_Lock = new object();
        private readonly ISession m_Session;
        private readonly LoadedExtensionCollection<LogMessageCommandExtension, ILogMessageCommand> m_LogMessageCommandExtensions = new LoadedExtensionCollection<LogMessageCommandExtension, ILogMessageCommand>();
        private readonly LoadedExtensionCollection<SessionViewExtension, ISessionView> m_SessionViewExtensions = new LoadedExtensionCollection<SessionViewExtension, ISessionView>();
        /// <summary>
        /// Names differing only by case count as the same add-in.
        /// </summary>
        private readonly Dictionary<string, SessionAddIn> m_LoadedSessionAddIns = new Dictionary<string, SessionAddIn>(StringComparer.OrdinalIgnoreCase);
        private readonly object m_State;
        private bool m_IsLoaded;
        private LogMessageCommandManager m_LogMessageCommandManager;
        private bool m_Disposed;
    }
}
