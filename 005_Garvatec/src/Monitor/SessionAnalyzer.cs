/*
 * Analyzes one session in a single call to Process. It resets the index's analysis record for the
 * session and estimates whether the session's unloaded data fits in the memory this process may
 * use. If it fits, it groups warning-level and more severe messages into log events by hash and
 * records each event in the index. It then raises BuiltInAnalysisComplete, saves the analysis,
 * runs each add-in extension (only when memory allowed), and finally raises AnalysisComplete.
 * Handlers and extensions receive the ReadOnlySession wrapper built in the constructor, never the
 * raw Session.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Analyzes a single session, recording its log events in the repository index and running session analysis extensions.
    /// </summary>
    public class SessionAnalyzer
    {
        /// <summary>
        /// The version of the built-in analysis performed by this class.
        /// </summary>
        public static readonly Version AnalysisVersion = new Version(1, 2, 0);

        private readonly IRepositoryAnalysisDataProvider m_Index;
        private readonly RepositoryAddInManager m_AddInManager;
        /// <summary>
        /// Wraps the session given to the constructor; WrappedObject reaches the underlying Session
        /// for its summary, load state, stream length and last sequence.
        /// </summary>
        private readonly ReadOnlySession m_Session;

        /// <summary>
        /// Raised when the built-in analysis has completed, before any extensions are run.
        /// </summary>
        public event SessionAnalysisEventHandler BuiltInAnalysisComplete;

        /// <summary>
        /// Raised when all analysis, including extensions, has completed.
        /// </summary>
        public event SessionAnalysisEventHandler AnalysisComplete;

        /// <summary>
        /// Create a new analyzer for the specified session.
        /// </summary>
        /// <param name="indexManager">The repository index used to record the analysis.</param>
        /// <param name="addInManager">The add-in manager providing session analysis extensions.</param>
        /// <param name="session">The session to analyze.</param>
        public SessionAnalyzer(IRepositoryAnalysisDataProvider indexManager, RepositoryAddInManager addInManager, Session session)
        {
            m_Index = indexManager;
            m_AddInManager = addInManager;
            m_Session = new ReadOnlySession(session);
        }

        /// <summary>
        /// The id of the session being analyzed.
        /// </summary>
        public Guid SessionId
        {
            get { return m_Session.Id; }
        }

        /// <summary>
        /// The session being analyzed.
        /// </summary>
        public ISession Session
        {
            get { return m_Session; }
        }

        /// <summary>
        /// Indicates if the full session data has been loaded.
        /// </summary>
        public bool FullDataLoaded
        {
            // Reads the load flag of the wrapped session, not of the wrapper.
            get { return m_Session.WrappedObject.IsLoaded; }
        }

        /// <summary>
        /// Perform the analysis of the session.
        /// </summary>
        public void Process()
        {
            SessionSummary summary = m_Session.WrappedObject.Summary;
            OSVersionInfo osInfo = new OSVersionInfo(summary.OSPlatformCode, summary.OSVersion, summary.OSServicePack, summary.OSSuiteMask, summary.OSProductType);
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "Determined Session Operating System Info",
                "OS Family Name: {0}\r\nOS Edition Name:{1}\r\nOS Service Pack:{2}",
                osInfo.FamilyName, osInfo.EditionName, osInfo.ServicePack);

            // Runs before any analysis so the index starts this version's record fresh; the
            // returned sequence is passed unchanged to both completion events.
            long lastSequence = m_Index.ResetSessionAnalysis(m_Session.Id, AnalysisVersion, osInfo);

            //figure out how much memory we can use to analyze the session
            int availableMemoryMB = Log.SessionSummary.MemoryMB;
            // The limit comes from the running process's own session summary, not the analyzed
            // session. For example, 8192 MB reported by a 32-bit process becomes 1512; a 64-bit
            // process becomes 4096.
            if (Log.SessionSummary.RuntimeArchitecture == ProcessorArchitecture.X86)
            {
                availableMemoryMB = Math.Min(availableMemoryMB, 1512);
            }
            availableMemoryMB = Math.Min(availableMemoryMB, 4096);

            long unloadedLength = 0;
            // If the length can't be read, unloadedLength stays 0, the projection becomes 0 and
            // analysis proceeds whenever any memory is available.
            try
            {
                unloadedLength = m_Session.WrappedObject.UnloadedStreamLength;
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Analysis", "Unable to determine session data length",
                    "While attempting to determine the number of bytes yet to be loaded for the session an exception was thrown.  Without the accurate length, the session will be analyzed regardless of whether it can fit in memory.\r\nException: {0}",
                    ex.Message);
            }

            // Estimates 15 MB per million unloaded bytes, rounded by Convert. For example,
            // 200,000,000 bytes projects 3000 MB, which is skipped in a 32-bit process (limit
            // 1512) but analyzed in a 64-bit one (limit 4096).
            int projectedMemoryMB = Convert.ToInt32(unloadedLength * 0.000015);
            // Comparison is strict: a projection equal to the available memory is treated as not
            // fitting.
            bool canAnalyze = availableMemoryMB > projectedMemoryMB;

            // LogEvents is a dictionary keyed by message hash that accumulates events across the
            // message loop below.
            SessionAnalysis analysis = (SessionAnalysis)m_Session.Analysis;

            if (canAnalyze == false)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Repository.Analysis", "Skipping message analysis because there is insufficient local memory",
                    "We project that at least {0:N0}MB of memory will be required to analyze this session which exceeds the current computer's capability.\r\nThe current process can access up to {1:N0}MB of memory.{2}",
                    projectedMemoryMB, availableMemoryMB,
                    Log.SessionSummary.RuntimeArchitecture == ProcessorArchitecture.X86 ? "  Since the process is running in 32-bit mode at most 1,512MB of memory can be used for data." : string.Empty);
            }
            else
            {
                // Uses the indexed counts to avoid loading and walking every message when the
                // session has no warnings, errors or criticals.
                if (m_Session.WarningCount > 0 || m_Session.ErrorCount > 0 || m_Session.CriticalCount > 0)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "Iterating through all of the log messages to find interesting warnings, errors and criticals.",
                        "According to the index, there are {0:N0} critical messages, {1:N0} error messages, and {2:N0} warning messages.",
                        m_Session.CriticalCount, m_Session.ErrorCount, m_Session.WarningCount);

                    foreach (ReadOnlyLogMessage message in m_Session.Messages)
                    {
                        // Keeps messages whose severity value is Warning or numerically lower;
                        // every other message is ignored.
                        if (message.Severity <= LogMessageSeverity.Warning)
                        {
                            // Messages with equal hashes share one SessionLogEvent. Three
                            // identical errors yield one event, created on the first and then
                            // given all three messages.
                            int hash = SessionLogEvent.CalculateHash(message);
                            SessionLogEvent logEvent;
                            if (analysis.LogEvents.TryGetValue(hash, out logEvent) == false)
                            {
                                SessionLogEvent newEvent = new SessionLogEvent(analysis, message);
                                analysis.LogEvents.Add(hash, newEvent);
                                logEvent = newEvent;
                            }

                            // Runs for the message that created the event too, so a new event's
                            // occurrences include its first message.
                            logEvent.AddMessage(message);
                        }
                    }
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "No interesting log messages in session, skipping message analysis.",
                        "Because there are no critical, error, or warning log messages in the session (according to the index) we'll skill the long iteration of all the log messages.");
                }

                // Runs even when message iteration was skipped, recording whatever events
                // LogEvents already holds.
                foreach (KeyValuePair<int, SessionLogEvent> pair in analysis.LogEvents)
                {
                    SessionLogEvent logEvent = pair.Value;
                    bool isNew;
                    Guid? eventId;
                    bool? isReviewed;
                    bool? isFixed;
                    bool? isIgnored;
                    Guid? issueId;
                    // Writes the event's title, first and last occurrence and count to the index,
                    // which returns its id, review state and whether it is new to the index.
                    m_Index.SetLogEvent(m_Session.Id, logEvent.Title, logEvent.FirstOccurrence, logEvent.LastOccurrenceTimestamp, logEvent.Occurrences,
                        out isNew, out eventId, out isReviewed, out isFixed, out isIgnored, out issueId);
                    logEvent.IsNew = isNew;
                    // The Value reads require the index to return non-null eventId, isFixed,
                    // isReviewed and isIgnored; only issueId may stay null.
                    logEvent.SessionEvent = new SessionEvent(eventId.Value, logEvent.Severity, isFixed.Value, isReviewed.Value, isIgnored.Value, issueId);
                }
            }

            // Fires before the analysis is saved and before extensions run, so handlers see only
            // the built-in results.
            OnBuiltInAnalysisComplete(lastSequence, analysis);

            // Records the wrapped session's last sequence only when messages were analyzed; a
            // skipped analysis is saved with 0.
            m_Index.SaveSessionAnalysis(m_Session.Id, AnalysisVersion, osInfo, canAnalyze ? m_Session.WrappedObject.LastSequence : 0);

            //now run any extensions
            IList<SessionAnalyzerExtension> analyzers = m_AddInManager.GetSessionAnalyzers();
            // Each extension gets its own log entry; when memory was insufficient, every extension
            // is skipped rather than run.
            foreach (SessionAnalyzerExtension analyzer in analyzers)
            {
                if (canAnalyze == false)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "Skipping session analysis extension",
                        "Because of insufficient memory we are skipping a session analysis extension.\r\nExtension: {0}\r\nFrom AddIn: {1}",
                        analyzer.Name, analyzer.Registration.GlobalAddIn.AddInAttribute.Caption);
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Analysis", "Processing session analysis extension",
                        "Calling extension: {0}\r\nFrom AddIn: {1}",
                        analyzer.Name, analyzer.Registration.GlobalAddIn.AddInAttribute.Caption);
                    // An exception from one extension is logged and the loop continues, so later
                    // extensions still run.
                    try
                    {
                        analyzer.Process(m_Session);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Analysis", "Unable to process session analysis add in",
                            "Session Id: {0}\r\nAdd In: {1}\r\nException: {2}",
                            m_Session.Id, analyzer.Name, ex.Message);
                    }
                }
            }

            // Fires only after every extension has run or been skipped.
            OnAnalysisComplete(lastSequence, analysis);
        }

        private void OnBuiltInAnalysisComplete(long lastSequence, SessionAnalysis analysis)
        {
            // Copying the delegate first means the null check and the call use the same handler
            // list even if a subscriber detaches in between.
            SessionAnalysisEventHandler tempEvent = BuiltInAnalysisComplete;
            if (tempEvent != null)
            {
                // Handler exceptions are recorded rather than thrown, so Process always continues
                // to the save and the extensions.
                try
                {
                    tempEvent(this, new SessionAnalysisEventArgs(this, m_Index, m_Session, lastSequence, ((ISessionAnalysis)analysis).LogEvents));
                }
                catch (Exception ex)
                {
                    Log.RecordException(0, ex, null, "Loupe.Repository.Analysis", true);
                }
            }
        }

        private void OnAnalysisComplete(long lastSequence, SessionAnalysis analysis)
        {
            // Same pattern as the built-in event; a failing handler is recorded and Process still
            // returns normally.
            SessionAnalysisEventHandler tempEvent = AnalysisComplete;
            if (tempEvent != null)
            {
                try
                {
                    tempEvent(this, new SessionAnalysisEventArgs(this, m_Index, m_Session, lastSequence, ((ISessionAnalysis)analysis).LogEvents));
                }
                catch (Exception ex)
                {
                    Log.RecordException(0, ex, null, "Loupe.Repository.Analysis", true);
                }
            }
        }
    }
}
