using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;

namespace Garvatec.Server
{
    /// <summary>
    /// Provides the server engine for performing analysis of sessions that are uploaded by agents
    /// </summary>
    public class SessionAnalysisEngine
    {
        /// <summary>
        /// Tracks timing for one session from the moment it is queued until analysis ends. Its
        /// Latency and ProcessingDuration values feed the queue event metric.
        /// </summary>
        [DebuggerDisplay("Session Id: {SessionId} Queued: {QueuedTimestamp}")]
        private class SessionAnalysisRequest
        {
            private readonly Stopwatch m_Latency;
            private Stopwatch m_ProcessingDuration;

            public SessionAnalysisRequest(CentralRepository repository, Guid sessionId)
            {
                Repository = repository;
                SessionId = sessionId;
                QueuedTimestamp = DateTimeOffset.Now;
                // Latency starts counting at construction, so the queue wait is measured from when
                // the request is created. AnalyzeSession calls StartProcessing right away, which
                // makes the latency almost zero on that path.
                m_Latency = Stopwatch.StartNew();
            }

            public CentralRepository Repository { get; private set; }
            public Guid SessionId { get; private set; }

            public DateTimeOffset QueuedTimestamp { get; private set; }

            /// <summary>
            /// True if this was recorded by the large session queue, false if it was recorded with all other waiting sessions.
            /// </summary>
            public bool LargeSession { get; set; }

            /// <summary>
            /// The time this session waited in the queue
            /// </summary>
            public TimeSpan Latency
            {
                get
                {
                    // Reading Latency stops the stopwatch, so once it has been read the value is
                    // frozen and later reads return the same figure.
                    if(m_Latency.IsRunning)
                        m_Latency.Stop();

                    return m_Latency.Elapsed;
                }
            }

            /// <summary>
            /// The time this session took to analyze, doesn't count any time that it did not require active work
            /// </summary>
            public TimeSpan ProcessingDuration
            {
                get
                {
                    // Zero is returned when StartProcessing was never called, because no
                    // processing stopwatch exists until then.
                    if(m_ProcessingDuration == null)
                        return TimeSpan.Zero;

                    // Like Latency, reading this stops the clock. Reading it before
                    // CompleteProcessing therefore ends the measurement at that moment.
                    if (m_ProcessingDuration.IsRunning)
                        m_ProcessingDuration.Stop();

                    return m_ProcessingDuration.Elapsed;
                }
            }

            public void StartProcessing()
            {
                m_Latency.Stop(); //we've stop counting latency now
                // A new stopwatch is created on each call, so calling StartProcessing again
                // restarts the processing time from zero.
                m_ProcessingDuration = Stopwatch.StartNew();
            }

            public void CompleteProcessing()
            {
                // When processing never started there is nothing to stop, and ProcessingDuration
                // stays zero.
                if(m_ProcessingDuration != null)
                    m_ProcessingDuration.Stop(); //we've finished processing this session.
            }
        }

        private const int LargeSessionMessageCount = 250000;
        /// <summary>
        /// This is a running total of analyzed messages shared across all requests. Once it is
        /// exceeded, the next fragment triggers StringReference.Pack and the count resets to zero.
        /// </summary>
        private const int MessagesBetweenPacks = 250000; //arbitrary - see code below.

        private readonly ServerContext m_ServerContext;
        /// <summary>
        /// This field is guarded by m_Lock because concurrent analyses add to it from
        /// PerformSessionFileAnalysis.
        /// </summary>
        private int m_MessagesSinceLastPack;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
        private readonly object m_Lock = new object();

        /// <summary>
        /// These static fields are shared by every engine instance and are created lazily under
        /// Log.Metrics.Lock. After the first assignment they are never reset.
        /// </summary>
        private static CustomSampledMetric s_QueueDepthMetric;
        private static EventMetric s_QueueEventMetric;

        /// <summary>
        /// Create a new instance bound to the specified ServerContext
        /// </summary>
        /// <remarks>
        /// It would be useful to create our own data context here, but the Entity Framework context won't provide it an HttpContext.Current
        /// so it can't locate the handlers.
        /// </remarks>
        /// <param name="context"></param>
        public SessionAnalysisEngine(ServerContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            m_ServerContext = context;
        }

        /// <summary>
        /// Perform analysis of the specified session
        /// </summary>
        public void AnalyzeSession(CentralRepository repository, Guid sessionId)
        {
            SessionAnalysisRequest request = new SessionAnalysisRequest(repository, sessionId);
            request.StartProcessing();

            PerformSessionAnalysis(request);
        }

        /// <summary>
        /// Rechecks all session analysis to see if any needs to be updated because it's based on an older version.
        /// </summary>
        /// <param name="repository"></param>
        public void UpdateSessionAnalysis(CentralRepository repository)
        {
            // This only refreshes the operating system fields of analysis rows whose
            // AnalysisVersion string differs from the current one. The rest of the analysis is
            // left as stored.
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Analysis", "Updating outdated session analysis results in database", "This update is due to a detected change in the session analysis version from the baseline.");

            string latestAnalysisVersion = SessionAnalyzer.AnalysisVersion.ToString();

            IEnumerable<Guid> updatingIds;
            using(Garvatec.Server.Data.Entity.IDbContext context = repository.GetContext())
            {
                // The ids are materialized with ToList before this context is disposed. Each id is
                // then updated in a separate context, so one failure cannot roll back or poison
                // the others.
                updatingIds = (from s in context.Set<Garvatec.Server.Data.Entity.SessionAnalysis>() where s.AnalysisVersion != latestAnalysisVersion select s.Id).ToList();
            }

            // Count() on a List is cheap here. When no ids differ, nothing is logged beyond the
            // opening message.
            if (updatingIds.Count() > 0)
            {
                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Analysis", string.Format("Determined that {0:N0} session analysis are recorded using a different version and will be recalculated.", updatingIds.Count()), null);

                int recalcCount = 0;
                int skippedCount = 0;
                int errorCount = 0;

                //because we are creating our own data contexts to avoid HttpContext.Current issues and there are sometimes a lot of updateds to do we do
                //each update in its own context so that if it fails we haven't broken the rest.
                foreach(Guid sessionId in updatingIds)
                {
                    try
                    {
                        using(Garvatec.Server.Data.Entity.IDbContext context = repository.GetContext())
                        {
                            Garvatec.Server.Data.Entity.SessionAnalysis analysis = context.Set<Garvatec.Server.Data.Entity.SessionAnalysis>().FirstOrDefault(s => s.Id == sessionId);
                            Garvatec.Server.Data.Entity.SessionDetail detail = context.Set<Garvatec.Server.Data.Entity.SessionDetail>().FirstOrDefault(s => s.Id == sessionId);

                            // A missing analysis row or detail row is counted as skipped, not as
                            // an error. Inside the using block, continue still disposes the
                            // context.
                            if(analysis == null || detail == null)
                            {
                                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Analysis", "Skipping analysis update for session because either the analysis record or session details couldn't be loaded", "Session Id: {0}\r\nAnalysis Found: {1}\r\nDetails Found: {2}", sessionId, (analysis != null), (detail != null));
                                skippedCount++;
                                continue;
                            }

                            Garvatec.Server.Data.Entity.OperatingSystem os = detail.OperatingSystem;
                            // new Version throws if os.Version is not a parsable version string.
                            // That exception is caught below and counted as an error for this
                            // session only.
                            OSVersionInfo osVersion = new OSVersionInfo(os.PlatformCode, new Version(os.Version), os.ServicePack, os.SuiteMaskCode, os.ProductTypeCode);
                            analysis.OsFamilyName = osVersion.FamilyName;
                            analysis.OsEditionName = osVersion.EditionName;
                            analysis.OsServicePack = osVersion.ServicePack;

                            // Changes are saved per session, so the updates before a failure stay
                            // committed.
                            context.SaveChanges();
                        }

                        recalcCount++;
                    }
                    catch(Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Analysis", "Unable to update session analysis due to " + ex.GetType().FullName + " exception", "While attempting to record an updated session analysis record for the out of date session analysis, an exception occurred.\r\nSession Id: {0}\r\nException ({1}): {2}", sessionId, ex.GetType().FullName, ex.Message);
                        errorCount++;
                    }
                }

                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Analysis", "Completed updating obsolete session analysis.", "Total Updates: {0:N0}\r\nSkipped: {1:N0}\r\nErrors: {2:N0}", recalcCount, skippedCount, errorCount);
            }
        }

        /// <summary>
        /// Updates the Loupe repository and related states to effect an analysis that did not complete successfully.
        /// </summary>
        /// <remarks>
        /// Either records a placeholder analysis with details from the SessionSummary, or just marks the session as being analyzed to
        /// prevent analysis from rerunning on already partially analyzed sessions.  Also, dequeues the session for analysis to allow
        /// other sessions to analyze even if the result of analysis was a failure.
        /// </remarks>
        /// <param name="request">The SessionAnalysisRequest with information about the session we failed to analyze.</param>
        /// <param name="fileId">or fragments, the FileID for the fragment being analyzed, if any.</param>
        /// <param name="analyzer">The analyzer we were using, if any.  If we got that far, we might have enough information to preserve some analysis results</param>
        /// <param name="ex">The exception we got.  Used to determine if we should re-queue analysis once we get more information</param>
        private static void HandleFailedAnalysis(SessionAnalysisRequest request, Guid? fileId, SessionAnalyzer analyzer, Exception ex)
        {
            // A missing data file is logged at Information rather than Error, because uploading
            // the file again re-queues the session.
            if(ex is System.IO.FileNotFoundException)
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server.Analysis", "Unable to analyze session because the data file couldn't be found", "While loading the session data the original file couldn't be found.  If it is subsequently updated to the repository it will be re-queued for analysis.\r\nSession Id: {0}\r\nFragment File Id: {1}\r\nException: {2}", request.SessionId, fileId, ex.Message);
            else
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Analysis", "Unable to complete session analysis", "There was an error while performing session analysis, so only a partial analysis was recorded.\r\nSession Id: {0}\r\nFragment File Id: {1}\r\nException ({2}):\r\n{3}", request.SessionId, fileId, ex.GetType().FullName, ex.Message);

            // A placeholder can only be built when the session loaded far enough to expose its
            // summary. Load failures pass a null analyzer, so they skip this step.
            if((analyzer != null) && (analyzer.Session != null)) //we were able to load at least as much as the session and the summary?
            {
                //we record placeholder session analysis data so that we can at least performed a provisional result without analysis.  If it
                //was due to a partially completed agent logging session then this provides a provisional result until the session completes
                //and is analyzed correctly.
                try
                {
                    //record basic session analysis, just system operating system information, that's what the builtin analyzer does to say it ran but didn't find anything
                    //really all we need is priority 0 so the summary is at least complete of basic information.

                    ISessionSummary summary = analyzer.Session.Summary;
                    // This builds the OS info from the summary instead of from the database.
                    // Priority 0 is passed with it, and the current AnalysisVersion is recorded,
                    // so UpdateSessionAnalysis will not pick this row up again.
                    OSVersionInfo osVersion = new OSVersionInfo(summary.OSPlatformCode, summary.OSVersion, summary.OSServicePack, summary.OSSuiteMask, summary.OSProductType);

                    ((IRepositoryAnalysisDataProvider)request.Repository).SaveSessionAnalysis(request.SessionId, SessionAnalyzer.AnalysisVersion, osVersion, 0); //mark it as processed
                }
                catch(Exception analysisRecordingException)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, analysisRecordingException, "Loupe.Server.Analysis", "Unable to record placeholder session analysis", "While attempting to record a blank session analysis record for the aborted session analysis, an exception occurred.\r\nSession Id: {0}\r\nFragment File Id: {1}\r\nException ({2}): {3}", request.SessionId, fileId, analysisRecordingException.GetType().FullName, analysisRecordingException.Message);
                }
            }

            //try to finally cleanup any queuing - this call doesn't care if there are remaining fragments so we're safe to cancel this fragment
            //even if we could theoretically salvage later fragments.
            try
            {
                // The session is dequeued even on failure so it is not retried endlessly and does
                // not block the queue. Each step has its own try block, so a failed placeholder
                // save still allows the dequeue.
                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Analysis", "Dequeueing failed session analysis", "Even though the analysis was not successful, it will be dequeued to allow other analysis to be attempted.\r\nSession Id: {0}\r\nFragment File Id: {1}\r\n", request.SessionId, fileId);
                ((IRepositoryAnalysisDataProvider)request.Repository).RemoveSessionAnalysisQueue(request.SessionId, fileId); //for now still dequeue the session so we don't get caught up reanalyzing it repeatedly as something better to do.
            }
            catch(Exception dequeueException)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, dequeueException, "Loupe.Server.Analysis", "Unable to remove session from session analysis queue", "While attempting to remove the session analysis queue record for the failed session analysis, an exception occurred.\r\nSession Id: {0}\r\nFragment File Id: {1}\r\nException ({2}): {3}", request.SessionId, fileId, dequeueException.GetType().FullName, dequeueException.Message);
            }
        }

        private void PerformSessionAnalysis(SessionAnalysisRequest request)
        {
            //load up the session fragment references
            DataSet fragments = null;
            try
            {
                // If this throws, the failure is handled and fragments stays null. Execution then
                // falls through to whole-session analysis, which can call HandleFailedAnalysis a
                // second time.
                fragments = request.Repository.GetSessionAnalysisFragments(request.SessionId);
            }
            catch(Exception ex)
            {
                HandleFailedAnalysis(request, null, null, ex);
            }

            bool? analyzed = null;
            SessionAnalysis consolidatedAnalysis = null;
            //for each fragment we need to load the session and analyze the results - if no fragments are loaded, analyze the session in whole
            if((fragments == null) || (fragments.Tables.Count == 0) || (fragments.Tables[0].Rows.Count == 0))
            {
                //we have no session fragments, so we need to try to analyze the session as a whole
                analyzed = PerformSessionFileAnalysis(request, null, ref consolidatedAnalysis);
            }
            else
            {
                // Each fragment is analyzed in turn, and its results accumulate into
                // consolidatedAnalysis through the ref parameter.
                DataTable fragmentTable = fragments.Tables[0];
                foreach(DataRow row in fragmentTable.Rows)
                {
                    // This cast throws if the column holds DBNull. The exception is not caught
                    // here and would abort the whole request before the metric is recorded.
                    Guid? fileId = (Guid?)row["Session_Fragment_File_Id"];

                    bool thisFragment = PerformSessionFileAnalysis(request, fileId, ref consolidatedAnalysis);

                    // The first fragment seeds the result and later fragments AND into it. For
                    // example, true, false, true gives false. Every fragment is still processed
                    // after one fails.
                    analyzed = (analyzed ?? thisFragment) && thisFragment;
                }
            }

            // This is null when no fragment reached BuiltInAnalysisComplete, so sessions that
            // failed before analysis produce no events or notifications.
            if (consolidatedAnalysis != null) // if we tracked any events then we need to process notifications for the session
            {
                try
                {                    
                    // The event engine and the notification engine each have their own try block,
                    // so a failure in the first does not stop the second.
                    request.Repository.SessionEventEngine.Process(consolidatedAnalysis);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Analysis", "Unable to process notifications due to a " + ex.GetType() + " exception", "Repository: {0}\r\nException: {1}", request.Repository, ex.Message);
                }

                try
                {
                    request.Repository.NotificationEngine.Process(consolidatedAnalysis);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Analysis", "Unable to process notifications due to a " + ex.GetType() + " exception", "Repository: {0}\r\nException: {1}", request.Repository, ex.Message);
                }
            }

            //record the metric that we processed this session
            RecordAnalysisMetric(request, analyzed ?? false);
        }

        /// <summary>
        /// Returns true only when this fragment, or the whole session when fragmentId is null, was
        /// analyzed without an exception. Through the ref parameter, analysis is both input and
        /// output: it holds the merged result so far across fragments.
        /// </summary>
        private bool PerformSessionFileAnalysis(SessionAnalysisRequest request, Guid? fragmentId, ref SessionAnalysis analysis)
        {
            bool complete = false;
            bool needsCleanup = false;

            //load the session as per the fragment.
            Session session = null;
            // A local copy is used because a lambda cannot capture a ref parameter. The local is
            // copied back into analysis in the finally block.
            SessionAnalysis thisFragmentAnalysis = analysis;
            try
            {
                // When loading fails, session stays null and the method returns false without
                // touching analysis.
                session = request.Repository.GetSession(request.SessionId, fragmentId);
            }
            catch(Exception ex)
            {
                //We got an error trying to load the session, so we can't perform analysis at all here.  The error handling will take it from here.
                HandleFailedAnalysis(request, fragmentId, null, ex);
            }

            if(session != null)
            {
                //Load the session analyzer for this session and request analysis.  The way node processing works, by the time we get here
                //they should already have had a chance to try to identify other sessions in their container, so we should have a complete set
                //of source fragments at this time.
                SessionAnalyzer analyzer = new SessionAnalyzer(request.Repository, request.Repository.AddInManager.GetRepositoryManager(request.Repository), session);
                // This fires during Process. The first fragment's analysis becomes the
                // consolidated result, and each later fragment's analysis is merged into it.
                analyzer.BuiltInAnalysisComplete += (object sender, SessionAnalysisEventArgs args) =>
                    {
                        //save off the results
                        if((object)thisFragmentAnalysis == null)
                        {
                            thisFragmentAnalysis = (SessionAnalysis)args.Session.Analysis; //we use analysis that already exists because we preloaded all the events into it
                            // A session counts as new only when the first analyzed piece reports a
                            // LastSequence of 0.
                            thisFragmentAnalysis.IsNewSession = (args.LastSequence == 0);
                        }
                        else //merge in these results
                        {
                            thisFragmentAnalysis.MergeAnalysis((SessionAnalysis)args.Session.Analysis);
                        }
                    };

                try
                {
                    analyzer.Process();
                    // This is set only after Process returns. Any exception leaves it false, so
                    // the queue entry is then removed only by HandleFailedAnalysis.
                    complete = true; //if we got this far we analyzed the whole session without error
                }
                catch(Exception ex)
                {
                    HandleFailedAnalysis(request, fragmentId, analyzer, ex);
                }
                finally
                {
                    //count the messages we've processed so that we can conditionaly trigger pack cycles
                    if (analyzer.FullDataLoaded) //only count success
                    {
                        // This lock only covers the counter. Pack runs after the lock is released,
                        // once needsCleanup is set.
                        lock(m_Lock)
                        {
                            // Only sessions whose full data loaded count toward the pack
                            // threshold, even when Process later threw.
                            m_MessagesSinceLastPack += analyzer.Session.Messages.Count;

                            if (m_MessagesSinceLastPack > MessagesBetweenPacks)
                            {
                                if (!Log.SilentMode) Log.Write(LogMessageSeverity.Information, "Loupe.Server.Analysis", "Triggering memory cleanup because the number of messages we've processed exceeds our target count", "Message limit: {0:N0}\r\nMessages Since Cleanup: {1:N0}", MessagesBetweenPacks, m_MessagesSinceLastPack);

                                needsCleanup = true; //avoid recursive lock and cleanup
                                m_MessagesSinceLastPack = 0;
                            }
                        }
                    }

                    // The copy-back runs in finally, so a partial merge from a failed fragment is
                    // still passed on to the caller.
                    analysis = thisFragmentAnalysis;
                }

                //If we've successfully processed the session (enough that it doesn't need to be reprocessed anyway) then remove it from the analysis queue.
                if(complete)
                {
                    ((IRepositoryAnalysisDataProvider)request.Repository).RemoveSessionAnalysisQueue(request.SessionId, fragmentId); //do this after the session is fully analyzed and saved
                }
            }

            //if we triggered a pack cycle, do the cleanup.  We can't do it in the lock so we've triggered it and will clean up
            //after releasing the lock.
            if(needsCleanup)
            {
                // These locals are cleared so the session and its string cache can be collected
                // before Pack runs.
                request = null; //prompt collection of references we don't need
                session = null; //prompt collection of this structure and also the cache it may have populated.
                thisFragmentAnalysis = null;
                StringReference.Pack();
            }

            return complete;
        }

        private static void RecordQueueLength(int queueLength)
        {
            //get an event metric for the queue depth
            //we can do this without problem as only happens once per instance
            lock(Log.Metrics.Lock)
            {
                // The metric is looked up or created once per process, under the metrics lock, so
                // concurrent callers cannot create duplicates.
                if (s_QueueDepthMetric == null)
                {
                    string key = MetricDefinition.GetKey("Garvatec", "Loupe.Server.Analysis", "Queue Length");
                    IMetricDefinition metricDef;
                    if (!Log.Metrics.TryGetValue(key, out metricDef))
                        metricDef = new CustomSampledMetricDefinition("Garvatec", "Loupe.Server.Analysis", "Queue Length", MetricSampleType.TotalCount, "Sessions", "The number of sessions waiting to be analyzed");

                    CustomSampledMetricDefinition loggedDef = (CustomSampledMetricDefinition)metricDef;
                    CustomSampledMetric metric;
                    // A null instance name selects the single instance-less metric for this
                    // definition.
                    if (!loggedDef.Metrics.TryGetValue(null, out metric))
                        metric = loggedDef.Metrics.Add(null); //this is an instance-less metric

                    s_QueueDepthMetric = metric;
                }
            }

            //record new samples that track the current queue depth
            Log.Write(s_QueueDepthMetric.CreateSample(queueLength));
        }

        private static void RecordAnalysisMetric(SessionAnalysisRequest request, bool analysisComplete)
        {
            //get the metric, we only need to do this once per instance
            //we can do this without problem as only happens once per instance
            lock(Log.Metrics.Lock)
            {
                // This uses the same lazy one-time initialization as RecordQueueLength.
                if (s_QueueEventMetric == null)
                {
                    string key = MetricDefinition.GetKey("Garvatec", "Loupe.Server.Analysis", "Queue");
                    IMetricDefinition metricDef; //no problem if we don't get what we want, just ignore it and use our own event metric definition
                    // An existing definition registered under this key is reused as is. New value
                    // columns are added only when this code creates the definition.
                    if (!Log.Metrics.TryGetValue(key, out metricDef))
                    {
                        metricDef = new EventMetricDefinition("Garvatec", "Loupe.Server.Analysis", "Queue");

                        EventMetricDefinition loggedDef = (EventMetricDefinition)metricDef;
                        EventMetricValueDefinitionCollection values = (EventMetricValueDefinitionCollection)loggedDef.Values;
                        values.Add("QueuedTimestamp", typeof(DateTimeOffset), "Queued Timestamp", null);
                        values.Add("Latency", typeof(TimeSpan), "Latency", "How long the request waited in the queue");
                        // Processing time is the default value, so it is the column that charts of
                        // this metric show.
                        loggedDef.DefaultValue = values.Add("Processing", typeof(TimeSpan), "Processing Time", "How long the request took to process");
                        values.Add("LargeSession", typeof(bool), "Large Session", "Indicates if the session was processed through the large session queue");
                        values.Add("SessionId", typeof(Guid), "Session Id", null);
                        values.Add("Completed", typeof(bool), "Completed", "True if the analysis completed successfully");

                        metricDef = loggedDef.Register();
                    }

                    EventMetricDefinition metricDefinition = (EventMetricDefinition)metricDef;
                    s_QueueEventMetric = EventMetric.AddOrGet(metricDefinition, null); //null means the process instance, this is a process-wide event
                }
            }

            //record this performance sample
            EventMetricSample metricSample = s_QueueEventMetric.CreateSample();

            metricSample.SetValue("QueuedTimestamp", request.QueuedTimestamp);
            // Reading Latency and ProcessingDuration here stops both stopwatches, if they are
            // still running.
            metricSample.SetValue("Latency", request.Latency);
            metricSample.SetValue("Processing", request.ProcessingDuration);
            metricSample.SetValue("LargeSession", request.LargeSession);
            metricSample.SetValue("SessionId", request.SessionId);
            metricSample.SetValue("Completed", analysisComplete);

            Log.Write(metricSample);
        }
    }
}
