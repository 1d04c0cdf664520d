using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client;

namespace Garvatec.Data
{
    /// <summary>
    /// An on-disk repository of sessions that uses the local file system.
    /// </summary>
    public class Repository : RepositoryBase, IRepositoryAnalysisDataProvider
    {
        private readonly PathType m_PathType;
        private Garvatec.Data.Internal.RepositoryMaintenance m_Maintainer;
        private RepositorySubscriptionEngine m_SubscriptionEngine;
        private IRepositoryAnalysisEngine m_AnalysisEngine;
        private String m_RepositoryTempPath;
        private String m_SessionAddMarkerFileNamePath;
        private bool m_InBatchMode;
        private bool m_PendingQueueSessions;

        /// <summary>
        /// Creates a new repository that uses the specified folder on disk.
        /// </summary>
        /// <param name="pathType">The enumerated path type for this repository</param>
        public Repository(PathType pathType)
            : base(PathManager.FindBestPath(pathType), (pathType == PathType.Local))
        {
            // Name comes from the path the base constructor resolved, so if it's blank no usable
            // folder was found and the repository can't be used.
            if (String.IsNullOrWhiteSpace(this.Name))
            {
                throw new InvalidOperationException(String.Format("Unable to create a {0} repository because a suitable path couldn't be determined.  This typically indicates a file system permissions issue with the user profile or common data for the current user.", pathType));
            }

            m_PathType = pathType;

            switch (m_PathType)
            {
                case PathType.Local:
                    this.Caption = "Local Sessions";
                    this.Description = "Session information for local applications. These sessions will be subject to pruning for space and expiration.";
                    // The local repository is read-only for the user and is the only one that gets
                    // maintenance and pruning; only writable repositories get a subscription
                    // engine.
                    this.IsReadOnly = true;
                    break;
                case PathType.User:
                    this.Caption = "User Repository";
                    this.Description = "Session information stored for the current user.";
                    this.IsReadOnly = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Setting properties above may mark the repository dirty, so the flag is cleared again
            // at the end.
            IsDirty = false; //and just to be totally sure, this is freshly opened so it can't possibly be dirty!
        }

        /// <summary>
        /// Indicates the type of folder path that was chosen for this repository.
        /// </summary>
        public PathType PathType
        {
            get { return m_PathType; }
        }

        /// <summary>
        /// True if there are pending updates to the maintenance log.
        /// </summary>
        /// <remarks>Maintenance logs are updated on the repository maintenance thread to provide a more responsive UI experience
        /// at the expense of very transient logging</remarks>
        public bool HavePendingUpdates
        {
            // Only local repositories create a maintainer, so for user repositories this and
            // PerformingMaintenance are always false.
            get { return m_Maintainer != null && m_Maintainer.HavePendingUpdates; }
        }

        /// <summary>
        /// True if the repository is cleaning up expired, oversized or incomplete sessions.
        /// </summary>
        public bool PerformingMaintenance
        {
            get
            {
                if (m_Maintainer == null)
                {
                    return false;
                }

                return m_Maintainer.PerformingMaintenance;
            }
        }

        /// <summary>
        /// The engine that subscribes to session data from it.
        /// </summary>
        public RepositorySubscriptionEngine SubscriptionEngine
        {
            get { return m_SubscriptionEngine; }
        }

        /// <summary>
        /// The object used to queue and analyze sessions.
        /// </summary>
        /// <remarks>This is set by the UI provider because it has the necessary context.</remarks>
        public IRepositoryAnalysisEngine AnalysisEngine
        {
            get { return m_AnalysisEngine; }
            set { m_AnalysisEngine = value; }
        }

        /// <summary>
        /// Checks whether any of the specified sessions are still queued for analysis.
        /// </summary>
        /// <remarks>Call this frequently prior to displaying analysis data.</remarks>
        /// <param name="sessionIds">The sessions that must be analyzed</param>
        /// <param name="missingSessionIds">Out. A list of any session that is still waiting in the analysis queue.</param>
        public bool EnsureSessionsAnalyzed(Guid[] sessionIds, out Guid[] missingSessionIds)
        {
            // A session that isn't in the queue at all counts as analyzed. The return value is
            // true only when none of the requested ids are still queued.
            List<Guid> sessionIdList = new List<Guid>(sessionIds);
            List<Guid> missingIds = new List<Guid>();

            //iterate through the entire queue
            using (DataSet fragments = Index.GetSessionAnalysisQueue())
            {
                //and see what sessions match what we're looking for
                foreach (DataRow row in fragments.Tables[0].Rows)
                {
                    Guid id = (Guid) row["Session_Id"];
                    if (sessionIdList.Contains(id))
                    {
                        missingIds.Add(id);
                    }
                }
            }

            missingSessionIds = missingIds.ToArray();

            return (missingIds.Count == 0); //we're ready to go if nothing is missing
        }

        /// <summary>
        /// Ensures the current repository has all pending data for the specified sessions, retrieving it from the server if necessary.
        /// </summary>
        /// <remarks>Typically this is called when a session is loaded to ensure we have the biggest possible data, but if it's called with
        /// a subscription the queue will be empty and it would be a waste of time to call it for each session in a list.  This is designed
        /// to be called by the data engine when loading session data.</remarks>
        /// <param name="progressMonitors">A progress monitor array to update as we utilize the repository.</param>
        /// <param name="sessionIds">The sessions identifiers to check for.</param>
        /// <param name="missingSessionIds">Out. A list of any session for which the necessary data could not be downloaded because such data is not available.</param>
        public bool EnsureSessionsDownloaded(ProgressMonitorStack progressMonitors, Guid[] sessionIds, out Guid[] missingSessionIds)
        {
            missingSessionIds = null; //unless it's excplicitly set someplace we don't have any missing ones.

            // With no subscription this returns false, yet missingSessionIds stays null, so
            // callers can't treat false as meaning some sessions are missing.
            if ((m_SubscriptionEngine == null) || (m_SubscriptionEngine.HasSubscription == false))
            {
                //we don't have a subscription so we can't possible have pending data to download or be capable of downloading it
                return false;
            }

            if ((sessionIds == null) || (sessionIds.Length == 0))
            {
                //no sessions, nothing to download
                return true;
            }

            List<Guid> missingIds = new List<Guid>();

            using (ProgressMonitor monitor = progressMonitors.NewMonitor(this, "Checking server for updated data...", sessionIds.Length))
            {
                int sessionIdx = 0;
                foreach (Guid sessionId in sessionIds)
                {
                    bool sessionMissing = false;

                    //first see if the session has anything in the download queue for us
                    if (m_SubscriptionEngine.HasPendingSessionData(sessionId) || (SessionDataExists(sessionId) == false))
                    {
                        //it has at least one pending download - check for the vital information we need to decide to continue this process
                        //Connection
                        if ((m_SubscriptionEngine.ConnectionState == ChannelConnectionState.Offline) || progressMonitors.IsCanceled)
                        {
                            if (m_SubscriptionEngine.HasPendingSessionData(sessionId))
                            {
                                Log.Write(LogMessageSeverity.Warning, "Loupe.Repository", "Unable to download requested session", "The session {0} has one or more fragments that were not downloaded earlier but couldn't be downloaded now.\r\nThe server is not available or the user canceled the download", sessionId);
                                sessionMissing = true; //don't bother trying to download it.
                            }
                            else
                            {
                                Log.Write(LogMessageSeverity.Information, "Loupe.Repository", "Unable to ensure latest session data is available", "The session {0} doesn't have any sessions in the download queue but the server isn't avilable so we can't ensure we have the latest data.\r\nThe server is not available or the user canceled the download", sessionId);
                            }
                        }
                        else
                        {
                            try
                            {
                                monitor.Update("Downloading new data from server...");

                                //and try to synchronize
                                m_SubscriptionEngine.RetrieveSessionData(sessionId);

                                // After a successful retrieval the session is marked complete, so
                                // later calls don't keep fetching it.
                                Index.SetSessionComplete(sessionId, true); //retrieving data means the session is complete on the server
                            }
                            catch (WebChannelFileNotFoundException e)
                            {
                                sessionMissing = true;
                                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, e, "Loupe.Repository", "Unable to download requested session (File not found)", "The session {0} has one or more fragments that were not downloaded earlier but couldn't be downloaded now.\r\nException: {1}", sessionId, e.Message);

                                //we need to make sure we don't keep trying to download this session
                                Index.SetSessionComplete(sessionId, true);
                            }
                            catch (Exception e)
                            {
                                sessionMissing = true; //don't bother trying to download it.
                                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, e, "Loupe.Repository", "Unable to download requested session due to " + e.GetType(), "The session {0} has one or more fragments that were not downloaded earlier but couldn't be downloaded now.\r\nException: {1}", sessionId, e.Message);
                            }
                        }
                    }

                    if (sessionMissing)
                    {
                        missingIds.Add(sessionId);
                    }

                    // The post-increment reports the index of the session just processed, so the
                    // last report is Length-1, not Length.
                    monitor.Update("Checking server for updated data...", sessionIdx++);
                }
            }

            missingSessionIds = missingIds.ToArray();

            return (missingIds.Count == 0); //if nothing is missing then we're ready to go!
        }

        /// <summary>
        /// The folder this repository uses for temporary files
        /// </summary>
        public String TempPath
        {
            get { return m_RepositoryTempPath; }
        }

        /// <summary>
        /// Gets all fragments for sessions are queued for analysis.  The caller MUST call GetQueryLock first and should wrap all method calls
        /// and any usage of table returns in a using statement to ensure it's disposed.
        /// </summary>
        /// <param name="hostName">The name of the current host so that we know which entries in the database are already locked</param>
        /// <param name="processId">The process id on the host so we know who has locked which entries</param>
        /// <param name="waitingSessions">Out. The total number of sessions waiting for analysis, including any we returned (but not sessions another thread or process already locked)</param>
        /// <param name="sessionId">Out. The identifier for the session whose fragments are being returned</param>
        /// <param name="userBlocked">Out. True if the user is actively using the app and desires immediate updates in analysis</param>
        /// <param name="sessionWaitingSince">Out. The time at which the session was added to the analysis queue.</param>
        /// <param name="fragments">Out. The data set containing all the fragments for the session to analyze.  You MUST release
        /// this dataset via ReleaseQueuedFragments when your are completely done analyzing the session's data.
        /// </param>
        void IRepositoryAnalysisDataProvider.DequeueSessionForAnalysis(String hostName, int processId, out int waitingSessions, out Guid? sessionId, out bool? userBlocked, out DateTime? sessionWaitingSince, out DataSet fragments)
        {
            Index.DequeueSessionForAnalysis(processId, out waitingSessions, out sessionId, out userBlocked, out sessionWaitingSince, out fragments);
        }

        /// <summary>
        /// Removes the specified session fragment from the session analysis queue.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fragmentId"></param>
        void IRepositoryAnalysisDataProvider.RemoveSessionAnalysisQueue(Guid sessionId, Guid? fragmentId)
        {
            Index.RemoveSessionAnalysisQueue(sessionId, fragmentId);
        }

        /// <summary>
        /// Resets the analysis data for the specified session. Called before analysis of a stream begins to be certain it's clean.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="analysisVersion"></param>
        /// <param name="versionInfo"></param>
        /// <returns>The last sequence number analyzed for the session or zero if the session has not yet been analyzed or has been reset.</returns>
        long IRepositoryAnalysisDataProvider.ResetSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo)
        {
            Index.SetSessionAnalysis(sessionId, analysisVersion, versionInfo);
            // This always returns zero, so every analysis starts from the beginning of the
            // session.
            return 0;
        }

        /// <summary>
        /// Requeues all sessions that are marked as currently analyzing that were not analyzed by the current process for analysis.
        /// </summary>
        /// <param name="hostName">The host/machine name we're running on</param>
        /// <param name="currentProcessId"></param>
        /// <remarks>This should only be called on startup. This is used to unlock any sessions
        /// that may have been returned to the session manager when the app was shutdown prior to
        /// analysis being completed.</remarks>
        void IRepositoryAnalysisDataProvider.RequeueSessionsForAnalysis(String hostName, int currentProcessId)
        {
            Index.RequeueSessionsForAnalysis(currentProcessId);
        }

        void IRepositoryAnalysisDataProvider.SaveSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo, long lastSequence)
        {
        }

        /// <summary>
        /// Sets an event log message - logs the message or updates an existing set.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="title"></param>
        /// <param name="firstOccurrence"></param>
        /// <param name="lastOccurrenceDt"></param>
        /// <param name="occurrences"></param>
        /// <param name="isNew"></param>
        /// <param name="sessionEventId"></param>
        /// <param name="isNewSessionEvent"></param>
        /// <param name="isSuppressed"></param>
        /// <param name="addedToReview"></param>
        /// <param name="issueId"></param>
        /// <returns>The identifier assigned to this event</returns>
        public Guid SetLogEvent(Guid sessionId, String title, ILogMessage firstOccurrence,
            DateTimeOffset lastOccurrenceDt, int occurrences, out bool isNew, out Guid? sessionEventId,
            out bool? isNewSessionEvent, out bool? isSuppressed, out bool? addedToReview, out Guid? issueId)
        {
            isNew = false; //data engine doesn't track this, just the session database
            // A new id is generated on every call, so this value doesn't identify the same event
            // across calls.
            sessionEventId = Guid.NewGuid();
            isNewSessionEvent = false; //data engine doesn't track this, just the session database
            isSuppressed = false; //data engine doesn't track this, just the session database
            addedToReview = false; //data engine doesn't track this, just the session database
            issueId = null; //data engine doesn't track this, just the session database

            return Index.SetLogEvent(sessionId, title, firstOccurrence, lastOccurrenceDt, occurrences);
        }

        Guid IRepositoryAnalysisDataProvider.AddOrGetMetricDefinition(Guid sessionId, String name, String metricType,
            String category, String counterName, String caption, String description)
        {
            return Index.AddOrGetMetricDefinition(name, metricType, category, counterName, caption, description);
        }

        Guid IRepositoryAnalysisDataProvider.AddMetricInstance(Guid sessionId, Guid metricDefinitionId, String instanceName, int sampleCount,
            double minValue, double maxValue, double averageValue, double percentileValue)
        {
            return Index.AddMetricInstance(sessionId, metricDefinitionId, instanceName, sampleCount, minValue, maxValue,
                averageValue, percentileValue);
        }

        /// <summary>
        /// True if the repository implementation has extended support for setting individual parts of session analysis data
        /// and overriden the appropriate methods accordingly
        /// </summary>
        public bool SupportsExtendedAnalysis
        {
            get { return true; }
        }

        /// <summary>
        /// Called when a batch mode operation is starting.
        /// </summary>
        protected override void OnBatchOperationStart()
        {
            //set the repository batch mode flag so we don't continuously check for analysis needs while the batch mode operation is in progress.
            m_InBatchMode = true;

            //and defer to the base implementation...
            base.OnBatchOperationStart();
        }

        /// <summary>
        /// Called when a batch mode operation is ending.
        /// </summary>
        /// <remarks>You can use this override to provide notifcations to refresh the repository, etc. based on the batch mode changes</remarks>
        protected override void OnBatchOperationEnd()
        {
            //we're no longer in batch mode
            m_InBatchMode = false;

            // Only sessions queued during the batch cause a check. The flag isn't cleared here, so
            // it stays set and later batch ends still call ForceAnalysisCheck.
            if (m_PendingQueueSessions)
            {
                //we need to send one last notification for all sessions that we were in batch mode so that the analysis engine gets triggered
                ForceAnalysisCheck();
            }

            //and defer to the base implementation...
            base.OnBatchOperationEnd();
        }

        /// <summary>
        /// Allows implementations to do any initialization required at the beginning of the Initialize method
        /// </summary>
        /// <param name="indexPath">An implementation can override this to provide a custom primary index for the repository.</param>
        /// <remarks>Implementations MUST provide a primary index file that is never addressed directly by users since that technique
        /// is used by the framework to lock the entire repository.  If not set the base RepositoryIndex is used.</remarks>
        protected override void OnInitialize(out String indexPath)
        {
            switch (m_PathType)
            {
                case PathType.Local:
                case PathType.User:
                    // The index path is resolved again here with the same lookup the constructor
                    // used, so both agree on the repository folder.
                    indexPath = PathManager.FindBestPath(m_PathType);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (m_PathType == PathType.Local)
            {
                //create the maintenance log for this repository when we're bound to initialize it anyway.
                m_Maintainer = new Garvatec.Data.Internal.RepositoryMaintenance(indexPath, !Log.SilentMode);
                m_Maintainer.CollectionChanged += Maintainer_CollectionChanged;
            }
        }

        /// <summary>
        /// Allows implementations to do any initialization required at the end of the Initialize method
        /// </summary>
        protected override void OnInitialized(String indexPath)
        {
            m_RepositoryTempPath = Path.Combine(indexPath, "Temp");
            m_SessionAddMarkerFileNamePath = Path.Combine(indexPath, "Session_Add.Mark");

            //check if the session-add-marker-file exists and clean up any unfinished session writes if it does
            if (File.Exists(m_SessionAddMarkerFileNamePath))
            {
                if (!Log.SilentMode)
                {
                    //there may be active writes going on this repository so we don't really know if it's dirty...
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Repository", "Repository was closed dirty during a session add", "We've detected the session add marker file so we're going to assume that the repository was shut down dirty.");
                }
                try
                {
                    Index.PerformPartialSessionCleanup();
                    RemoveSessionAddMarkerFile();
                }
                catch (Exception e)
                {
                    if (!Log.SilentMode)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, e, "Loupe.Repository", "Unable to clean up partial sessions on repository mount", "When checking the database for sessions that have only partly been written into the index an excpetion was thrown:\r\n{0}", e.Message);
                    }
                }
            }
            
            if (IsReadOnly == false)
            {
                //the user repository should try and subscribe to the server for data pass-through
                m_SubscriptionEngine = new RepositorySubscriptionEngine(this, indexPath);
            }
        }

        /// <summary>
        /// Called when a session or file must be added into a repository.
        /// </summary>
        /// <param name="fileNamePath">The fully qualified file name to add. Could be either a session or a file that needs to be expanded to a session.</param>
        /// <param name="destinationFolder">The repository folder where any added session(s) should be located, if any.</param>
        /// <remarks>Implementations must add an entry for each session in the file.  The implementation is also responsible for
        /// special handling if the supplied file is a session archive instead of an actual session.
        /// <para />
        /// Implementations are free to do more than just add the file to the repository, they may also maintian state or other
        /// information about the files that have been added.
        /// <para />
        /// Implementations MUST NOT delete the file in fileNamePath, it may be a temp file prepared by the caller
        /// or it could just be a user file designed to be used without the persistence of the repository.</remarks>
        protected override void OnMergeFile(String fileNamePath, RepositoryFolder destinationFolder)
        {
            // The session check runs while the file is open, but the package attempt waits until
            // the reader and stream are closed. That way the file isn't still held open when it's
            // read as a package.
            bool shouldAttemptPackage = false;

            if (!Log.SilentMode)
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Merging File into Repository", "File: {0}", fileNamePath);
            }

            //first try assuming it's a session file since that's most common.
            using (Stream stream = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                using (GLFReader reader = new GLFReader(stream))
                {
                    if (reader.IsSessionStream)
                    {
                        if (!Log.SilentMode)
                        {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "File is session file, attempting to load", "File: {0}", fileNamePath);
                        }

                        Guid sessionId = reader.SessionHeader.Id;
                        // The merge disposes the stream it's given, so the reader's using block
                        // closes an already disposed stream afterwards.
                        OnSessionMerge(stream);

                        // The folder link is only added if it doesn't already exist, so merging
                        // the same file into the same folder twice doesn't create duplicate
                        // entries.
                        if (destinationFolder != null)
                        {
                            //now mount the session into the folder
                            using (Index.GetQueryLock())
                            {
                                if (!Index.FolderSessionExists(destinationFolder.Id, sessionId))
                                {
                                    Index.AddFolderSession(Guid.NewGuid(), destinationFolder.Id, sessionId);
                                }
                            }
                        }
                    }
                    else
                    {
                        shouldAttemptPackage = true;
                    }
                }
            }

            if (shouldAttemptPackage)
            {
                if (!Log.SilentMode)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "File is not session file, will attempt to open as package.", "File: {0}", fileNamePath);
                }

                //attempt as a package.
                if (Package.IsPackage(fileNamePath))
                {
                    bool isNew = false;
                    IAnalystRepository package;
                    // An already registered package repository is reused and left registered. Only
                    // a package opened here is removed again in the finally block, even if the
                    // copy fails.
                    if (RepositoryManager.Repositories.TryGetValue(fileNamePath, out package) == false)
                    {
                        package = new Package(fileNamePath);
                        RepositoryManager.Repositories.Add(package);
                        isNew = true;
                    }
                    try
                    {
                        RepositoryCopyLink pendingCopyLink = package.CreateCopyLink();

                        CopyLink(null, pendingCopyLink, destinationFolder);
                    }
                    finally
                    {
                        if (isNew)
                        {
                            RepositoryManager.Repositories.Remove(package);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when a session must be added into a repository.
        /// </summary>
        /// <param name="sourceSession">The session to add. Cannot be null.</param>
        /// <remarks>Implementations must generally check if a session exists which matches this one and if it does not
        /// add the provided session into the data store.  If a session fragment already exists it must check if the provided
        /// session is more complete than the existing session and merge as much information from the new session as possible.
        /// Session merging should occur with the most recently accessed sessions to maximize the likilihood that they are
        /// merged properly while they are still mostly in memory.
        /// <para />
        /// If the repository contains data for a session that is not already available from any other source it should preserve that
        /// session fragment since it may only exist in repository.
        /// <para />
        /// If the new copy of the session is at least as complete as the one in the repository it should replace the repository
        /// fragment entirely. Implementations are free to take sub-sections of the new session(s) to make merging more efficient.
        /// <para />
        /// Implementations are free to do more than just add the data to the repository, they may also maintian state or other
        /// information about the sessions that have been recently viewed.
        /// </remarks>
        protected override void OnSessionMerge(Monitor.Session sourceSession)
        {
            //write it to a temporary file...
            String tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // DeleteOnClose removes the temp file as soon as the handle closes. OnMergeFile opens
            // it again with read, write and delete sharing while this handle is still open, which
            // is why the stream is only closed after the merge.
            FileStream stream = new FileStream(tempPath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read, 8192, FileOptions.DeleteOnClose);
            try
            {
                sourceSession.Write(stream);
                stream.Flush();

                //now defer to the other call.
                OnMergeFile(tempPath, null);

                //and that will have copied it, but we're responsible for closing it.
                stream.Close();
            }
            finally
            {
                // Dispose runs after an explicit Close on success, which is harmless. On failure
                // it is the only close, and it still triggers the delete.
                stream.Dispose(); //has to be disposed even if we can't delete this now...
            }
        }

        /// <summary>
        /// Called when a session stream must be added into a repository.
        /// </summary>
        /// <param name="sourceStream">The stream to add. Cannot be null.</param>
        /// <remarks>Implementations must generally check if a session exists which matches this one and if it does not
        /// add the provided session file into the data store.  If a session file already exists it must check if the provided
        /// session is more complete than the existing session and merge as much information from the new session as possible.
        /// Session merging should occur with the most recently accessed sessions to maximize the likilihood that they are
        /// merged properly while they are still mostly in memory.
        /// <para />
        /// If the new session is at least as complete as the one in the repository it should replace the repository
        /// file entirely. Implementations are free to take sub-sections of the new session(s) to make merging more efficient.
        /// <para />
        /// Implementation MUST call the dispose method on the stream when they are completed saving session data.
        /// <para />
        /// Implementations are free to do more than just add the file to the repository, they may also maintian state or other
        /// information about the sessions that have been added.
        /// </remarks>
        protected override void OnSessionMerge(Stream sourceStream)
        {
            if (!Log.SilentMode)
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Merging Stream into Repository", null);
            }

            try
            {
                // The marker file exists only while a stream is being merged. If the process dies
                // in between, the next mount finds it and runs partial-session cleanup. The
                // finally block below removes it on every exit, including the invalid-stream
                // exception.
                CreateSessionAddMarkerFile();

                using (GLFReader reader = new GLFReader(sourceStream))
                {
                    if (reader.IsSessionStream)
                    {
                        if (!Log.SilentMode)
                        {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Stream is session stream, attempting to load", null);
                        }

                        SessionHeader sourceSessionHeader = reader.SessionHeader;
                        Guid sourceSessionId = sourceSessionHeader.Id;

                        Guid? sourceSessionFileId = sourceSessionHeader.HasFileInfo ? sourceSessionHeader.FileId : (Guid?)null;
                        String sourceSessionFileNamePath;
                        bool sourceIsFile;

                        //we're going to add the new session as a new fragment always now
                        String sourceFileName = GenerateFileName(sourceSessionId, sourceSessionFileId);
                        sourceSessionFileNamePath = Path.Combine(Folder, sourceFileName);

                        using (InterprocessLock sessionLock = GetSessionLock(sourceSessionId))
                        {
                            sourceIsFile = false;

                            // If the header names a file id and that exact fragment file is
                            // already on disk, the stream is treated as a duplicate and nothing is
                            // written or indexed.
                            if (sourceSessionFileId.HasValue && File.Exists(sourceSessionFileNamePath))
                            {
                                //an external party seems to be giving us a strong set on the session file that this stream came from.
                                //just assume we already have it and happily move on without any further effort.
                                if (!Log.SilentMode)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Stream references an existing session fragment file", "There is already a session '{0}' and file '{1}' in the repository so no further action is required.", sourceSessionId, sourceSessionFileId);
                                }
                            }
                            else if (Index.SessionFileExists(sourceSessionId)) //this is a method call rather than an additional condition because we don't want to do the call if we don't have to.
                            {
                                //a full session already exists for this session Id
                                if (!Log.SilentMode)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Stream references an existing session", "There is already a session '{0}' in the repository so we'll load it first and see who has more data.", sourceSessionId);
                                }

                                Index.GetSessionFile(sourceSessionId, out sourceFileName, out long saveFileSize);
                                // The index may store either a rooted path or a name relative to
                                // the repository folder, so both forms are accepted.
                                sourceSessionFileNamePath = Path.IsPathRooted(sourceFileName) ? sourceFileName : Path.Combine(Folder, sourceFileName);

                                if (!File.Exists(sourceSessionFileNamePath))
                                {
                                    if (!Log.SilentMode)
                                    {
                                        Log.Write(LogMessageSeverity.Error, "Loupe.Repository", "Stream references an existing session, but the session file couldn't be found", "There is already a session '{0}' in the repository but no matching data file so we'll treat this file as a new session.", sourceSessionId);
                                    }
                                    sourceIsFile = true; //we can recover by treating this as a new file.
                                }
                                else
                                {
                                    //load the existing session from disk
                                    Session existingSession = GetSessionFromFiles(sourceSessionId, new[] { sourceSessionFileNamePath });

                                    //and decide how to merge them
                                    if (existingSession.Summary.EndDateTime >= reader.SessionHeader.EndDateTime)
                                    {
                                        // the existing session is more complete than the new one, don't touch anything.
                                        if (!Log.SilentMode)
                                        {
                                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Skipping new stream because it appears to be contained in the existing data.", "The existing data for session '{0}' has an end time of {1} which is beyond the new data stream of {2}.", sourceSessionId, existingSession.Summary.EndDateTime, reader.SessionHeader.EndDateTime);
                                        }
                                    }
                                    else
                                    {
                                        //the new session may have more data, add it and save that estimation
                                        existingSession.AddPacketStream(reader);
                                        existingSession.Load();

                                        using (FileStream sourceSessionFileStream = new FileStream(sourceSessionFileNamePath, FileMode.Open, FileAccess.Write, FileShare.None))
                                        {
                                            existingSession.Write(sourceSessionFileStream); //write it out in whole.
                                            // The rewritten session can be shorter than the old
                                            // file, so the file is truncated to the write
                                            // position. Without this, stale trailing bytes would
                                            // remain.
                                            sourceSessionFileStream.SetLength(sourceSessionFileStream.Position); //and cut it off.
                                            saveFileSize = sourceSessionFileStream.Length;
                                        }

                                        //Update the session file in the index
                                        Index.UpdateSessionFromHeader(LocalRepository.LoadSessionHeader(sourceSessionFileNamePath));
                                        Index.SetSessionFileForId(sourceSessionId, sourceFileName, saveFileSize);
                                        QueueSessionsForAnalysis(sourceSessionId, false);
                                    }
                                }
                            }
                            else
                            {
                                sourceIsFile = true;
                            }

                            // This path is used both for brand-new sessions and for an indexed
                            // unified session whose data file is gone. In the second case the
                            // stream is written under the generated name, not the name recorded in
                            // the index.
                            if (sourceIsFile)
                            {
                                bool sessionExists = Index.SessionExists(sourceSessionId);
                                if (sessionExists)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Stream is a new session that is not currently in the repository", "There is no session '{0}' in the repository.", sourceSessionId);
                                }
                                else
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Stream is a new session fragment that is not currently in the repository", "There is no session '{0}' fragment '{1}' in the repository.", sourceSessionId, sourceSessionFileId);
                                }

                                //we're going to save this stream as the session's file...
                                int saveFileLength;
                                using (Stream saveStream = new FileStream(sourceSessionFileNamePath, FileMode.Create, FileAccess.Write, FileShare.None))
                                {
                                    FileSystemTools.StreamContentCopy(sourceStream, saveStream, true);

                                    //set the save file length
                                    saveFileLength = (int)saveStream.Length;
                                }

                                //now we need to add an entry to the repository index for either a new file or a new session fragment
                                Index.AddOrUpdateSession(sourceSessionHeader);

                                // A stream with a file id becomes a fragment row. One without a
                                // file id becomes the session's single unified file.
                                if (sourceSessionFileId.HasValue)
                                {
                                    //we now need to add an entry for that session fragment
                                    Index.AddSessionFragment(sourceSessionId, sourceSessionFileId.Value, sourceSessionHeader.FileSequence, sourceSessionHeader.StartDateTime, sourceSessionHeader.EndDateTime, true, saveFileLength, sourceFileName, true);
                                }
                                else
                                {
                                    Index.SetSessionFileForId(sourceSessionId, sourceFileName, saveFileLength);
                                }

                                QueueSessionsForAnalysis(sourceSessionId, false);
                            }
                        }
                    }
                    else
                    {
                        throw new GarvatecException("The data stream provided is not a valid session data stream.");
                    }
                }
            }
            finally
            {
                // The stream is always disposed here, as the base contract requires, even when the
                // method throws.
                sourceStream.Dispose();
                RemoveSessionAddMarkerFile();
            }
        }

        /// <summary>
        /// Called when a session must be loaded from a repository.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the session to load.</param>
        /// <param name="fragmentId">An optional unique identifier of the session fragment to load (session to load partial only).
        /// If not supplied loads the unified session if available or all file fragments otherwise.</param>
        /// <returns>The session data (never null)</returns>
        protected override Session OnSessionLoad(Guid sessionId, Guid? fragmentId)
        {
            Session session = null;
            String[] savedSessionFiles;

            // The index check and the file reads both happen under the session's interprocess
            // lock, so a concurrent merge can't swap the files between the two steps.
            using (InterprocessLock sessionLock = GetSessionLock(sessionId))
            {
                // The unified file wins even when a fragment id is passed; that id is only used
                // when no unified file exists.
                if (Index.SessionFileExists(sessionId))
                {
                    savedSessionFiles = new[] { GetSessionFileName(sessionId) };
                }
                else if (fragmentId.HasValue)
                {
                    savedSessionFiles = new[] { GetSessionFragmentFileName(fragmentId.Value) };
                }
                else
                {
                    savedSessionFiles = GetSessionFragmentFileNames(sessionId);
                }

                session = GetSessionFromFiles(sessionId, savedSessionFiles);
            }

            if (session == null)
            {
                throw new FileNotFoundException("There is no session in the repository with Id " + sessionId);
            }

            return session;
        }

        /// <summary>
        /// Called to obtain the raw compressed data stream for a session load.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the session to load.</param>
        /// <returns>The uncompressed stream data</returns>
        /// <remarks>Implementations MUST provide a seekable Stream instance.</remarks>
        protected override Stream OnSessionStreamLoad(Guid sessionId)
        {
            Stream result;
            String[] savedSessionFiles;

            using (InterprocessLock sessionLock = GetSessionLock(sessionId))
            {
                if (Index.SessionFileExists(sessionId))
                {
                    savedSessionFiles = new[] { GetSessionFileName(sessionId) };
                }
                else
                {
                    //otherwise see if we have any data files for this session.
                    savedSessionFiles = GetSessionFragmentFileNames(sessionId);
                }

                //for this operation (which should only happen from the session explorer) we're guaranteed to get a seaable stream, but
                //using the built in methods to read the set of session files and re-write them such that we don't get fragments only...
                Session session = GetSessionFromFiles(sessionId, savedSessionFiles);
                if (session != null)
                {
                    result = FileSystemTools.GetTempFileStream();
                    session.Write(result);
                    result.Position = 0;
                }
                else
                {
                    result = null;
                }
            }

            if (result == null)
            {
                throw new FileNotFoundException("There is no session in the repository with Id " + sessionId);
            }

            return result;
        }

        /// <summary>
        /// Called to obtain the session file data stream, if any, for a specific session file.  Callers should enclose the return
        /// in a "using" block or call Close when they are done with the stream to ensure it's closed and any associated resources are released.
        /// Throws FileNotFoundException if no session with the supplied identifier can be loaded.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the session that owns the file.</param>
        /// <param name="fileId">The unique identifier of the session file to load.</param>
        /// <returns>A stream containing the compressed data (GLF)</returns>
        protected override Stream OnSessionFileStreamLoad(Guid sessionId, Guid fileId)
        {
            Stream result;

            using (InterprocessLock sessionLock = GetSessionLock(sessionId))
            {
                // The session lock is held only while the file is opened. The returned stream is
                // read afterwards without the lock, and the caller must dispose it.
                result = File.Open(GetSessionFragmentFileName(fileId), FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            return result;
        }

        /// <summary>
        /// Called when a session must be removed from the repository.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the session to remove.</param>
        /// <returns>True if the session was removed successfully, False if there is no matching session.</returns>
        protected override bool OnSessionRemove(Guid sessionId)
        {
            bool result;

            using (InterprocessLock sessionLock = GetSessionLock(sessionId))
            {
                String unifiedFileNamePath = null;
                String[] fragmentFilePaths = null;
                bool removedFile = false;

                using (Index.GetQueryLock())
                {
                    if (Index.SessionFileExists(sessionId))
                    {
                        unifiedFileNamePath = GetSessionFileName(sessionId);
                    }
                    else
                    {
                        fragmentFilePaths = GetSessionFragmentFileNames(sessionId);
                    }
                }

                // A session has either a unified file or fragment files, never both: the index
                // check under the query lock picks exactly one of the two paths.
                if (((String.IsNullOrEmpty(unifiedFileNamePath)) == false) && (File.Exists(unifiedFileNamePath)))
                {
                    //remove the unified session file
                    if (!Log.SilentMode)
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Removing Session File", "Removing session file {0} from repository in directory {1}.", unifiedFileNamePath, Folder);
                    }

                    File.Delete(unifiedFileNamePath);
                    removedFile = true;
                }

                if (fragmentFilePaths != null)
                {
                    // Every fragment is opened with delete sharing first, and the method throws
                    // before deleting anything if one that still exists can't be locked. This
                    // keeps a partly loaded session from losing some of its fragments while others
                    // stay on disk.
                    using (DisposableList<FileLock> fragmentLocks = new DisposableList<FileLock>())
                    {
                        foreach (String fragmentFilePath in fragmentFilePaths)
                        {
                            FileLock fragmentLock = Win32Helper.GetFileLock(fragmentFilePath, FileMode.Open, FileAccess.Read, FileShare.Delete);
                            if ((fragmentLock == null) && File.Exists(fragmentFilePath)) //if it doesn't exist we don't care.
                            {
                                throw new IOException(String.Format("A session data file is currently in use and can't be removed.  File: {0}", fragmentFilePath));
                            }

                            if (fragmentLock != null)
                            {
                                fragmentLocks.List.Add(fragmentLock);
                            }
                        }

                        // The locks collected above stay held until this loop finishes, so
                        // deletion only starts once every fragment is known to be free.
                        foreach (String fragmentFilePath in fragmentFilePaths)
                        {
                            if (File.Exists(fragmentFilePath))
                            {
                                File.Delete(fragmentFilePath);
                                removedFile = true;
                            }
                        }
                    }
                }

                if (!Log.SilentMode)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Removing Session", "Removing session {0} from repository index in directory {1}.", sessionId, Folder);
                }

                //remove the entry from the index
                bool removedInfo;
                try
                {
                    removedInfo = Index.SessionRemove(sessionId);
                }
                catch (Exception ex)
                {
                    if (!Log.SilentMode)
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Error removing session record from the index", "While Removing session {0} from repository index in directory {1} an exception was thrown.  We'll try one more time. Exception:\r\n{2}", sessionId, Folder, ex.Message);
                    }

                    //the session might just be locked, try one more time
                    removedInfo = Index.SessionRemove(sessionId);
                }

                // The result is true if either disk data or the index row went away, so a session
                // whose files were already missing still reports a successful removal.
                result = (removedFile || removedInfo);
            }

            return result;
        }

        /// <summary>
        /// Returns a processing session from the specified repository file - handling the transport issues of local file storage.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the session.</param>
        /// <param name="sessionFileFragments">Zero or more session fragment files for the specified session.</param>
        /// <returns></returns>
        private static Session GetSessionFromFiles(Guid sessionId, String[] sessionFileFragments)
        {
            Session session = null;
            // The files are locked before they're read because the session loads lazily after this
            // method returns. Holding the locks stops the repository from being repacked under a
            // loading session. Files that can't be locked are still tried below.
            using (DisposableList<FileLock> fragmentLocks = new DisposableList<FileLock>())
            {
                foreach (String fragmentFilePath in sessionFileFragments)
                {
                    //we need to actually lock the files because the session will load lazily after we return. This prevents us
                    //from repacking the repository while a session is loading.
                    FileLock fragmentLock = Win32Helper.GetFileLock(fragmentFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                    if (fragmentLock != null)
                    {
                        fragmentLocks.List.Add(fragmentLock);
                    }
                }

                //we create a new collection because we're just going to stack fragment files and then re-use only the result.
                SessionCollection sessions = new SessionCollection();
                foreach (String fragmentFilePath in sessionFileFragments)
                {
                    try
                    {
                        Stream sessionStream = GetSessionStream(sessionId, fragmentFilePath);
                        if (sessionStream != null)
                        {
                            session = sessions.Add(sessionStream, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!Log.SilentMode)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository", "Skipping Session File", "Skipping file {1} of session {0} because of an exception while attempting to load it: {2}",
                                sessionId, fragmentFilePath, ex.Message);
                        }
                    }
                }
            }

            return session;
        }

        /// <summary>
        /// Returns a readable stream from the session fragment no matter whether it's in a package or not.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the session (for logging only)</param>
        /// <param name="fragmentFileNamePath">The fully qualified file path to the session data file</param>
        /// <returns></returns>
        private static Stream GetSessionStream(Guid sessionId, String fragmentFileNamePath)
        {
            Stream result = null;

            if (File.Exists(fragmentFileNamePath))
            {
                if (!Log.SilentMode)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Loading Session File", "Opening session {0} using file {1}.", sessionId, fragmentFileNamePath);
                }

                try
                {
                    result = new FileStream(fragmentFileNamePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                catch (Exception e)
                {
                    if (!Log.SilentMode)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, e, "Loupe.Repository", "Skipping Session File", "Skipping file {1} of session {0} because of an exception while attempting to load it:\r\n{2}", sessionId, fragmentFileNamePath, e.Message);
                    }
                }
            }
            else
            {
                //this means we have entries in the repository index for session files
                //that don't exist on disk.  Normally this is a mal-function of the application
                //or user, so we don't want a silent failure. (but the load should return null) so we don't log it
                //when we're in silent mode.
                if (!Log.SilentMode)
                {
                    Log.Write(LogMessageSeverity.Error, "Loupe.Repository", "Unable to Load File", "Session {0} references file fragment {1} which couldn't be found", sessionId, fragmentFileNamePath);
                }
            }

            return result;
        }

        /// <summary>
        /// Without a file id the result is "&lt;sessionId&gt;.glf". With one it is
        /// "&lt;sessionId&gt;~&lt;fileId&gt;.glf", so each fragment gets its own file next to the
        /// unified one.
        /// </summary>
        private static String GenerateFileName(Guid sessionId, Guid? fileId)
        {
            if (!fileId.HasValue)
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", sessionId, "glf");
            }

            return (String.Format(CultureInfo.InvariantCulture, "{0}~{1}.{2}", sessionId, fileId, "glf"));
        }

        /// <summary>
        /// Queues the session for analysis by increasing its analysis priority by one level.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="userBlocked">True if the user is actively using the app and desires immediate updates in analysis</param>
        public void QueueSessionsForAnalysis(Guid sessionId, bool userBlocked)
        {
            try
            {
                Index.QueueSessionsForAnalysis(sessionId, userBlocked);

                // During a batch the analysis engine isn't notified for each session. A flag is
                // set instead, and OnBatchOperationEnd sends one combined check.
                if (m_InBatchMode)
                {
                    //we're in some kind of batch mode, so we won't actually fire the notification until we're done.
                    m_PendingQueueSessions = true;
                }
                else
                {
                    ForceAnalysisCheck();
                }
            }
            catch (Exception e)
            {
                if (!Log.SilentMode)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, e, "Loupe.Repository", "Error queuing sessions for analysis", "While queuing sessions in this repository for analysis an exception was thrown.  Background analysis may not be performed.\r\nTop exception ({0}):\r\n{1}", e.GetType().FullName, e.Message);
                }
            }
        }

        private void ForceAnalysisCheck()
        {
            // The field is copied to a local first, so a concurrent change to AnalysisEngine can't
            // set it to null between the check and the call.
            IRepositoryAnalysisEngine analysisEngine = m_AnalysisEngine;
            if (analysisEngine != null)
            {
                analysisEngine.CheckForSessions();
            }
        }

        private void CreateSessionAddMarkerFile()
        {
            //We need to create this same-thread synchronized.  Otherwise it's possible to do this:
            //thread-0 : File.Create
            //thread-1 : File.Delete
            //thread-0 : fileStream.Dispose
            //So the file actually never gets removed.
            lock (SessionWriterLock)
            {
                try
                {
                    FileStream fileStream = File.Create(m_SessionAddMarkerFileNamePath);
                    fileStream.Dispose();
                }
                catch (Exception returnImmediately)
                {
                    GC.KeepAlive(returnImmediately); //no big deal
                }
            }
        }

        private void RemoveSessionAddMarkerFile()
        {
            lock (SessionWriterLock)
            {
                try
                {
                    File.Delete(m_SessionAddMarkerFileNamePath);
                }
                catch (Exception returnImmediately)
                {
                    GC.KeepAlive(returnImmediately); //no big deal
                }
            }
        }

        /// <summary>
        /// Collection changes raised by the maintainer are passed on as changes of this repository.
        /// </summary>
        private void Maintainer_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            OnCollectionChanged(e);
        }
    }
}
