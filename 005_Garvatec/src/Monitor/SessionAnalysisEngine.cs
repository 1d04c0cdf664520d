namespace Garvatec.Monitor {
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Threading;
    using Analyst.Data;
    using Data;
    using Monitor.AddIn;

    /// <summary>
    /// The engine that performs session analysis.
    /// </summary>
    public class SessionAnalysisEngine : IRepositoryAnalysisEngine {
        /// <summary>
        /// Sessions with more messages than this, once fully loaded, trigger a forced collection
        /// after analysis.
        /// </summary>
        private const Int32 LargeSessionMessageCount = 100000;
        private readonly IRepositoryAnalysisDataProvider m_Repository;
        private readonly RepositoryAddInManager m_AddInManager;
        private readonly Object m_Lock = new Object();
        private Boolean m_AllowBackgroundAnalysis;
        private Thread m_AnalysisThread;
        /// <summary>
        /// Starts true so the first EnsureAnalysisThreadRunning creates the thread; it returns to
        /// true whenever the thread exits, which lets a later Start spawn a replacement.
        /// </summary>
        private Boolean m_AnalysisThreadFailed = true; //it's failed from its perspective because it doesn't exist yet.
        private Boolean m_ForceAnalysisCheck;
        /// <summary>
        /// Volatile so State can be read without taking m_Lock while the analysis thread writes it.
        /// </summary>
        private volatile RepositoryAnalysisEngineState m_EngineState;
        private DateTimeOffset m_LastAnalysisCheck = DateTimeOffset.MinValue;
        private TimeSpan m_AnalysisBackgroundCheckInterval = new TimeSpan(0, 5, 0);

        public event RepositoryAnalysisProgressEventHandler AnalysisProgress;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionAnalysisEngine"/> class.
        /// </summary>
        public SessionAnalysisEngine(Repository repository, RepositoryAddInManager addInManager) {
            m_Repository = repository;
            m_AddInManager = addInManager;
            m_EngineState = RepositoryAnalysisEngineState.Stopped;

            // hook in the session analysis provider
            repository.AnalysisEngine = this;
        }

        public void Start() {
            lock (m_Lock) {
                // A repeated Start is a no-op; this flag is never cleared in this class, so once
                // set, Start cannot restart a thread that has died.
                if (m_AllowBackgroundAnalysis) {
                    return; //nothing more we need to do here.
                }

                m_AllowBackgroundAnalysis = true;
                EnsureAnalysisThreadRunning();
                Monitor.PulseAll(m_Lock); //in case we're in the middle of sleeping
            }
        }

        public TimeSpan BackgroundCheckInterval {
            get {
                TimeSpan interval;

                lock (m_Lock) {
                    // Even a read wakes the poller so it recomputes its wake time against the
                    // current interval.
                    Monitor.PulseAll(m_Lock);   //wake up our poller if it's sleeping, since we may need to reset our interval.
                    interval = m_AnalysisBackgroundCheckInterval;
                }

                return interval;
            }

            set {
                lock (m_Lock) {
                    m_AnalysisBackgroundCheckInterval = value;
                    Monitor.PulseAll(m_Lock);   //wake up our poller if it's sleeping, since we may need to reset our interval.                    
                }
            }
        }

        /// <summary>
        /// Only sets the flag; the waiting poller notices it within about a second because its Wait
        /// times out every 1000 ms.
        /// </summary>
        public void CheckForSessions() {
            lock (m_Lock) {
                m_ForceAnalysisCheck = true;
            }
        }

        public RepositoryAnalysisEngineState State {
            get {
                return m_EngineState;
            }
        }

        protected virtual void OnAnalysisProgress(RepositoryAnalysisEngineState state, Int32 sessionsRemaining) {
            // The state is recorded before subscribers run, so a subscriber that throws cannot
            // stop the state from changing.
            m_EngineState = state;

            RepositoryAnalysisProgressEventHandler analysisProgressEvent = AnalysisProgress;
            if (analysisProgressEvent != null) {
                try {
                    analysisProgressEvent(this, new RepositoryAnalysisProgressEventArgs(state, sessionsRemaining));
                }
                catch (Exception ex) {
                    // A subscriber's exception is logged and swallowed so one bad handler cannot
                    // end the analysis thread.
                    if (!Log.SilentMode) {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Analysis", "Exception while Sending Analysis Progress Event", "While raising the analysis progress event to report the engine state {0} with {1} sessions remaining an exception was thrown.  Processing will continue.\r\nException ({2}):\r\n{3}", state, sessionsRemaining, ex.GetType().FullName, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a thread running to handle session analysis
        /// </summary>
        private void EnsureAnalysisThreadRunning() {
            if (!Log.SilentMode) {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "Enabling Background Session Analysis", "The background processing thread will be created in a moment and will start checking for work.");
            }

            lock (m_Lock) {
                if (m_AnalysisThreadFailed) {
                    //need to start the analysis thread.
                    m_AnalysisThreadFailed = false;
                    m_AnalysisThread = new Thread(AnalysisMain);
                    m_AnalysisThread.Name = "Loupe Session Analysis";
                    // TrySetApartmentState is used so an apartment that cannot be set does not
                    // throw before the thread starts.
                    m_AnalysisThread.TrySetApartmentState(ApartmentState.MTA);
                    // A background thread does not keep the process alive on shutdown.
                    m_AnalysisThread.IsBackground = true;
                    m_AnalysisThread.Priority = ThreadPriority.BelowNormal;
                    m_AnalysisThread.Start();
                }

                Monitor.PulseAll(m_Lock);
            }
        }

        /// <summary>
        /// Notes that this thread is the analysis checker and will hang around to analyze sessions as long as there are sessions to analyze.
        /// </summary>
        private void AnalysisMain() {
            OnAnalysisProgress(RepositoryAnalysisEngineState.Sleeping, 0);

            Int32 sessionsRemaining = 0;
            try {
                String serverName;
                Int32 loggingProcessId;

                serverName = Log.SessionSummary.HostName;
                loggingProcessId = Process.GetCurrentProcess().Id;

                //nuke any stale dequeues from sessions that we, from the previous run of this process, populated but did not complete analysis on.
                //But only do it once, otherwise we get too many false positives.
                try {
                    // A requeue failure is logged and processing continues, so stale dequeues from
                    // an earlier run may be left behind.
                    m_Repository.RequeueSessionsForAnalysis(serverName, loggingProcessId);
                }
                catch (GarvatecDatabaseException gde) {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, gde, "Loupe.Repository.Analysis", "Failed while requeuing sessions for analysis due to " + gde.GetType() + " exception.", "We will continue processing session analysis. Exception Details:\r\n{0}", gde.Message);
                }

                while (m_AllowBackgroundAnalysis) {
                    //we need to reset the explicit dequeue flag, but note that we may get set here for a new check, in which case we want to respond to it immediately.
                    lock (m_Lock) {
                        // The flag is cleared before the dequeue, so a CheckForSessions arriving
                        // during the work sets it again and skips the next sleep.
                        m_ForceAnalysisCheck = false;
                        m_LastAnalysisCheck = DateTimeOffset.Now;
                        Monitor.PulseAll(m_Lock);
                    }

                    // These stay null if the dequeue throws, and then the iteration behaves as if
                    // the queue were empty.
                    Guid? sessionFileId = null;
                    Boolean? sessionUserBlocked = null;
                    DateTime? sessionLastQueuedTime = null;
                    DataSet fragments = null;

                    try {
                        if (!Log.SilentMode) {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "Checking for Background Analysis Request", null);
                        }

                        m_Repository.DequeueSessionForAnalysis(serverName, loggingProcessId, out sessionsRemaining, out sessionFileId, out sessionUserBlocked, out sessionLastQueuedTime, out fragments);
                    }
                    catch (GarvatecDatabaseException gde) {
                        sessionsRemaining = 0;
                        if (!Log.SilentMode) {
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, gde, "Loupe.Repository.Analysis", "Failed to dequeue session for analysis due to " + gde.GetType() + " exception.", "While polling the database for sessions to analyze an exception was thrown.  We'll sleep and retry again.\r\nDetails: {0}", gde.Message);
                        }
                    }

                    if (sessionFileId != null) {
                        if (!Log.SilentMode) {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "Dequeued Background Analysis Request", "Session Id: {0}\r\nSession Waiting Since: {2}\r\nUser Blocked? {1}\r\nTotal Sessions Waiting:{3}\r\n", sessionFileId.Value, (sessionUserBlocked == null ? "(null)" : sessionUserBlocked.ToString()), (sessionLastQueuedTime == null ? "(null)" : sessionLastQueuedTime.ToString()), sessionsRemaining);
                        }

                        OnAnalysisProgress(RepositoryAnalysisEngineState.Processing, sessionsRemaining);
                        //We have a session to work on
                        PerformSessionAnalysis(sessionFileId.Value, fragments);
                    }
                    else {
                        if (!Log.SilentMode) {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "No Background Analysis Requests Found.", "We'll wait a while and check again.");
                        }

                        OnAnalysisProgress(RepositoryAnalysisEngineState.Sleeping, sessionsRemaining);
                    }

                    //sleep for a bit unless there is more work waiting.
                    lock (m_Lock) {
                        // With sessionsRemaining at 1 or more, the loop takes the next session
                        // immediately; it sleeps only once the queue is drained.
                        if ((m_ForceAnalysisCheck == false) && (sessionsRemaining < 1)) {
                            //we only bother sleeping if we didn't get a forced check AND we reached the end of the queue.
                            DateTimeOffset target = m_LastAnalysisCheck + m_AnalysisBackgroundCheckInterval;
                            while ((m_ForceAnalysisCheck == false) && (target > DateTimeOffset.Now) && (m_AllowBackgroundAnalysis)) {
                                //NOTE: We use wait with a short timeout so a forced check or a pulse is noticed promptly, unlike sleep
                                Monitor.Wait(m_Lock, 1000);
                            }
                        }
                        Monitor.PulseAll(m_Lock);
                    }
                }

                if (!Log.SilentMode) {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Analysis", "Background Analysis Thread Exiting Normally.", null);
                }
            }
            catch (Exception ex) {
                //any failure means we're going to exit this thread
                if (!Log.SilentMode) {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Analysis", "Background Analysis Thread Failed due to " + ex.GetType() + " exception.", "The background session analysis thread is about to exit because of an exception ({0}): {1}", ex.GetType().FullName, ex.Message);
                }
            }
            finally {
                // Runs on every exit, normal or not, so State ends as Stopped and
                // m_AnalysisThreadFailed lets a new thread be started.
                OnAnalysisProgress(RepositoryAnalysisEngineState.Stopped, sessionsRemaining);
                lock (m_Lock) {
                    m_AnalysisThreadFailed = true;
                    m_AnalysisThread = null;
                    Monitor.PulseAll(m_Lock); //in case someone is waiting for the thread to finish.    
                }
            }
        }

        /// <summary>
        /// Performs the analysis for the specified session and all its fragments.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fragments"></param>
        private void PerformSessionAnalysis(Guid sessionId, DataSet fragments) {
            // A missing data set, table or row all mean the session is analyzed as a single file
            // with a null fragment id.
            if (fragments == null || fragments.Tables.Count == 0 || fragments.Tables[0].Rows.Count == 0) {
                //this session has no fragments, so there's only one session file to analyze.
                PerformSessionFileAnalysis(sessionId, null);
            }
            else {
                DataTable table = fragments.Tables[0];

                foreach (DataRow row in table.Rows) {
                    // The cast throws if the column holds DBNull; the exception leaves
                    // PerformSessionAnalysis and ends the analysis thread.
                    Guid? fragmentId = (Guid?)row["Session_Fragment_Id"];
                    PerformSessionFileAnalysis(sessionId, fragmentId);
                }
            }
        }

        /// <summary>
        /// Performs analysis on an individual session file (or session fragment)
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fragmentId"></param>
        private void PerformSessionFileAnalysis(Guid sessionId, Guid? fragmentId) {
            Boolean forceGarbageCollect = false;
            try {
                Session session = m_Repository.GetSession(sessionId, fragmentId);
                SessionAnalyzer sessionAnalyzer = new SessionAnalyzer(m_Repository, m_AddInManager, session);
                sessionAnalyzer.Process();

                //now drop the session from the queue.

                try {
                    // A failed removal is only logged, so the same session may be dequeued and
                    // analyzed again.
                    m_Repository.RemoveSessionAnalysisQueue(sessionId, fragmentId);
                }
                catch (Exception ex) {
                    if (!Log.SilentMode) {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Analysis", "Unable to remove session from session analysis queue", "While attempting to remove the session analysis queue record for the completed session analysis, an exception occurred.\r\nException ({0}):\r\n{1}", ex.GetType().FullName, ex.Message);
                    }
                }

                //large sessions cause huge gobs of memory to get consumed by the message text strings - but don't release them.  We hack around it here.
                if ((sessionAnalyzer.FullDataLoaded) && (sessionAnalyzer.Session.Messages.Count > LargeSessionMessageCount)) {
                    if (!Log.SilentMode) {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Analysis", "GC Requested: Analyzed Session considered a large session and was loaded", "Id: {0}\r\nMessage Count: {1}", sessionAnalyzer.SessionId, sessionAnalyzer.Session.MessageCount);
                    }

                    forceGarbageCollect = true;
                }
            }
            catch (Exception ex) {
                if (!Log.SilentMode) {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Analysis", "Unable to complete session analysis", "There was an error while performing session analysis, so no analysis was recorded.\r\nException ({0}):\r\n{1}", ex.GetType().FullName, ex.Message);
                }

                //dequeue it anyway - we don't want to get stuck in an endless loop.
                try {
                    if (!Log.SilentMode) {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Repository.Analysis", "Dequeueing failed background analysis", "Even though the analysis was not successful, it will be dequeued to allow other analysis to be attempted.");
                    }

                    // Removal is tried even after a failed analysis so one bad session cannot
                    // block the queue forever.
                    m_Repository.RemoveSessionAnalysisQueue(sessionId, fragmentId);
                }
                catch (Exception queueException) {
                    if (!Log.SilentMode) {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, queueException, "Loupe.Repository.Analysis", "Unable to remove session from session analysis queue", "While attempting to remove the session analysis queue record for the completed session analysis, an exception occurred.\r\nException ({0}): {1}", queueException.GetType().FullName, queueException.Message);
                    }
                }

                // Only database errors trigger Repair; other failures simply drop the session from
                // the queue.
                if (ex is GarvatecDatabaseException) {
                    //it's possible that an exception thrown in the analysis has cut off updating the repository, which means that we're going to get an endless loop here with this session,
                    //so we need to  perform a bit of repair work on the repository that guarantees we can at least manage abandoned sessions.

                    if (!Log.SilentMode) {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Analysis", "Running partial session cleanup on repository", "Because we detected a database error while attempting to do a session analysis we're going to run a partial session cleanup, which will resolve the problem most times.");
                    }

                    try {
                        ((RepositoryBase)m_Repository).Repair();
                    }
                    catch (Exception repairException) {
                        if (!Log.SilentMode) {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, repairException, "Loupe.Repository.Analysis", "Unable to remove session from session analysis queue", "While attempting to remove the session analysis queue record for the completed session analysis, an exception occurred.\r\nException ({0}): {1}", repairException.GetType().FullName, repairException.Message);
                        }
                    }
                }
            }
            finally {
                if (forceGarbageCollect) {
                    // Collect, then wait for finalizers, then collect again so objects freed by
                    // finalizers are reclaimed too, before the string table is packed.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    Garvatec.StringReference.Pack(); //and get rid of any strings we're holding - since we now have bee collected.
                }
            }
        }
    }
}
