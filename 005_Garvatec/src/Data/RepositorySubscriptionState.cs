using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Tracks the state of the subscription to a given repository.  This class is
    /// serialized to disk, which is how the repository synchronization process is started
    /// and restarted.  You can check the values here if you want to see if the repository should
    /// be up to date.
    /// </summary>
    /// <remarks>This class is thread-safe</remarks>
    public class RepositorySubscriptionState
    {
        #region Private Fields
        
        /// <summary>
        /// Category under which every log entry written by this class is filed.
        /// </summary>
        private const string LogCategory = "Loupe.Repository.Subscribe";

        /// <summary>
        /// Single lock guarding every field below. It is reentrant, so Save, Refresh and
        /// SaveSessionDataQueue can be called while a caller already holds it.
        /// </summary>
        private readonly object m_Lock = new object();
        private readonly string m_FileNamePath;
        private readonly string m_BackupFileNamePath;
        private readonly string m_SessionDataQueueFileNamePath;
        private readonly string m_BackupSessionDataQueueFileNamePath;
        /// <summary>
        /// Pending session ids in retrieval order. QueueSessionData skips ids already present, so
        /// each id appears at most once unless the file on disk already held duplicates.
        /// </summary>
        private readonly Queue<Guid> m_SessionDataQueue = new Queue<Guid>(16);

        private long m_SessionsVersion;
        private long m_SessionsDataVersion;
        /// <summary>
        /// Version the queue will reach once fully drained. It is persisted with the queue file,
        /// not with the state file, and only ever moves up.
        /// </summary>
        private long m_SessionDataQueueSessionVersion;
        private DateTimeOffset m_LastContactDt;

        #endregion
        
        #region Internal methods and constructors (not visible outside assembly)
        
        internal RepositorySubscriptionState(string statePath)
        {
            // Two independent files, each with its own ".bak". The state file holds the versions
            // and last contact time, and the queue file holds the pending ids, so either can be
            // restored without the other.
            m_FileNamePath = Path.Combine(statePath, "repository_sync.state");
            m_BackupFileNamePath = m_FileNamePath + ".bak";
            m_SessionDataQueueFileNamePath = Path.Combine(statePath, "pending_session_data.xml");
            m_BackupSessionDataQueueFileNamePath = m_SessionDataQueueFileNamePath + ".bak";

            // A constructor must not throw just because the state file is unreadable. In that case
            // the fields keep their defaults of zero and MinValue.
            try
            {
                // Only the state file is read here. The pending session queue is loaded separately
                // through RefreshSessionDataQueue, so it starts empty until that is called.
                Refresh();
            }
            catch //Refresh() will already have logged the error - don't recurse
            {
            }
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// The last time we contacted the server and successfully refreshed our subscription list.
        /// </summary>
        /// <remarks>In the event we don't have a policy or can't get the polify from the server due to our license
        /// expiring, this is used to calculate expiration.</remarks>
        public DateTimeOffset LastContactDt
        {
            get 
            {
                DateTimeOffset lastContact;

                lock (m_Lock)
                {
                    lastContact = m_LastContactDt;
                }

                return lastContact;
            }
        }

        /// <summary>
        /// Indicates if the given session already has an entry in the queue of sessions for which data still needs to be retrieved.
        /// </summary>
        /// <param name="sessionId">The ID of the session we want to check</param>
        /// <returns>True if the session ID is in the queue, otherwise false</returns>
        public bool HasPendingSessionData(Guid sessionId)
        {
            bool hasPending;

            lock (m_Lock)
            {
                hasPending = m_SessionDataQueue.Contains(sessionId);
            }

            return hasPending;
        }

        /// <summary>
        /// Queue the given session id for retrieval of its full data from the server.
        /// </summary>
        /// <param name="sessionId">The id of the session to queue.</param>
        /// <param name="dataVersion">The latest known session data version for this data.</param>
        public void QueueSessionData(Guid sessionId, long dataVersion)
        {
            // The event is raised after the lock is released, so handlers that call back into this
            // object cannot deadlock against another thread waiting on the lock.
            bool sessionQueued = false;

            lock (m_Lock)
            {
                // A duplicate id is ignored and its dataVersion is not recorded, so the queue
                // version is not raised for it.
                if (m_SessionDataQueue.Contains(sessionId))
                {
                    //silently do nothing.  This is normal if we detect a new updated session to get, but we haven't yet retrieved it.
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, "Redundant attempt to queue session id for data retrieval, will be ignored.", "The session with id {0} has been queued for data retrieval and is already in the queue, so no worries.", sessionId);
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, "Queueing session for full data retrieval", "The session with id {0} has been queued for data retrieval.", sessionId);

                    m_SessionDataQueue.Enqueue(sessionId);

                    // This saves the whole queue to disk, including the id just enqueued, and raises
                    // the stored queue version when dataVersion is higher than it.
                    if (dataVersion > m_SessionDataQueueSessionVersion)
                    {
                        SaveSessionDataQueueSessionVersion(dataVersion);
                    }
                    else
                    {
                        SaveSessionDataQueue();
                    }

                    sessionQueued = true;
                }
            }

            if (sessionQueued)
            {
                OnSessionQueued(new EventArgs());
            }
        }

        /// <summary>
        /// Remove the next session to be retrieved from the queue of sessions to read, and return it's session id
        /// </summary>
        /// <returns>The session id of the next session to be loaded, or Guid.Empty if there are none.</returns>
        public Guid DequeueSessionData()
        {
            Guid retrievedSessionId;

            lock (m_Lock)
            {
                if (m_SessionDataQueue.Count == 0)
                {
                    retrievedSessionId = Guid.Empty;
                }
                else
                {
                    // The queue file is rewritten on every dequeue. A crash after this point means
                    // the id has left the queue on disk as well, so the caller owns retrieving it.
                    retrievedSessionId = m_SessionDataQueue.Dequeue();

                    SaveSessionDataQueue();
                }
            }

            return retrievedSessionId;
        }

        /// <summary>
        /// Return the session id of the next session to be retrieved, without removing it from the queue.
        /// </summary>
        /// <returns>The session id of the next session to be loaded, or Guid.Empty if there are none.</returns>
        public Guid PeekSessionData()
        {
            Guid retrievedSessionId;

            lock (m_Lock)
            {
                // Guid.Empty is the "nothing queued" signal, so an empty Guid must never be
                // enqueued as a real session id.
                retrievedSessionId = (m_SessionDataQueue.Count == 0) ? Guid.Empty : m_SessionDataQueue.Peek();
            }

            return retrievedSessionId;
        }

        /// <summary>
        /// The last known version of sessions for the repository we're subscribed to
        /// </summary>
        public long SessionsVersion 
        {
            get
            {
                long currentValue;

                lock (m_Lock)
                {
                    currentValue = m_SessionsVersion;
                }

                return currentValue;
            }
        }

        /// <summary>
        /// The last known version of session data for the repository we're subscribed to
        /// </summary>
        public long SessionsDataVersion
        {
            get
            {
                long currentValue;

                lock (m_Lock)
                {
                    currentValue = m_SessionsDataVersion;
                }

                return currentValue;
            }
            // Assigning a data version also lifts SessionsVersion to at least that value, keeping
            // SessionsVersion >= SessionsDataVersion. For example, sessions 5 with data set to 8
            // gives sessions 8. Nothing is written to disk here.
            internal set
            {
                lock (m_Lock)
                {
                    m_SessionsDataVersion = value;
                    m_SessionsVersion = Math.Max(m_SessionsVersion, m_SessionsDataVersion); //the sessions version will always be >= data version
                }
            }
        }

        /// <summary>
        /// The last known version of session data in the session data queue
        /// </summary>
        public long SessionDataQueueSessionVersion
        {
            get
            {
                long currentValue;

                lock (m_Lock)
                {
                    currentValue = m_SessionDataQueueSessionVersion;
                }

                return currentValue;
            }
        }

        /// <summary>
        /// Returns the number of items waiting to have their session content loaded
        /// </summary>
        public int SessionDataQueueCount
        {
            get
            {
                int queueCount;

                lock (m_Lock)
                {
                    queueCount = m_SessionDataQueue.Count;
                }

                return queueCount;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Update our understanding of what the sessions version is, using the value we were given.
        /// </summary>
        /// <param name="newVersion">The new sessions version</param>
        public void SaveSessionsVersion(long newVersion)
        {
            lock (m_Lock)
            {
                //Refresh in case there's new data in the file... but only the lastcontact and repo sync database version, because those are the
                //  only things persisted
                Refresh();

                // Versions only move forward. A smaller newVersion leaves the state unchanged and
                // triggers no save and no contact-time update.
                long storedVersion = Math.Max(newVersion, m_SessionsVersion);

                if (storedVersion != m_SessionsVersion)
                {
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, "Updating local sessions version reference", "The local sessions version is being updated from {0} to {1}", m_SessionsVersion, storedVersion);

                    m_SessionsVersion = storedVersion;
                    // Contact time is refreshed only when the version actually advanced. Use
                    // SaveLastContactDt to record a contact that brought no change.
                    m_LastContactDt = DateTimeOffset.Now;

                    //and persist the status
                    Save();                    
                }
            }
        }

        /// <summary>
        /// Update our understanding of what the sessions data version is, using the value we were given.
        /// </summary>
        /// <param name="newVersion">The new sessions version</param>
        public void SaveSessionsDataVersion(long newVersion)
        {
            lock (m_Lock)
            {
                //Refresh in case there's new data in the file... but only the lastcontact and repo sync database version, because those are the
                //  only things persisted
                Refresh();

                // Unlike the SessionsDataVersion setter, this does not raise SessionsVersion, so
                // the two can be saved in either order.
                long storedVersion = Math.Max(newVersion, m_SessionsDataVersion);

                if (storedVersion != m_SessionsDataVersion)
                {
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, "Updating local sessions data version reference", "The local sessions data version is being updated from {0:N0} to {1:N0}", m_SessionsDataVersion, storedVersion);

                    m_SessionsDataVersion = storedVersion;
                    m_LastContactDt = DateTimeOffset.Now;

                    Save();
                }
            }
        }

        /// <summary>
        /// Updates our understanding of what the sessions data version is for the session data queue, using the given value.
        /// </summary>
        /// <param name="newVersion"></param>
        public void SaveSessionDataQueueSessionVersion(long newVersion)
        {
            lock (m_Lock)
            {
                // There is no Refresh here, because the queue version lives in the queue file and
                // a refresh of the state file would not change it.
                long storedVersion = Math.Max(newVersion, m_SessionDataQueueSessionVersion);

                if (storedVersion != m_SessionDataQueueSessionVersion)
                {
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, "Updating session data queue session version reference", "The local session data queue session is being updated from {0:N0} to {1:N0}", m_SessionDataQueueSessionVersion, storedVersion);

                    m_SessionDataQueueSessionVersion = storedVersion;

                    SaveSessionDataQueue();
                }
            }
        }

        /// <summary>
        /// Update our understanding of what the last time we contacted the server was to retrieve subscription data.
        /// </summary>
        public void SaveLastContactDt()
        {
            lock (m_Lock)
            {
                //Refresh in case there's new data in the file... but only the lastcontact and repo sync database version, because those are the
                //  only things persisted
                Refresh();

                DateTimeOffset latestContactTime = DateTimeOffset.Now;

                // This is almost always true because Now changes between calls, so each call
                // normally rewrites the state file.
                if (latestContactTime != m_LastContactDt)
                {
                    m_LastContactDt = latestContactTime;

                    //and persist the status
                    Save();                    
                }
            }
        }

        /// <summary>
        /// Updates the state of the subscription from what is currently persisted
        /// </summary>
        /// <remarks>This will refresh the status from disk, to ensure we're seeing the most up to date status (since it's stored )
        /// If the state can't be read, then nothing will happen (the state of the subscription will be unchanged)</remarks>
        public void Refresh()
        {
            lock (m_Lock)
            {
                bool canUsePrimaryFile = true;

                // A missing primary with a backup present means a save was interrupted part-way,
                // so the backup is promoted to primary.
                if (!File.Exists(m_FileNamePath))
                {
                    //the file doesn't exist - we can just return without refreshing anything.
                    if (File.Exists(m_BackupFileNamePath))
                    {
                        Log.Write(LogMessageSeverity.Information, LogCategory, "Primary subscription stae file not found but backup was found", "We will restore the backup so it can be loaded.");

                        File.Move(m_BackupFileNamePath, m_FileNamePath);
                    }
                    else
                    {
                        canUsePrimaryFile = false;
                    }
                }

                // With no file at all, the in-memory state is reset to the first-run values of
                // MinValue and zero instead of keeping stale values.
                if (!canUsePrimaryFile)
                {
                    //reset our status.
                    m_LastContactDt = DateTimeOffset.MinValue;
                    m_SessionsVersion = 0;
                    m_SessionsDataVersion = 0;

                    return;
                }

                //We have a subscription state, let's refresh our status
                try
                {
                    byte[] fileData = null;

                    bool readDone = false;
                    // This is the deadline for retries, not the start time. Reads are retried
                    // every 100 ms for up to about 10 seconds while another writer or process
                    // holds the file.
                    DateTime readBeginTime = DateTime.Now.AddSeconds(10);
                    while (!readDone)
                    {
                        try
                        {
                            // ReadAllBytes closes the file before parsing, so the handle is not
                            // held during any later Replace or Move.
                            fileData = File.ReadAllBytes(m_FileNamePath); //this is a bit trickier because we need a file read-write lock type read, but we also need dispose of it before attempting to rename.
                            readDone = true;
                        }
                        catch (Exception)
                        {
                            if (DateTime.Now < readBeginTime)
                            {
                                //presume the file is temporarily locked, let's try again.
                                Thread.Sleep(100);
                            }
                            else
                            {
                                // Once the deadline passes, the last read error goes to the outer
                                // catch. That catch logs it and leaves the previous in-memory
                                // state unchanged.
                                throw;
                            }
                        }
                    }

                    // An empty file is treated as a deliberate reset request, not as a corrupt
                    // file.
                    if ((fileData == null) || (fileData.Length == 0))
                    {
                        //reset our status.
                        Log.Write(LogMessageSeverity.Information, LogCategory, "Repository subscription state was reset", "while refreshing the subscription status from it was found to be empty, so we'll interpret that as a request to reset the subscription state.");
                        m_LastContactDt = DateTimeOffset.MinValue;
                        m_SessionsVersion = 0;
                        m_SessionsDataVersion = 0;
                    }
                    else
                    {
                        RepositorySubscriptionStateXml newSubscriptionStateXml;

                        using (MemoryStream dataStream = new MemoryStream(fileData))
                        {
                            XmlSerializer stateSerializer = new XmlSerializer(typeof(RepositorySubscriptionStateXml));
                            newSubscriptionStateXml = (RepositorySubscriptionStateXml)stateSerializer.Deserialize(dataStream);
                        }

                        m_LastContactDt = DataConverter.FromDateTimeOffsetXml(newSubscriptionStateXml.lastContactDt);
                        m_SessionsVersion = newSubscriptionStateXml.sessionsVersion;
                        m_SessionsDataVersion = newSubscriptionStateXml.sessionsDataVersion;
                    }
                }
                catch (Exception ex)
                {
                    // This is logged and swallowed, so callers such as the Save methods continue
                    // with whatever values were loaded before the failure.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to Read Repository Subscription State", "While attempting to read an existing repository subscription state from disk at {0} an exception was thrown, so the state couldn't be completely loaded.\r\nException ({1}): {2}", m_FileNamePath, ex.GetType().FullName, ex.Message);
                }
            } //end lock
        }

        /// <summary>
        /// Completely reset the state back to the way it started.
        /// </summary>
        public void Reset()
        {
            lock (m_Lock)
            {
                // The ".bak" files are removed as well, so the following Refresh and
                // RefreshSessionDataQueue have nothing to restore from.
                Win32Helper.SafeDeleteFile(m_FileNamePath);
                Win32Helper.SafeDeleteFile(m_BackupFileNamePath);
                Win32Helper.SafeDeleteFile(m_SessionDataQueueFileNamePath);
                Win32Helper.SafeDeleteFile(m_BackupSessionDataQueueFileNamePath);
                Refresh();
                RefreshSessionDataQueue();
            }
        }

        /// <summary>
        /// Completely reset the session data queue from what is persisted on disk.
        /// </summary>
        public void RefreshSessionDataQueue()
        {
            LoadSessionDataQueue();
        }
              

        /// <summary>
        /// Persists the current state to disk.
        /// </summary>
        internal void Save()
        {
            lock (m_Lock)
            {
                // This creates the containing directory on first save.
                FileSystemTools.EnsurePathExists(m_FileNamePath);

                RepositorySubscriptionStateXml subscriptionState = new RepositorySubscriptionStateXml();

                // The public getters are used here. They take the same reentrant lock, which is
                // already held.
                subscriptionState.sessionsVersion = SessionsVersion;
                subscriptionState.sessionsDataVersion = SessionsDataVersion;
                subscriptionState.lastContactDt = DataConverter.ToDateTimeOffsetXml(LastContactDt);

                byte[] xmlData;
                
                using (MemoryStream memoryStream = new MemoryStream(2048))
                {
                    XmlSerializer stateSerializer = new XmlSerializer(typeof(RepositorySubscriptionStateXml));
                    stateSerializer.Serialize(memoryStream, subscriptionState);

                    xmlData = memoryStream.ToArray();
                }

                //write out the file.
                string tempFileName = m_FileNamePath + ".tmp";
                bool saveDone = false;
                DateTime saveBeginTime = DateTime.Now.AddSeconds(10);
                while (!saveDone)
                {
                    try
                    {
                        File.WriteAllBytes(tempFileName, xmlData);

                        if (File.Exists(m_FileNamePath))
                        {
                            File.Replace(tempFileName, m_FileNamePath, m_BackupFileNamePath);
                        }
                        else
                        {
                            // File.Replace needs an existing destination, so the very first save
                            // uses a plain move instead.
                            File.Move(tempFileName, m_FileNamePath);
                        }

                        saveDone = true;
                    }
                    catch (Exception ex)
                    {
                        if (DateTime.Now < saveBeginTime)
                        {
                            //presume the file is temporarily locked, let's try again.
                            Thread.Sleep(100);
                        }
                        else
                        {
                            Log.Write(LogMessageSeverity.Verbose, LogWriteMode.Queued, ex, LogCategory, "Unable to Update Repository Subscription State", "While attempting to write out the repository subscription state to disk at {0} an exception was thrown repeatedly, and we exhausted our retries\r\nException ({1}): {2}", m_FileNamePath, ex.GetType().FullName, ex.Message);
                            // Unlike Refresh, a failed save is rethrown to the caller after about
                            // 10 seconds of retries.
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts our state to a string so it's easy for end users to understand this very complex concept
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder stateString = new StringBuilder(1024);

            // The "g" format gives the short date and short time in the current culture.
            stateString.AppendFormat("Last Contact Dt: {0:g}\r\n", LastContactDt);
            stateString.AppendFormat("Sessions Version: {0}\r\n", SessionsVersion);
            stateString.AppendFormat("Sessions Data Version: {0}\r\n", SessionsDataVersion);
            
            return stateString.ToString();
        }
        
        #endregion

        #region Events
        
        /// <summary>
        /// Notifies that there is at least one session id queued for retrieval.
        /// </summary>
        public event EventHandler SessionQueued;

        /// <summary>
        /// Raises the <see cref="SessionQueued"/> event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSessionQueued(EventArgs e)
        {
            // The delegate is copied to a local first so a handler unsubscribing on another thread
            // between the null check and the call cannot cause a null reference.
            EventHandler handlers = SessionQueued;
            if (handlers != null)
            {
                handlers(this, e);
            }
        }

        #endregion
        
        #region Private Methods
        
        /// <summary>
        /// Saves the state of the session data queue to disk.
        /// </summary>
        private void SaveSessionDataQueue()
        {
            Log.Write(LogMessageSeverity.Verbose, LogCategory, "Saving session data queue to disk", "The session data queue for this repository will be saved to disk so the sessions can be retrieved later if this process exits.\r\nQueue data file: {0}", m_SessionDataQueueFileNamePath);

            try
            {
                Guid[] sessionIdArray;
                SessionsListXml sessionsList;

                lock (m_Lock)
                {
                    sessionIdArray = m_SessionDataQueue.ToArray();

                    // An empty queue is persisted by deleting the file and its ".bak", so a later
                    // load with no primary finds no older queue to restore.
                    if ((sessionIdArray == null) || (sessionIdArray.Length == 0))
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Session data queue is empty, clearing stored state", "Because the session data queue is empty, it will be persisted by simply deleting the file on disk.\r\nSession Queue Data File: {0}", m_SessionDataQueueFileNamePath);

                        File.Delete(m_SessionDataQueueFileNamePath);
                        File.Delete(m_BackupSessionDataQueueFileNamePath);

                        return;
                    }

                    sessionsList = new SessionsListXml();
                    // Only the ids and the queue's target version are meaningful. The per-session
                    // deleted and version fields are written as fixed placeholders and ignored on
                    // load.
                    sessionsList.version = m_SessionDataQueueSessionVersion;

                    SessionXml[] sessionXmls = new SessionXml[sessionIdArray.Length];

                    for (int index = 0; index < sessionIdArray.Length;++index)
                    {
                        SessionXml singleSessionXml = new SessionXml();
                        singleSessionXml.id = sessionIdArray[index].ToString();
                        singleSessionXml.deleted = false;
                        singleSessionXml.version = 0;

                        sessionXmls[index] = singleSessionXml;
                    }

                    sessionsList.sessions = sessionXmls;

                    string tempFileName = m_SessionDataQueueFileNamePath + ".tmp";

                    // Unlike Save, there is no retry. Any I/O failure is logged by the outer catch
                    // and the in-memory queue is kept as it is.
                    using (StreamWriter tempWriter = new StreamWriter(tempFileName))
                    {
                        XmlSerializer queueSerializer = new XmlSerializer(typeof(SessionsListXml));
                        queueSerializer.Serialize(tempWriter, sessionsList);
                    }

                    //then write it out the data file
                    if (File.Exists(m_SessionDataQueueFileNamePath))
                    {
                        File.Replace(tempFileName, m_SessionDataQueueFileNamePath, m_BackupSessionDataQueueFileNamePath);
                    }
                    else
                    {
                        File.Move(tempFileName, m_SessionDataQueueFileNamePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // This runs outside the lock, so the count shown in the log may already differ
                // from the one that failed to save.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to save session data queue to disk", "While attempting to save the session queue to disk, an exception was thrown.\r\nQueue data file: {0}\r\nQueue Count: {1}", m_SessionDataQueueFileNamePath, m_SessionDataQueue.Count);
            }
        }

        /// <summary>
        /// Updates the state of the session data queue from what is currently persisted on disk.
        /// </summary>
        /// <remarks>This will RESET the session data queue.  This is sort of the opposite of Save</remarks>
        private void LoadSessionDataQueue()
        {
            Log.Write(LogMessageSeverity.Verbose, LogCategory, "Loading session data queue from disk", "If present, the session data queue stored on disk for this repository will be loaded so the sessions will be retrieved.\r\nQueue data file: {0}", m_SessionDataQueueFileNamePath);

            lock (m_Lock)
            {
                try
                {
                    // Loading replaces the queue instead of merging with it. Ids queued in memory
                    // but never saved are lost.
                    if (m_SessionDataQueue.Count > 0)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogCategory, "Session queue already has items at start of queue load", "When starting the process to load the session queue from disk, it was detected that the queue already has items in it.  These will be dropped (but may come back if they're in the copy on disk)\r\nExiting Items: {0}", m_SessionDataQueue.Count);
                        m_SessionDataQueue.Clear();
                    }
                    
                    //We have a session data queue state, let's refresh our status
                    bool canUsePrimaryFile = true;

                    if (!File.Exists(m_SessionDataQueueFileNamePath))
                    {
                        //the file doesn't exist - we can just return without refreshing anything.
                        if (File.Exists(m_BackupSessionDataQueueFileNamePath))
                        {
                            Log.Write(LogMessageSeverity.Information, LogCategory, "Primary subscription session queue file not found but backup was found", "We will restore the backup so it can be loaded.");

                            // As with the state file, a missing primary with a backup means an
                            // interrupted save, so the backup is promoted.
                            File.Move(m_BackupSessionDataQueueFileNamePath, m_SessionDataQueueFileNamePath);
                        }
                        else
                        {
                            canUsePrimaryFile = false;
                        }

                    }

                    if (!canUsePrimaryFile)
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Session queue state on disk was empty", "The session queue data file was not found, signifying either first time start up or no sessions were left in the queue.");
                        return;
                    }

                    SessionsListXml loadedQueue;

                    XmlSerializer queueSerializer = new XmlSerializer(typeof(SessionsListXml));
                    using (StreamReader reader = new StreamReader(m_SessionDataQueueFileNamePath))
                    {
                        loadedQueue = (SessionsListXml) queueSerializer.Deserialize(reader);
                    }

                    if ((loadedQueue.sessions == null) || (loadedQueue.sessions.Length == 0))
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Session queue state on disk was empty", "The session queue data file was found and successfully parsed, but there were no sessions to load.");
                        return; //nothing more needed
                    }

                    Log.Write(LogMessageSeverity.Information, LogCategory, "Session queue state on disk had sessions to be loaded", "The session queue data file was found and successfully parsed.  It contains {0} sessions to load.  When fully processed the session data version will be {1}", loadedQueue.sessions.Length, loadedQueue.version);

                    // The queue version is taken from the file only when it lists sessions. An
                    // empty list leaves the current version unchanged.
                    m_SessionDataQueueSessionVersion = loadedQueue.version;

                    foreach (SessionXml loadedSessionXml in loadedQueue.sessions)
                    {
                        // A malformed id is skipped and logged, so one bad entry does not stop the
                        // rest of the queue from loading.
                        try
                        {
                            m_SessionDataQueue.Enqueue(new Guid(loadedSessionXml.id));
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to load session id into session data queue", "While attempting to load the session queue from disk, a session failed to parse so it could be loaded.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Ids enqueued before the failure stay in the queue, so a partially read file
                    // still yields a partial queue.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to load session data queue from disk", "While attempting to load the session queue from disk, an exception was thrown.  Recovered Queue Count: {0}", m_SessionDataQueue.Count);
                }
            }
        }

        #endregion
    }
}
