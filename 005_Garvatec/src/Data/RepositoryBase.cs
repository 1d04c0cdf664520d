using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

using Garvatec;
using Garvatec.Analyst.Data;
using Garvatec.Data.Internal;
using Garvatec.Monitor;

#pragma warning disable 420

namespace Garvatec.Data
{
    using Monitor = System.Threading.Monitor;

    /// <summary>
    /// A repository of Garvatec session data
    /// </summary>
    /// <remarks>
    /// <para>The repository supports a rich underlying data format that supports incremental session storage and retrieval of sessions.</para>
    /// <para>This generic class defines the standard interface for a repository.  To actually use a repository it must have a concrete implementation of the
    /// methods defined here.</para>
    /// </remarks>
    [DebuggerDisplay("Id: {Id} Name: {Name}")]
    public abstract class RepositoryBase : IPersistentRepository, IDisposable, IAnalystRepository, ISessionStore, Garvatec.Analyst.AddIn.IRepository, IBatchable, IDynamicDataSource<SessionSummaryCollection>
    {
        private const int SessionLockTimeout = 60;

        // fixed during construction
        private readonly string m_Name;
        private readonly RepositoryFolderCollection m_Folders;

        // general purpose lock for batches, folder modifications and the product manager
        private readonly object m_Lock = new object();

        // lock for init phase
        private readonly object m_IndexManagerLock = new object();

        /// <summary>
        /// -1 means no thread is initializing; a real managed thread id is never negative.
        /// </summary>
        private volatile int m_InitializerThreadId = -1;

        // Serializes all operations that write sessions into the repository.
        protected readonly object SessionWriterLock = new object();

        // always lock on m_Lock to protect m_ModifiedFolders
        private readonly HashSet<Guid> m_ModifiedFolders = new HashSet<Guid>();

        private readonly object m_SessionsCacheLock = new object();

        private readonly ThreadLocal<BatchOperation> t_RootBatch = new ThreadLocal<BatchOperation>();
        private readonly ThreadLocal<BatchOperation> t_TipBatch = new ThreadLocal<BatchOperation>();

        // locked by initLock during setup
        private IndexManager m_IndexManager;

        // locked by initLock during setup
        private string m_Caption;

        // locked by initLock during setup
        private string m_Description;

        // locked by initLock during setup
        private Guid m_Id;

        private bool m_IsDirty;

        // locked by initLock during setup
        private bool m_IsReadOnly;

        private bool m_Disposed;

        // locked by initLock during setup and Dispose but checked unlocked in a lot of different places
        private volatile bool m_Initialized;

        // locked by initLock during setup
        private bool m_Initializing;

        // mostly synchronized to lock as well but we check it unlocked in a couple of places
        private volatile int m_BatchThreads;

        /// <summary>
        /// Update time of the last successful synchronize pass; the next pass asks the index only
        /// for rows changed after it.
        /// </summary>
        private DateTime m_LastIndexRefresh;

        // controls whether and how we should correct times for display
        private UserDataPreferences m_UserDataPreferences;

        // always accessed while holding m_SessionsCacheLock
        private DataSet m_AllSessions;
        private DataSet m_AllSessionsDetails;
        private bool m_SessionsQueryInProgress;
        private bool m_SessionsDetailsQueryInProgress;

        // locked by m_Lock, sometimes accessed unlocked, initialized on-demand by Products
        private RepositoryProductManager m_ProductManager;

        /// <summary>
        /// A separate copy of the display preferences is shared with every summary. Synchronize
        /// updates it from m_UserDataPreferences and then marks the summaries for update.
        /// </summary>
        private readonly UserDataPreferences m_DownstreamUserDataPreferences;
        private BindingListController<SessionSummaryCollection, ISessionSummary> m_SessionListController;

        #region Events

        /// <summary>
        /// Called during the Dispose of the repository
        /// </summary>
        public event EventHandler Closing;

        #endregion

        #region Data Notification Events

        /// <summary>
        /// Notification of an IRepository property change
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notification of a change to the underlying underlying index data
        /// </summary>
        public event CollectionChangeEventHandler CollectionChanged;

        #endregion

        #region Batch Operation Events

        /// <summary>
        /// Called when a batch operation starts
        /// </summary>
        public event EventHandler BatchOperationStart;

        /// <summary>
        /// Called when a batch operation ends
        /// </summary>
        public event EventHandler BatchOperationEnd;

        #endregion

        #region Upgrade Events

        /// <summary>
        /// Called when a repository upgrade is about to start
        /// </summary>
        public event EventHandler UpgradeStart;

        /// <summary>
        /// Called when a repository upgrade has completed
        /// </summary>
        /// <remarks>
        /// Note this is called even if the repository upgrade wasn't successful
        /// </remarks>
        public event DatabaseUpgradeEventHandler UpgradeEnd;

        #endregion

        /// <summary>
        /// Base constructor for a repository using the currently configured repository settings
        /// </summary>
        /// <param name="name">The caption or name to use to describe this repository</param>
        /// <param name="foldersReadOnly">Whether the folders structure can be edited in the repository</param>
        protected RepositoryBase(string name, bool foldersReadOnly)
        {
            m_Name = name;
            m_Folders = new RepositoryFolderCollection(this, null);
            m_DownstreamUserDataPreferences = new UserDataPreferences();

            // Subscribing to a static event keeps this instance alive until Dispose unsubscribes
            // it.
            RepositoryManager.PropertyChanged += RepositoryManager_PropertyChanged;
        }

        #region Public Properties

        /// <summary>
        /// The unique id associated with this repository.
        /// </summary>
        public Guid Id
        {
            get
            {
                EnsureInitialized();
                return m_Id;
            }
        }

        /// <summary>
        /// Whether changes have been made that need to be persisted
        /// </summary>
        public bool IsDirty
        {
            get { return m_IsDirty; }
            protected set { m_IsDirty = value; }
        }


        /// <summary>
        /// True only if this repository has already been disposed and can't be used for anything.
        /// </summary>
        public bool IsDisposed
        {
            get { return m_Disposed; }
        }

        /// <summary>
        /// Does this repository support modification or is it read-only?
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_IsReadOnly; }
            protected set { m_IsReadOnly = value; }
        }

        /// <summary>
        /// The unique name of this repository
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// A display name (usually shorter than the name) to use for this repository.
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                if (value != m_Caption)
                {
                    m_Caption = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Caption"));
                }
            }
        }

        /// <summary>
        /// A longer description suitable for providing detail to the user about the purpose of this repository.
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set
            {
                if (value != m_Description)
                {
                    m_Description = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Description"));
                }
            }
        }

        /// <summary>
        /// Get the list of product/application names tied to sessions in this repository.
        /// </summary>
        /// <remarks>
        /// This property can be VERY slow to retrieve the first time.  After that it's cached so once you have it it's simple.
        /// </remarks>
        public IList<IRepositoryProduct> Products
        {
            get
            {
                // The manager is created once under the lock. Its first Products read can be slow
                // and runs outside the lock.
                lock(m_Lock)
                {
                    if (m_ProductManager == null)
                        m_ProductManager = new RepositoryProductManager(GetSessionProducts);
                }

                return m_ProductManager.Products;
            }
        }

        /// <summary>
        /// The top level folders of this repository.
        /// </summary>
        public RepositoryFolderCollection Folders
        {
            get { return m_Folders; }
        }

        #endregion

        #region IAnalystRepository Implementation

        /// <summary>
        /// Shortcut for retrieving read-only sessions from this repository.
        /// </summary>
        ISession Garvatec.Analyst.AddIn.IRepository.LoadSession(Guid sessionId)
        {
            return new ReadOnlySession(GetSession(sessionId, null));
        }

        #endregion

        #region Remove Methods

        /// <summary>
        /// Remove the requested session from the repository.
        /// </summary>
        /// <param name="sessionId"></param>
        public bool Remove(Guid sessionId)
        {
            using(ProgressMonitorStack monitors = new ProgressMonitorStack("Removing session"))
            {
                return Remove(monitors, sessionId);
            }
        }

        /// <summary>
        /// Remove the requested sessions from the repository.
        /// </summary>
        /// <param name="sessionIds"></param>
        public bool Remove(IList<Guid> sessionIds)
        {
            using(ProgressMonitorStack monitors = new ProgressMonitorStack("Removing sessions"))
            {
                return Remove(monitors, sessionIds);
            }
        }

        #endregion


        #region IDisposable Implementation

        /// <summary>
        /// Dispose the respository releasing internally consumed resources.
        /// </summary>
        /// <remarks>
        /// <para>The index is not stored in-memory so it is quite lightweight and releasing unreferenced reposities is not 
        /// required to release memory resources (but it is good practice).</para>
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release the resources held by the repository.
        /// </summary>
        /// <param name="releaseManaged">True to release managed resources as well.</param>
        protected virtual void Dispose(bool releaseManaged)
        {
            // Lock order is the index lock first, then the session writer lock. Any other code
            // that takes both must use the same order or it can deadlock against Dispose.
            lock(m_IndexManagerLock)
            {
                lock(SessionWriterLock)
                {
                    // Dispose can be called more than once. Only the first call releases anything,
                    // but every call pulses both locks.
                    if (!m_Disposed)
                    {
                        if (releaseManaged)
                        {
                            // Closing is raised while both locks are held, so handlers must not
                            // wait on another thread that needs either lock.
                            OnClosing();

                            if (m_IndexManager != null)
                                m_IndexManager.Dispose();

                            if (m_UserDataPreferences != null)
                                m_UserDataPreferences.PropertyChanged -= UserDataPreferencesOnPropertyChanged;

                            // RepositoryManager.PropertyChanged is static and keeps this instance
                            // reachable. Dispose is the only place that removes the subscription.
                            RepositoryManager.PropertyChanged -= RepositoryManager_PropertyChanged;

                            ClearSessionCache();
                        }

                        m_Disposed = true;
                    }

                    // Wakes threads waiting on either lock so they can see that the repository is
                    // disposed.
                    Monitor.PulseAll(SessionWriterLock);
                }

                Monitor.PulseAll(m_IndexManagerLock);
            }
        }

        #endregion

        /// <summary>
        /// Get summary statistics about the contents of the repository.
        /// </summary>
        /// <param name="sessions">The total number of sessions in the repository.</param>
        /// <param name="problemSessions">The total number of sessions in the repository with any critical or error messages.</param>
        /// <param name="files">The total number of files in the repository.</param>
        /// <param name="fileBytes">The total size of all the files in the repository.</param>
        public void GetStats(out int sessions, out int problemSessions, out int files, out long fileBytes)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetStats",
                Log.SilentMode == false,
                "Retrieving statistics from repository\r\nRepository: '{0}'",
                "Finished retrieving statistics for repository\r\nRepository: '{0}'", Index.DatabasePath))
            {
                Index.RepositoryStats(out sessions, out problemSessions, out files, out fileBytes);
            }
        }

        /// <summary>
        /// Add the provided session to the index and persist it to permanent storage
        /// </summary>
        /// <param name="session">The session to be added</param>
        /// <remarks>
        /// <para>This disconnected version of add is required when adding a session from a remote computer or otherwise without direct access to the active Session object.</para>
        /// </remarks>
        public bool AddSession(Server.Data.SessionXml session)
        {
            bool result = false;

            using(RepositoryMetric metric = new RepositoryMetric(this, "AddSession",
                                                    Log.SilentMode == false,
                                                    "Adding session summary to repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished adding session to repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    session, Index.DatabasePath))
            {
                EnsureInitialized();

                if (session == null)
                    throw new ArgumentNullException("session", "No session was provided to add to the respository.");

                IndexManager index = Index;
                lock(SessionWriterLock)
                {
                    result = index.AddOrUpdateSession(session);
                    // Wakes threads waiting on the writer lock now that the write is done.
                    Monitor.PulseAll(SessionWriterLock);
                }

                // The change event is raised after the writer lock is released, so handlers that
                // read the repository do not run inside it.
                OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, new Guid(session.id)));
            }

            return result;
        }

        /// <summary>
        /// Add a session (active or complete) to the session log.
        /// </summary>
        /// <remarks>Any changes made to the session after this call will not automatically be reflected in the data store.
        /// This does not delete the source session, just copies its content into the repository.</remarks>
        public void AddSession(Garvatec.Monitor.Session item)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "AddSession",
                                                    Log.SilentMode == false,
                                                    "Adding session to repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished adding session to repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    item, Index.DatabasePath))
            {
                EnsureInitialized();

                if (item == null)
                    throw new ArgumentNullException("item", "No session was provided to add to the respository.");

                lock(SessionWriterLock)
                {
                    OnSessionMerge(item);
                    Monitor.PulseAll(SessionWriterLock);
                }

                OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, item.Id));
            }
        }

        /// <summary>
        /// Add a session (active or complete) to the session log.
        /// </summary>
        /// <remarks>Any changes made to the session after this call will not automatically be reflected in the data store.
        /// This does not delete the source session, just copies its content into the repository.</remarks>
        public bool AddSession(Stream sessionStream)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "AddSession",
                                                    Log.SilentMode == false,
                                                    "Adding session stream to repository\r\nRepository: '{0}'",
                                                    "Finished adding session stream to repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                EnsureInitialized();

                if (sessionStream == null)
                    throw new ArgumentNullException("sessionStream", "No session was provided to add to the respository.");

                lock(SessionWriterLock)
                {
                    OnSessionMerge(sessionStream);
                    Monitor.PulseAll(SessionWriterLock);
                }

                // The stream version does not know the session id, so listeners get a null
                // element.
                OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
            }

            return true;
        }

        /// <summary>
        /// Add a session Id to session log of recently accessed sessions.
        /// </summary>
        /// <param name="sessionId">The Id of the session to add.</param>
        /// <remarks>
        /// This is a bit of a hack because the index data is intentionally read-only, but the recent sessions list is stored external to it.  
        /// This method allows you to add a session Id to the recent sessions list so that GetRecentSessions() will now return it.
        /// If the session is already in the recent list it will be moved to the top of that list.  For most consumers this means
        /// that the recent sessions will always contain this session.
        /// 
        /// Note that this call has a side effect of clearing the session cache so everything will be re-acquired on next access. 
        /// That's unfortunate but there is no better way to keep the collection updated without that.
        /// 
        /// If you don't call this then GetRecentSessions() will still return any session Ids in either the recent log or the most recently
        /// changed sessions list.  This method allows you to ensure a session id will be in GetRecentSessions() even if if wasn't
        /// remotely eligible to be in there based on most-recently-changed or date.
        /// </remarks>
        public void AddRecentSession(Guid sessionId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "AddRecentSession",
                                                    Log.SilentMode == false,
                                                    "Adding recent session\r\n Session: {0}\r\nRepository: '{1}'",
                                                    "Finished adding recent session\r\n Session: {0}\r\nRepository: '{1}'",
                                                    sessionId, Index.DatabasePath))
            {
                // This runs as background work, so any failure is logged and swallowed instead of
                // thrown.
                try
                {
                    Index.AddRecentSession(sessionId);

                    ClearSessionCache(); // because the recent sessions list would be affected, so it would be unsafe to leave it cached.
                }
                catch(Exception ex)
                {
                    Log.RecordException(0, ex, null, "Loupe.Repository", true); //not allowed to fail out, this is a background operation.
                }
            }
        }


        #region Import Methods

        /// <summary>
        /// Import the specified file or all files within the specified folder (recursively) into the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting).</param>
        /// <param name="fileOrFolderPath">Path to the file or folder to be imported</param>
        /// <remarks>This method can be used to add both individual session files as well as folders full of sessions.</remarks>
        public void Merge(ProgressMonitorStack progressMonitors, string fileOrFolderPath)
        {
            Merge(progressMonitors, fileOrFolderPath, null);
        }

        /// <summary>
        /// Import the specified file or all files within the specified folder (recursively) into the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting).</param>
        /// <param name="fileOrFolderPath">Path to the file or folder to be imported</param>
        /// <param name="destinationFolder">The repository folder to which the file(s) should be imported</param>
        /// <remarks>This method can be used to add both individual session files as well as folders full of sessions.</remarks>
        public void Merge(ProgressMonitorStack progressMonitors, string fileOrFolderPath, RepositoryFolder destinationFolder)
        {
            if (progressMonitors == null)
            {
                using(ProgressMonitorStack monitors = new ProgressMonitorStack("Merging"))
                {
                    Merge(monitors, fileOrFolderPath, destinationFolder);
                }
                return;
            }
            using(RepositoryMetric metric = new RepositoryMetric(this, "Merge",
                                                    Log.SilentMode == false,
                                                    "Merging file or folder path to repository.\r\nFile or Folder Path: '{0}'\r\nRepository: '{1}'",
                                                    "Finished file or folder path to repository.\r\nFile or Folder Path: '{0}'\r\nRepository: '{1}'",
                                                    fileOrFolderPath, Index.DatabasePath))
            {
                EnsureInitialized();

                if (String.IsNullOrEmpty(fileOrFolderPath))
                    throw new ArgumentNullException("fileOrFolderPath", "Unable to merge because no file or folder path was specified.");

                // A path that is not an existing directory is treated as a file. A missing path
                // therefore fails in MergeFile, not here.
                using(ProgressMonitor progress = progressMonitors.NewMonitor(this, "Merging...", 1))
                {
                    //which is it?
                    if (Directory.Exists(fileOrFolderPath))
                    {
                        progress.Update("Merging Folder...", 0, 1);
                        MergeFolder(progressMonitors, fileOrFolderPath, destinationFolder);
                    }
                    else
                    {
                        progress.Update("Merging File...", 0, 1);
                        MergeFile(progressMonitors, fileOrFolderPath, destinationFolder);
                    }
                }
            }
        }

        /// <summary>
        /// Import all files within the specified folder (recursively) into the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting).</param>
        /// <param name="path">Path to the folder to be imported</param>
        public void MergeFolder(ProgressMonitorStack progressMonitors, string path)
        {
            MergeFolder(progressMonitors, path, null);
        }

        /// <summary>
        /// Import all files within the specified folder (recursively) into the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting).</param>
        /// <param name="path">Path to the folder to be imported</param>
        /// <param name="destinationFolder">The repository folder to which the file(s) should be imported</param>
        public void MergeFolder(ProgressMonitorStack progressMonitors, string path, RepositoryFolder destinationFolder)
        {
            if (progressMonitors == null)
            {
                using(ProgressMonitorStack monitors = new ProgressMonitorStack("Merging"))
                {
                    MergeFolder(monitors, path, destinationFolder);
                }
                return;
            }
            using(RepositoryMetric metric = new RepositoryMetric(this, "MergeFolder",
                                                    Log.SilentMode == false,
                                                    "Merging folder to repository\r\nFolder Path: '{0}'\r\nRepository: '{1}'",
                                                    "Finished Merging folder to repository\r\nFolder Path: '{0}'\r\nRepository: '{1}'",
                                                    path, Index.DatabasePath))
            {
                EnsureInitialized();

                if (String.IsNullOrEmpty(path))
                    throw new ArgumentNullException("path", "Unable to merge folder because no path was specified.");

                // Each file merged inside this batch starts a nested batch, so the list refresh
                // only happens when this outer batch ends.
                using(BatchOperation batch = BatchStart())
                {
                    using(ProgressMonitor progress = progressMonitors.NewMonitor(this, "Opening Path", 1))
                    {
                        DirectoryInfo directory = new DirectoryInfo(path);

                        progress.Update(String.Format(CultureInfo.InvariantCulture, "Merging folder {0} into this repository.", path), 0, 1);
                        MergeDirectory(progressMonitors, directory, destinationFolder);
                    }

                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
                }
            }
        }

        /// <summary>
        /// Import the specified file into the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting)</param>
        /// <param name="fileNamePath">Path to the file to be imported</param>
        public void MergeFile(ProgressMonitorStack progressMonitors, string fileNamePath)
        {
            MergeFile(progressMonitors, fileNamePath, null);
        }

        /// <summary>
        /// Import the specified file into the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting)</param>
        /// <param name="fileNamePath">Path to the file to be imported</param>
        /// <param name="destinationFolder">The repository folder to which the file(s) should be imported</param>
        public void MergeFile(ProgressMonitorStack progressMonitors, string fileNamePath, RepositoryFolder destinationFolder)
        {
            if (progressMonitors == null)
            {
                using(ProgressMonitorStack monitors = new ProgressMonitorStack("Merging"))
                {
                    MergeFile(monitors, fileNamePath, destinationFolder);
                }
                return;
            }
            using(RepositoryMetric metric = new RepositoryMetric(this, "MergeFile",
                                                    Log.SilentMode == false,
                                                    "Merging file to repository\r\nFolder Path: '{0}'\r\nRepository: '{1}'",
                                                    "Finished Merging file to repository\r\nFolder Path: '{0}'\r\nRepository: '{1}'",
                                                    fileNamePath, Index.DatabasePath))
            {
                EnsureInitialized();

                if (String.IsNullOrEmpty(fileNamePath))
                    throw new ArgumentNullException("fileNamePath", "Unable to merge file because no file was specified.");

                using(BatchOperation batch = BatchStart())
                {
                    using(ProgressMonitor progress = progressMonitors.NewMonitor(this, "Merging file", 1))
                    {
                        lock(SessionWriterLock)
                        {
                            OnMergeFile(fileNamePath, destinationFolder);
                            Monitor.PulseAll(SessionWriterLock);
                        }
                    }

                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
                }
            }
        }

        #endregion

        #region Remove Methods

        /// <summary>
        /// Remove the requested session from the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting)</param>
        /// <param name="sessionId">Unique id for the session to be removed</param>
        public bool Remove(ProgressMonitorStack progressMonitors, Guid sessionId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "Remove",
                                        Log.SilentMode == false,
                                        "Removing session from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                        "Finished removing session from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                        sessionId, Index.DatabasePath))
            {
                EnsureInitialized();

                bool removed = false;

                lock(SessionWriterLock)
                {
                    //Offer up to our derived implementation the opportunity to remove the log file from storage
                    if (OnSessionRemove(sessionId))
                        removed = true;

                    Monitor.PulseAll(SessionWriterLock);
                }

                if (removed)
                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, sessionId));

                return removed;
            }
        }

        /// <summary>
        /// Remove the requested session from a specific folder in the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting)</param>
        /// <param name="sessionId">Unique id for the session to be removed</param>
        /// <param name="folderId">Unique id for the folder</param>
        public bool Remove(ProgressMonitorStack progressMonitors, Guid sessionId, Guid folderId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "Remove",
                                        Log.SilentMode == false,
                                        "Removing session from folder\r\nSession Id: {0}\r\nFolder: '{1}'\r\nRepository: '{2}'",
                                        "Finished removing session from folder\r\nSession Id: {0}Folder: '{1}'\r\nRepository: '{2}'",
                                        sessionId, folderId, Index.DatabasePath))
            {
                EnsureInitialized();

                bool removed = Index.RemoveFolderSession(folderId, sessionId);

                return removed;
            }
        }

        /// <summary>
        /// Remove the specified sessions from the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting)</param>
        /// <param name="sessionIds">Unique id for the session to be removed</param>
        public bool Remove(ProgressMonitorStack progressMonitors, IList<Guid> sessionIds)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "RemoveSessions",
                                                    Log.SilentMode == false,
                                                    "Removing sessions from repository\r\nRepository: '{0}'",
                                                    "Finished removing session from repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                EnsureInitialized();

                bool removed = false;

                // sessionIds must not be null; its Count is read before the loop.
                using(ProgressMonitor progress = progressMonitors.NewMonitor(this, "Deleting Sessions", sessionIds.Count))
                {
                    using(BatchOperation batch = BatchStart())
                    {
                        Exception firstFailure = null;

                        int index = 1;
                        foreach (Guid deleteId in sessionIds)
                        {
                            progress.Update(String.Format(FileSystemTools.UICultureFormat,"Deleting session {0} of {1}", index, sessionIds.Count), index++);

                            try
                            {
                                bool deleted = Remove(progressMonitors, deleteId);
                                if (deleted)
                                    removed = true;
                            }
                            catch(Exception ex)
                            {
                                if (Log.SilentMode == false)
                                {
                                    // Each failure is logged and the loop goes on, so every id
                                    // gets an attempt. Only the first exception is rethrown
                                    // afterwards.
                                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository",
                                                    "Unable to remove a session from the repository",
                                                    "While attempting to remove a session from the repository an exception was thrown.  The session is still at least partially in the repository.\r\nSession Id: {0}\r\nRepostory: '{1}'\r\nException: {2}",
                                                    deleteId, Index.DatabasePath, ex.Message);
                                }

                                if(firstFailure == null)
                                    firstFailure = ex;
                            }
                        }

                        if (firstFailure != null)
                        {
                            // The rethrow happens inside the batch scope, so the batch still ends
                            // and refreshes the list while the exception propagates.
                            throw new GarvatecException(string.Format("One or more of the sessions could not be removed. {0}", firstFailure.Message), firstFailure);
                        }
                    }
                }

                return removed;
            }
        }

        /// <summary>
        /// Remove the specified sessions from a specific folder in the repository.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack under which progress will be reported (can be null if you don't want to participate in progress reporting)</param>
        /// <param name="sessionIds">Unique id for the session to be removed</param>
        /// <param name="folderId">Unique id for the folder</param>
        public bool Remove(ProgressMonitorStack progressMonitors, IList<Guid> sessionIds, Guid folderId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "RemoveSessions",
                                                    Log.SilentMode == false,
                                                    "Removing sessions from folder in repository\r\nFolder: {0}\r\nRepository: '{1}'",
                                                    "Finished removing session from repository\r\nFolder: {0}\r\nRepository: '{1}'",
                                                    folderId, Index.DatabasePath))
            {
                EnsureInitialized();

                bool removed = false;

                using(ProgressMonitor progress = progressMonitors.NewMonitor(this, "Deleting Sessions", sessionIds.Count))
                {
                    using(BatchOperation batch = BatchStart())
                    {
                        Exception firstFailure = null;

                        int index = 1;
                        foreach (Guid deleteId in sessionIds)
                        {
                            progress.Update(String.Format(FileSystemTools.UICultureFormat, "Removing session {0} of {1}", index, sessionIds.Count), index++);

                            try
                            {
                                bool deleted = Remove(progressMonitors, deleteId, folderId);
                                if (deleted)
                                    removed = true;
                            }
                            catch (Exception ex)
                            {
                                if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository",
                                                    "Unable to remove a session from a folder in the repository",
                                                    "While attempting to remove a session from a folder the repository an exception was thrown.  The session is still at least partially in the repository.\r\nSession Id: {0}Folder Id: {1}\r\nRepostory: '{2}'\r\nException: {3}",
                                                    deleteId, folderId, Index.DatabasePath, ex.Message);
                                }

                                if (firstFailure == null)
                                    firstFailure = ex;
                            }
                        }

                        if (firstFailure != null)
                        {
                            throw new GarvatecException(string.Format("One or more of the sessions could not be removed. {0}", firstFailure.Message), firstFailure);
                        }
                    }
                }

                return removed;
            }
        }

        #endregion

        #region Page methods

        /// <summary>
        /// Get information about a folder in the repository.
        /// </summary>
        /// <param name="folderId">Unique id of the folder</param>
        public RepositoryFolder GetFolder(Guid folderId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetFolder",
                                                    Log.SilentMode == false,
                                                    "Getting folder from repository\r\nFolder: '{0}'\r\nRepository: '{1}'",
                                                    "Finished getting folder from repository\r\nFolder: '{0}'\r\nRepository: '{1}'",
                                                    folderId, Index.DatabasePath))
            {
                if(! Index.FolderExists(folderId))
                    throw new KeyNotFoundException("There is no folder in the repository with the provided Id " + folderId);

                return FindFolder(folderId);
            }
        }

        /// <summary>
        /// Get a dataset of all the folders which are parents of the specified application id.
        /// </summary>
        /// <param name="folderId">Unique id of the folder</param>
        public DataSet GetFolderPath(Guid folderId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetFolderPath",
                                                    Log.SilentMode == false,
                                                    "Getting path of folder from repository\r\nFolder: '{0}'\r\nRepository: '{1}'",
                                                    "Finished getting path of folder from repository\r\nFolder: '{0}'\r\nRepository: '{1}'",
                                                    folderId, Index.DatabasePath))
            {
                return Index.GetFolderPath(folderId);
            }
        }

        /// <summary>
        /// Retrieve a session from the repository
        /// </summary>
        /// <param name="sessionId">Unique ID of the session to retrieve</param>
        /// <returns>A new session object that is not currently bound to any of the session agent's collections</returns>
        /// <remarks>
        /// It's important to note that the session queried is not linked to an active session agent in any way.  Consequently:
        /// a) It does not add the session to the current list of sessions being managed by the agent.
        /// b) It does not prevent the saving of a session currently being managed by the agent with the same id.
        /// </remarks>
        public Garvatec.Monitor.Session GetSession(Guid sessionId)
        {
            return GetSession(sessionId, null);
        }

        /// <summary>
        /// Retrieve a session from the repository
        /// </summary>
        /// <param name="sessionId">Unique ID of the session to retrieve</param>
        /// <param name="fragmentId">Unique ID of a specific session file to retrieve.  If provided only this session file will be returned. If not specified the latest session file available will be returned.</param> 
        /// <returns>A new session object that is not currently bound to any of the session agent's collections</returns>
        /// <remarks>
        /// <para>It's important to note that the session queried is not linked to an active session agent in any way.  Consequently:</para>
        /// <para>a) It does not add the session to the current list of sessions being managed by the agent.</para>
        /// <para>b) It does not prevent the saving of a session currently being managed by the agent with the same id.</para>
        /// </remarks>
        public Garvatec.Monitor.Session GetSession(Guid sessionId, Guid? fragmentId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSession",
                                                    Log.SilentMode == false,
                                                    "Getting session from repository\r\nSession Id: {0}\r\nFragment Id: {1}\r\nRepository: '{2}'",
                                                    "Finished getting session from repository\r\nSession Id: {0}\r\nFragment Id: {1}\r\nRepository: '{2}'",
                                                    sessionId, fragmentId, Index.DatabasePath))
            {
                EnsureInitialized();

                Garvatec.Monitor.Session session = OnSessionLoad(sessionId, fragmentId);

                return session;
            }
        }

        /// <summary>
        /// Retrieve a stream of the requested session from the repository
        /// </summary>
        /// <param name="sessionId">Unique ID of the session to retrieve</param>
        /// <returns>A stream of the log file.</returns> 
        /// <remarks>
        /// Remember to dispose of this stream.  The stream will use memory proportional to session size, about 10 percent.
        /// </remarks>
        public Stream LoadSessionStream(Guid sessionId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "LoadSessionStream",
                                                    Log.SilentMode == false,
                                                    "Getting session stream from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished getting session stream from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    sessionId, Index.DatabasePath))
            {
                EnsureInitialized();

                Stream sessionStream = OnSessionStreamLoad(sessionId);

                // The position is only reset when there is content; an empty or null stream is
                // returned unchanged.
                if ((sessionStream != null) && (sessionStream.Length > 0))
                    sessionStream.Position = 0; //make sure it's at the beginning so the caller doesn't have to set this.

                return sessionStream;
            }
        }

        /// <summary>
        /// Retrieve a file of the requested session from the repository
        /// </summary>
        /// <param name="sessionId">Unique ID of the session to retrieve</param>
        /// <param name="fileId">Unique ID of the session file to retrieve</param>
        /// <returns>A stream of the log file.</returns> 
        /// <remarks>
        /// Remember to dispose of this stream.  The stream will use memory proportional to session size, about 10 percent.
        /// </remarks>
        public Stream LoadSessionFileStream(Guid sessionId, Guid fileId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "LoadSessionStream",
                                                    Log.SilentMode == false,
                                                    "Getting session file stream from repository\r\nSession Id: {0}\r\nFile Id: {1}\r\nRepository: '{2}'",
                                                    "Finished getting session stream from repository\r\nSession Id: {0}\r\nFile Id: {1}\r\nRepository: '{2}'",
                                                    sessionId, fileId, Index.DatabasePath))
            {
                EnsureInitialized();

                Stream fragment = OnSessionFileStreamLoad(sessionId, fileId);

                if ((fragment != null) && (fragment.Length > 0))
                    fragment.Position = 0; //make sure it's at the beginning so the caller doesn't have to set this.

                return fragment;
            }
        }

        /// <summary>
        /// Query the header index of the specified session (without the details)
        /// </summary>
        public void GetSession(Guid sessionId, out string productName, out string applicationName,
                                               out string environmentName, out string promotionLevelName, out ApplicationType applicationType,
                                               out string applicationDescription, out Version applicationVersion,
                                               out string caption, out SessionStatus status, out string timeZoneCaption,
                                               out DateTimeOffset startDateTime, out DateTimeOffset endDateTime, out int durationSec,
                                               out Version agentVersion, out string userName, out string userDomainName,
                                               out string hostName, out string DnsDomainName, 
                                               out bool isNew, out bool isComplete, out bool hasData,
                                               out int messageCount, out int criticalMessageCount, out int errorMessageCount, out int warningMessageCount,
                                               out DateTimeOffset addedDateTime, out DateTimeOffset updatedDateTime, out string updateUser)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionSummary",
                                                    Log.SilentMode == false,
                                                    "Getting session summary from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished getting session summary from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    sessionId, Index.DatabasePath))
            {
                Index.SessionGet(sessionId, out productName, out applicationName,
                                                   out environmentName, out promotionLevelName, out applicationType,
                                                   out applicationDescription, out applicationVersion,
                                                   out caption, out status, out timeZoneCaption,
                                                   out startDateTime, out endDateTime, out durationSec,
                                                   out agentVersion, out userName, out userDomainName,
                                                   out hostName, out DnsDomainName,
                                                   out isNew, out isComplete, out hasData,
                                                   out messageCount, out criticalMessageCount, out errorMessageCount, out warningMessageCount,
                                                   out addedDateTime, out updatedDateTime, out updateUser);
            }
        }

        /// <summary>
        /// Query the repository to retrieve the most recent update time for the index of the specified session.
        /// </summary>
        /// <remarks>
        /// <para>This is an expensive call to do when all you really want is the update time.  This requires querying a lot of information to get one small field out.</para>
        /// </remarks>
        public DateTimeOffset GetSessionUpdateTime(Guid sessionId)
        {
            string productName;
            string applicationName;
            string environmentName;
            string promotionLevelName;
            ApplicationType applicationType;
            string applicationDescription;
            Version applicationVersion;

            string caption;
            SessionStatus status;
            string timeZoneCaption;
            DateTimeOffset startDateTime;
            DateTimeOffset endDateTime;
            int durationSec;

            Version agentVersion;
            string userName;
            string userDomainName;
            string hostName;
            string DnsDomainName;

            bool isNew;
            bool isComplete;
            bool hasData;
            int messageCount;
            int criticalMessageCount;
            int errorMessageCount;
            int warningMessageCount;
            DateTimeOffset addedDateTime;
            DateTimeOffset updatedDateTime;
            string updateUser;

            GetSession(sessionId, out productName, out applicationName,
                                              out environmentName, out promotionLevelName, out applicationType,
                                              out applicationDescription, out applicationVersion,
                                              out caption, out status, out timeZoneCaption,
                                              out startDateTime, out endDateTime, out durationSec,
                                              out agentVersion, out userName, out userDomainName,
                                              out hostName, out DnsDomainName,
                                              out isNew, out isComplete, out hasData,
                                              out messageCount, out criticalMessageCount, out errorMessageCount, out warningMessageCount,
                                              out addedDateTime, out updatedDateTime, out updateUser);

            return updatedDateTime;
        }

        /// <summary>
        /// Query the detail index of the specified session
        /// </summary>
        public void GetSessionDetails(Guid sessionId, out int OsPlatformCode, out Version OsVersion, out string OsServicePack, out string OsCultureName,
                                      out System.Reflection.ProcessorArchitecture OsArchitecture, out System.Windows.Forms.BootMode OsBootMode, out int OsSuiteMaskCode, out int OsProductTypeCode,
                                      out Version runtimeVersion, out System.Reflection.ProcessorArchitecture runtimeArchitecture, out string currentCultureName, 
                                      out string currentUICultureName,
                                      out int memoryMb, out int processors, out int processorCores,
                                      out bool userInteractive, out bool terminalServer, out int screenWidth, out int screenHeight, out int colorDepth,
                                      out string commandLine)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionDetails",
                                                    Log.SilentMode == false,
                                                    "Getting session details from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished getting session details from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    sessionId, Index.DatabasePath))
            {
                Index.SessionDetailsGet(sessionId, out OsPlatformCode, out OsVersion, out OsServicePack, out OsCultureName,
                                      out OsArchitecture, out OsBootMode, out OsSuiteMaskCode, out OsProductTypeCode,
                                      out runtimeVersion, out runtimeArchitecture, out currentCultureName, out currentUICultureName,
                                          out memoryMb, out processors, out processorCores,
                                          out userInteractive, out terminalServer, out screenWidth, out screenHeight, out colorDepth, out commandLine);
            }
        }

        /// <summary>
        /// Get the current user assignable session properties from the repository.
        /// </summary>
        /// <param name="sessionId">The session of interest</param>
        /// <returns>A dataset of session properties. Return dataset will have a single table; returns empty if
        ///such a session is not found in the repository.</returns>
        /// <remarks>
        /// Expected fields from the returned dataset: Session_Id, PropertyName, PropertyValue, PropertyType
        /// </remarks>
        public System.Data.DataSet GetSessionProperties(Guid sessionId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionProperties",
                                                    Log.SilentMode == false,
                                                    "Getting session properties from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished getting session properties from repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    sessionId, Index.DatabasePath))
            {
                return Index.GetSessionProperties(sessionId);
            }
        }

        /// <summary>
        /// Shortcut method to retrieve a copy of the cached list of sessions on a background thread.
        /// </summary>
        /// <returns></returns>
        public DataSet GetSessions()
        {
            DataSet result;

            lock(m_SessionsCacheLock)
            {
                // Callers get a copy because the cached DataSet can be disposed by
                // ClearSessionCache at any time after the lock is released.
                result = GetSessionsUnsafe().Copy();
            }

            return result;
        }

        /// <summary>
        /// Shortcut method to retrieve a copy of the cached list of session details on a background thread.
        /// </summary>
        /// <returns></returns>
        public DataSet GetSessionsDetails()
        {
            DataSet result;

            lock(m_SessionsCacheLock)
            {
                result = GetSessionsDetailsUnsafe().Copy();
            }

            return result;
        }

        ISessionSummaryCollection Garvatec.Analyst.AddIn.IRepository.Sessions
        {
            get { return Sessions; }
        }

        /// <summary>
        /// Get a list of the sessions in the log.
        /// </summary>
        public SessionSummaryCollection Sessions
        {
            get
            {
                EnsureInitialized();
                return m_SessionListController.RootList;
            }
        }

        #endregion

        #region New API Methods

        /// <summary>
        /// Check whether a session already exists in the index
        /// </summary>
        /// <param name="sessionId">The id of the session to look for</param>
        /// <returns>True if the session is already in our index</returns>
        public bool SessionExists(Guid sessionId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "SessionExists",
                                                    Log.SilentMode == false,
                                                    "Looking to see if session exists in the repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished looking to see if session exists in the repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    sessionId, Index.DatabasePath))
            {
                return Index.SessionExists(sessionId);
            }
        }

        /// <summary>
        /// Update the sessions to flag them as complete or not
        /// </summary>
        /// <param name="sessionIds"></param>
        /// <param name="isComplete"></param>
        /// <returns></returns>
        public bool SetSessionsComplete(IList<Guid> sessionIds, bool isComplete)
        {
            using(ProgressMonitorStack monitors = new ProgressMonitorStack("Marking sessions"))
            {
                return SetSessionsComplete(monitors, sessionIds, isComplete);
            }
        }

        /// <summary>
        /// Update the sessions to flag them as complete or not
        /// </summary>
        /// <returns></returns>
        public bool SetSessionsComplete(ProgressMonitorStack progressMonitors, IList<Guid> sessionIds, bool isComplete)
        {
            if (sessionIds == null)
                throw new ArgumentNullException("sessionIds");

            bool updatedAnything = false;

            using(BatchOperation batch = BatchStart())
            {
                using(RepositoryMetric metric = new RepositoryMetric(this, "SetSessionsisComplete",
                                                        Log.SilentMode == false,
                                                        "Marking {1} sessions as {2}complete in the repository\r\nRepository: '{0}'",
                                                        "Finished marking {1} sessions as {2}new in the repository\r\nRepository: '{0}'",
                                                        Index.DatabasePath, sessionIds.Count, (isComplete ? string.Empty : "not ")))
                {
                    using(ProgressMonitor batchMonitor = progressMonitors.NewMonitor(this, "Updating Sessions", sessionIds.Count))
                    {
                        int index = 1;
                        foreach (Guid id in sessionIds)
                        {
                            batchMonitor.Update(string.Format(FileSystemTools.UICultureFormat, "Updating session {0:N0} of {1:N0}", index, sessionIds.Count), index++);

                            try
                            {
                                bool updated = Index.SetSessionComplete(id, isComplete);
                                if (updated)
                                {
                                    updatedAnything = true;

                                    //If it was updated, we will mark the controller dirty to make accessing it call fill once during next check.
                                    m_SessionListController.MarkDirty();
                                }
                            }
                            catch (Exception ex)
                            {
                                if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository",
                                                                "Exception setting session complete state.", null);
                                }
                            }
                        }
                    }
                }

                // This overwrites IsDirty, so a call that changes nothing sets it back to false
                // even if it was true before.
                IsDirty = updatedAnything;

                if (updatedAnything)
                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }

            return updatedAnything;
        }

        /// <summary>
        /// Update the sessions to flag them as having been viewed or not
        /// </summary>
        /// <returns></returns>
        public bool SetSessionsNew(IList<Guid> sessionIds, bool isNew)
        {
            using (ProgressMonitorStack monitors = new ProgressMonitorStack("Marking sessions"))
            {
                return SetSessionsNew(monitors, sessionIds, isNew);
            }
        }

        /// <summary>
        /// Find all sessions that match the specified predicate.  All sessions will be evaluated.
        /// </summary>
        /// <param name="match">The criteria by which to select sessions</param>
        /// <returns>A collection of all sessions that match the specified predicate.</returns>
        public ISessionSummaryCollection Find(Predicate<ISessionSummary> match)
        {
            throw new NotSupportedException("Session summary searching hasn't been implemented yet");
        }

        /// <summary>
        /// Get the complete date and time of the specified session.
        /// </summary>
        /// <param name="sessionId">A unique identifier for the session of interest</param>
        /// <param name="startDateTime">The date and time this session started</param>
        /// <param name="endDateTime">The date and time this session stopped</param>
        /// <param name="addedDateTime">The date and time this session was added to repository</param>
        /// <param name="updatedDateTime">The date and time this session was last updated in the repository</param>
        /// <returns>True if the session was found and the times were returned</returns>
        public bool SessionTimesGet(Guid sessionId, out DateTimeOffset startDateTime, out DateTimeOffset endDateTime, out DateTimeOffset addedDateTime, out DateTimeOffset updatedDateTime)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "SessionTimesGet",
                                                    Log.SilentMode == false,
                                                    "Looking up times for a session if it exists in the repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished looking to see if session exists in the repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    sessionId, Index.DatabasePath))
            {
                return Index.SessionTimesGet(sessionId, out startDateTime, out endDateTime, out addedDateTime, out updatedDateTime);
            }
        }

        /// <summary>
        /// Check if the data for a session is still in the repository
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns>True if the file exists</returns>
        public bool SessionDataExists(Guid sessionId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "SessionDataExists",
                                                    Log.SilentMode == false,
                                                    "Looking to see if session data exists in the repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    "Finished looking to see if session data exists in the repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    sessionId, Index.DatabasePath))
            {
                bool sessionExists = false;

                string[] exists;

                // A session is stored either as one session file or as fragments. The first file
                // found on disk is enough to count the data as present.
                if (Index.SessionFileExists(sessionId))
                    exists = new string[] {GetSessionFileName(sessionId)};
                else
                    exists = GetSessionFragmentFileNames(sessionId);

                foreach (string path in exists)
                {
                    if (File.Exists(path))
                    {
                        sessionExists = true;
                        break;
                    }
                }

                return sessionExists;
            }
        }

        /// <summary>
        /// Check if a specific session data file still exists in the repository.
        /// </summary>
        /// <param name="sessionId">The id of the session containing the data segment</param>
        /// <param name="fileId">The unique id of the session segment you're checking for.</param>
        /// <returns>True if the file exists.</returns>
        public bool SessionDataExists(Guid sessionId, Guid fileId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "SessionDataExists",
                                                    Log.SilentMode == false,
                                                    "Looking to see if a session data fragment exists in the repository\r\nSession Id: {0}\r\nSession Id: {1}\r\nRepository: '{2}'",
                                                    "Finished looking to see if session data exists in the repository\r\nSession Id: {0}\r\nRepository: '{1}'",
                                                    sessionId, fileId, Index.DatabasePath))
            {
                bool sessionExists = false;

                // Only the index is checked here, not the disk, unlike the overload above.
                if (Index.SessionFragmentExists(fileId))
                    sessionExists = true;
                else if (Index.SessionFileExists(sessionId))
                        sessionExists = true;

                return sessionExists;
            }
        }

        #endregion

        #region Statistics & Calculations Methods

        /// <summary>
        /// Shortcut method to get all the sessions that are directly in a certain folder
        /// </summary>
        /// <param name="folderId">Unique id of the folder</param>
        /// <param name="recursive">Where true also returns sessions located in any sub-folder</param>
        public IList<Guid> GetSessionsByFolder(Guid folderId, bool recursive)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionsByFolder",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of all sessions in a folder in the repository\r\nFolder Id: {0}\r\nRepository: '{1}'",
                                                    "Finished getting dataset of all sessions in a folder in the repository\r\nFolder Id: {0}\r\nRepository: '{1}'",
                                                    folderId, Index.DatabasePath))
            {
                return Index.GetSessionsByFolder(folderId, recursive);
            }
        }

        /// <summary>
        /// Shortcut method to get a pivot table of log messages by category for a session.
        /// </summary>
        public DataSet GetSessionLogMessagesByCategory(Guid sessionId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionLogMessagesByCategory",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of the session log messages by category for one session\r\nRepository: '{0}'\r\nSession Id: {1}",
                                                    "Finished getting dataset of session log messages by category for one session\r\nRepository: '{0}'\r\nSession Id: {1}",
                                                    Index.DatabasePath, sessionId))
            {
                return Index.GetSessionLogMessagesByCategory(sessionId);
            }
        }

        /// <summary>
        /// Shortcut method to get a pivot table of log messages by class for a session.
        /// </summary>
        public DataSet GetSessionLogMessagesByClass(Guid sessionId)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionLogMessagesByClass",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of the session log messages by class for one session\r\nRepository: '{0}'\r\nSession Id: {1}",
                                                    "Finished getting dataset of session log messages by class for one session\r\nRepository: '{0}'\r\nSession Id: {1}",
                                                    Index.DatabasePath, sessionId))
            {
                return Index.GetSessionLogMessagesByClass(sessionId);
            }
        }

        /// <summary>
        /// Shortcut method to get a pivot table of log messages by category for all the sessions at once.
        /// </summary>
        public DataSet GetSessionsLogMessagesByCategory()
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionsLogMessagesByCategory",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of the session log messages by category in the repository\r\nRepository: '{0}'",
                                                    "Finished getting dataset of session log messages by category in the repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                return Index.GetSessionsLogMessagesByCategory();
            }
        }

        /// <summary>
        /// Shortcut method to get a pivot table of log messages by class for all the sessions at once.
        /// </summary>
        public DataSet GetSessionsLogMessagesByClass()
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionsLogMessagesByCategory",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of the session log messages by class in the repository\r\nRepository: '{0}'",
                                                    "Finished getting dataset of session log messages by class in the repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                return Index.GetSessionsLogMessagesByClass();
            }
        }

        /// <summary>
        /// Shortcut method to get a list of the most recently accessed sessions.
        /// </summary>
        public DataSet GetRecentSessions()
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetRecentSessions",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of recent sessions for the current user in the repository\r\nRepository: '{0}'",
                                                    "Finished getting dataset of recent sessions for the current user in the repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                return Index.GetRecentSessions();
            }
        }

        /// <summary>
        /// Shortcut method to get all session status codes in the log.
        /// </summary>
        public DataSet GetSessionStatuses()
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionStatuses",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of the session statuses in the repository\r\nRepository: '{0}'",
                                                    "Finished getting dataset of session statuses in the repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                return Index.GetSessionStatuses();
            }
        }

        #endregion

        /// <summary>
        /// Update the sessions to flag them as having been viewed or not
        /// </summary>
        /// <returns></returns>
        public bool SetSessionsNew(ProgressMonitorStack progressMonitors, IList<Guid> sessionIds, bool isNew)
        {
            if (sessionIds == null)
                throw new ArgumentNullException("sessionIds");

            bool updatedAnything = false;

            using(BatchOperation batch = BatchStart())
            {
                using(RepositoryMetric metric = new RepositoryMetric(this, "SetSessionsNew",
                                                        Log.SilentMode == false,
                                                        "Marking {1} sessions as {2}new in the repository\r\nRepository: '{0}'",
                                                        "Finished marking {1} sessions as {2}new in the repository\r\nRepository: '{0}'",
                                                        Index.DatabasePath, sessionIds.Count, (isNew ? string.Empty : "not ")))
                {
                    using(ProgressMonitor batchMonitor = progressMonitors.NewMonitor(this, "Updating Sessions", sessionIds.Count))
                    {
                        // With no ids, no session is touched and IsDirty is set to false below.
                        if (sessionIds.Count > 0)
                        {
                            int index = 1;
                            foreach (Guid id in sessionIds)
                            {
                                batchMonitor.Update(string.Format(FileSystemTools.UICultureFormat, "Updating session {0:N0} of {1:N0}", index, sessionIds.Count), index++);

                                try
                                {
                                    bool updated = Index.SetSessionNew(id, isNew);
                                    if (updated)
                                    {
                                        updatedAnything = true;

                                        //If it was updated, we will mark the controller dirty to make accessing it call fill once during next check.
                                        m_SessionListController.MarkDirty();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (Log.SilentMode == false)
                                    {
                                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository",
                                                                    "Exception setting session new state.", null);
                                    }
                                }
                            }
                        }
                    }
                }

                IsDirty = updatedAnything;

                if (updatedAnything)
                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }

            return updatedAnything;
        }

        #region Copy & Move Methods


        /// <summary>
        /// Create a link that can be used to copy a specific folder from this repository to another repository (or a different part of this repository).
        /// </summary>
        /// <param name="folder">The folder we will be linking.</param>
        /// <returns>An object you can consume in the destination repository to copy the folder and its sessions</returns>
        public RepositoryCopyLink CreateCopyLink(RepositoryFolder folder)
        {
            if (folder == null)
                throw new ArgumentNullException("folder");

            using(RepositoryMetric metric = new RepositoryMetric(this, "CreateCopyLink",
                                                    Log.SilentMode == false,
                                                    "Creating copy link to folder in the repository\r\nFolder Id: {0}\r\nRepository: '{1}'",
                                                    "Finished creating copy link to folder in the repository\r\nFolder Id: {0}\r\nRepository: '{1}'",
                                                    folder.Id, Index.DatabasePath))
            {
                // The copy link records the folder's parent, so a move can later unlink sessions
                // from that parent.
                return new RepositoryCopyLink(m_Name, folder.ParentFolderId, new Guid[] {folder.Id}, new Guid[0]);
            }
        }

        /// <summary>
        /// Create a link that can be used to copy sessions from this repository to another repository.
        /// </summary>
        public RepositoryCopyLink CreateCopyLink()
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "CreateCopyLink",
                                                    Log.SilentMode == false,
                                                    "Creating copy link to the repository\r\nRepository: '{0}'",
                                                    "Finished creating copy link to the repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                DataSet foldersDataSet = Index.GetFolders(null/*get all folders*/);
                DataRowCollection foldersRow = foldersDataSet.Tables[0].Rows;
                List<Guid> folderIdsList = new List<Guid>(foldersRow.Count);
                folderIdsList.AddRange(foldersRow.Cast<DataRow>().Select(row => (Guid) row["Folder_Id"]));

                //we have to refresh the session list which will ensure the collection is populated.
                m_SessionListController.Refresh(false, false);
                Guid[] sessionIds = Sessions.Select(s => s.Id).ToArray();

                return new RepositoryCopyLink(m_Name, null, folderIdsList.ToArray(), sessionIds.ToArray());
            }
        }

        /// <summary>
        /// Create a link that can be used to copy a set of arbitrary sessions from this repository to another repository.
        /// </summary>
        public RepositoryCopyLink CreateCopyLink(Guid[] sessionIds)
        {
            return CreateCopyLink(null, sessionIds);
        }

        /// <summary>
        /// Create a link that can be used to copy a set of arbitrary folders and sessions from this repository to another repository.
        /// </summary>
        public RepositoryCopyLink CreateCopyLink(Guid[] folderIds, Guid[] sessionIds)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "CreateCopyLink",
                                                    Log.SilentMode == false,
                                                    "Creating copy link to a set of folders and sessions in the repository\r\nRepository: '{0}'",
                                                    "Finished creating copy link to a set of folders and sessions in the repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                // Null arrays become empty ones, so PerformCopy and PerformMove can always read
                // Length.
                return new RepositoryCopyLink(m_Name, null, (folderIds ?? new Guid[0]), (sessionIds ?? new Guid[0]));
            }
        }

        /// <summary>
        /// Perform the actual copy for the provided copy link.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack that will be used to report progress.  Required.</param>
        /// <param name="link">The source link obtained from CreateCopyLink(). Required.</param>
        /// <remarks>
        /// Note that the link you provide must include the parent folder.  If the parent folder is in a different repository you will
        /// need to transfer that link via serialization or some other remoting mechanism yourself.  That restriction is only true if the
        /// source repository and destination repository are in different processes.
        /// </remarks>
        public void PerformCopy(ProgressMonitorStack progressMonitors, RepositoryCopyLink link)
        {
            PerformCopy(progressMonitors, link, null);
        }

        /// <summary>
        /// Perform the actual copy for the provided copy link and folder with a parent folder specified.
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack that will be used to report progress.  Required.</param>
        /// <param name="link">The source link obtained from CreateCopyLink(). Required.</param>
        /// <param name="destinationFolder">The parent repository folder for the top level of the bundle.</param>
        /// <remarks>
        /// The destinationFolder you provide will override the parent folder in the link. If you don't provide a destination folder then
        /// the parent folder in the link must be set.  If the parent folder is in a different repository you will
        /// need to transfer that link via serialization or some other remoting mechanism yourself.  That restriction is only true if the
        /// source repository and destination repository are in different processes.
        /// </remarks>
        public void PerformCopy(ProgressMonitorStack progressMonitors, RepositoryCopyLink link, RepositoryFolder destinationFolder)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "PerformCopy",
                                                    Log.SilentMode == false,
                                                    "Performing a copy to the repository\r\nRepository: '{0}'",
                                                    "Finished performing a copy to the repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                if (progressMonitors == null)
                    throw new ArgumentNullException("progressMonitors");
                if (link == null)
                    throw new ArgumentNullException("link");

                // An empty link is logged and ignored before initialization, so nothing is started
                // for a link that has no work.
                if ((link.FolderIds.Length == 0) && (link.SessionIds.Length == 0))
                {
                    if (Log.SilentMode == false)
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Repository", "Requested copy operation was empty", "The repository folder was asked to perform a copy but was provided a link with no folder or session, nothing to do.");
                    }

                    return; // so nothing to do.
                }

                EnsureInitialized();

                using(BatchOperation batch = BatchStart())
                {
                    using(ProgressMonitor monitor = progressMonitors.NewMonitor(this, "Copying folders and sessions", 1))
                    {
                        CopyLink(monitor, link, destinationFolder);
                    }
                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
                }
            }
        }

        /// <summary>
        /// Perform the actual move for the provided move link.  
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack that will be used to report progress.  Required.</param>
        /// <param name="link">The source link obtained from CreateCopyLink(). Required.</param>
        /// <remarks>
        /// Note that the link you provide must include the parent folder.  If the parent folder is in a different repository you will
        /// need to transfer that link via serialization or some other remoting mechanism yourself.  That restriction is only true if the
        /// source repository and destination repository are in different processes.
        /// </remarks>
        public void PerformMove(ProgressMonitorStack progressMonitors, RepositoryCopyLink link)
        {
            PerformMove(progressMonitors, link, null);
        }

        /// <summary>
        /// Perform the actual move for the provided move link.  
        /// </summary>
        /// <param name="progressMonitors">A ProgressMonitorStack that will be used to report progress.  Required.</param>
        /// <param name="link">The source link obtained from CreateCopyLink (). Required.</param>
        /// <param name="destinationFolder">The new parent repository folder for the top level of the bundle.</param>
        /// <remarks>
        /// <para>This method will move all folders and sessions indicated in the copy link to the specified destination folder.  Content not
        /// yet in this repository is copied from the source repository; sessions already here are removed from the source folder of the link.</para>
        /// <para><i>Warning:</i> If the source repository is a read-only repository you can successfully copy content into this repository, 
        /// but you can't successfully remove it ever from the source repository.  Consequently you won't be able move a session that exists in
        /// a read-only repository, you can only copy it.</para>
        /// </remarks>
        public void PerformMove(ProgressMonitorStack progressMonitors, RepositoryCopyLink link, RepositoryFolder destinationFolder)
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "PerformMove",
                                                    Log.SilentMode == false,
                                                    "Performing a move to the repository\r\nRepository: '{0}'",
                                                    "Finished performing a move to the repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                if (progressMonitors == null)
                    throw new ArgumentNullException("progressMonitors");
                if (link == null)
                    throw new ArgumentNullException("link");

                if ((link.FolderIds.Length == 0) && (link.SessionIds.Length == 0))
                {
                    if (Log.SilentMode == false)
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Repository", "Requested move operation was empty", "The repository folder was asked to perform a move but was provided a link with no folder or session, nothing to do.");
                    }
                    return; // so nothing to do.
                }

                EnsureInitialized();

                using(BatchOperation batch = BatchStart())
                {
                    // The two extra steps are "Comparing folders" and "Refreshing display", which
                    // are counted on top of one step per session and folder.
                    int totalIdCount = link.FolderIds.Length + link.SessionIds.Length + 2; // ensures we don't go over 100% even when we're also copying
                    int currentIdCount = 0;

                    using(ProgressMonitor monitor = progressMonitors.NewMonitor(this, "Moving folders and sessions", totalIdCount))
                    {
                        //Get a reference to the source repository, we need to attempt to remove the content from it.
                        Garvatec.Analyst.AddIn.IRepository sourceRepository = RepositoryManager.Repositories[link.RepositoryName];
                        lock(SessionWriterLock)
                        {
                            monitor.Update("Comparing folders", currentIdCount++, totalIdCount);
                            // Computed before the loop. Sessions copied in below are judged by
                            // links that existed at the start.
                            Dictionary<Guid, bool> folderMatches = MatchExistingFolderLinks(link.SessionIds, destinationFolder);
                            foreach (Guid id in link.SessionIds)
                            {
                                //Next two tests are separated back to back because the link may not be there even if the session is
                                if (!Index.SessionExists(id))
                                {
                                    monitor.Update("Copying session", currentIdCount++, totalIdCount);
                                    Stream sourceStream = null;
                                    try
                                    {
                                        // A session the source can no longer load is logged at
                                        // verbose level and skipped. The move goes on with the
                                        // rest.
                                        sourceStream = sourceRepository.LoadSessionStream(id);
                                    }
                                    catch (Exception ex)
                                    {
                                        if (Log.SilentMode == false)
                                        {
                                            Log.Write(LogMessageSeverity.Verbose, LogWriteMode.Queued, ex, "Loupe.Repository", "Session to be copied is not in the repository.", ex.Message);
                                        }
                                    }

                                    if (sourceStream != null)
                                    {
                                        AddSession(sourceStream);
                                    }
                                }
                                else
                                {
                                    // A session already stored here is moved by unlinking it from
                                    // the link's source folder. Without a parent folder in the
                                    // link nothing is unlinked.
                                    if (link.ParentFolderId.HasValue)
                                    {
                                        Guid sourceFolderId = link.ParentFolderId.Value;
                                        monitor.Update("Moving session", currentIdCount++, totalIdCount);
                                        Index.RemoveFolderSession(sourceFolderId, id);
                                        // Folder membership was changed through the index
                                        // directly, so the folder is queued for a UI refresh in
                                        // the next synchronize pass.
                                        MarkFolderDirty(sourceFolderId);
                                    }
                                    else
                                    {
                                        monitor.Update(monitor.StatusMessage, currentIdCount++);
                                    }
                                }

                                //And if we are adding a folder matching we must also add new links in the destination
                                if (folderMatches != null)
                                {
                                    if (folderMatches[id] == false)
                                    {
                                        Index.AddFolderSession(Guid.NewGuid(), destinationFolder.Id, id);
                                        // Set to true so a duplicate id in the link does not add a
                                        // second folder link.
                                        folderMatches[id] = true;
                                        MarkFolderDirty(destinationFolder.Id);
                                    }
                                }
                            }

                            if ((link.FolderIds != null) && (link.FolderIds.Length > 0))
                            {
                                IPersistentRepository persistentSourceRepository = sourceRepository as IPersistentRepository;
                                // A source that cannot hand out folders has all folder ids
                                // ignored; any sessions already processed stay moved.
                                if (persistentSourceRepository == null)
                                {
                                    Log.Write(LogMessageSeverity.Error, "Loupe.Repository",
                                                    "Unable to perform move because source repository doesn't support folder operations",
                                                    "The source repository provided multiple folder ids as part of its copy link but it can't be casted to IPersistentRepository.  All folder actions will be ignored.\r\nSource Repository: {0}",
                                                    sourceRepository);
                                }
                                else
                                {
                                    foreach(Guid id in link.FolderIds)
                                    {
                                        if (!Index.FolderExists(id))
                                        {
                                            monitor.Update("Copying folder", currentIdCount++, totalIdCount);
                                            RepositoryFolder sourceFolder = persistentSourceRepository.GetFolder(id);
                                            // Any session shown in the folder must exist here
                                            // before the folder is recreated, or the copied folder
                                            // would reference sessions this repository does not
                                            // hold.
                                            IList<Guid> idsToFix = sourceFolder.GetSessionIds(true); // create a copy so we don't change the enumerator by triggering an update inadvertantly
                                            foreach(Guid idToFix in idsToFix)
                                            {
                                                //because we're MOVING it we MUST ensure any session visible in the folder is inside the repository.
                                                if (!Index.SessionExists(idToFix))
                                                {
                                                    Stream sourceStream = null;
                                                    try
                                                    {
                                                        sourceStream = sourceRepository.LoadSessionStream(idToFix);
                                                    }
                                                    catch(Exception ex)
                                                    {
                                                        if (Log.SilentMode == false)
                                                        {
                                                            Log.Write(LogMessageSeverity.Verbose, LogWriteMode.Queued, ex, "Loupe.Repository", "Session to be copied is not in the repository.", ex.Message);
                                                        }
                                                    }

                                                    if (sourceStream != null)
                                                    {
                                                        AddSession(sourceStream);
                                                    }
                                                }
                                            }

                                            CopyFolder(sourceFolder, destinationFolder);
                                        }
                                        else
                                        {
                                            monitor.Update("Moving folder", currentIdCount++, totalIdCount);
                                            // A folder that already exists here is moved by
                                            // changing its parent. Its sessions and subfolders are
                                            // left as they are.
                                            RepositoryFolder sourceFolder = GetFolder(id);
                                            sourceFolder.ParentFolder = destinationFolder;
                                        } 
                                    }
                                }
                            }

                            Monitor.PulseAll(SessionWriterLock);
                        }
                        
                        // The progress steps for sessions that are already present and not
                        // unlinked use the two-argument update overload.
                        monitor.Update("Refreshing display", currentIdCount++, totalIdCount);
                    }

                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
                }
            }
        }

        #endregion

        #region Maintenance Methods

        /// <summary>
        /// Initialize the repository for use.
        /// </summary>
        /// <remarks>
        /// <para>Initialize() is called during initial access of any member of the repository.  It is normal practice to create a repository but not initialize it until needed.
        /// This operation only happens once for each repository instance and is thread-safe.</para>
        /// <para>Once initialized all storage and resources required for the repository are consumed even if the repository is never used.  The registry is stored on-disk
        /// so this does not consume memory.</para>
        /// </remarks>
        public void Initialize()
        {
            // short circuit for already initialized
            if (m_Initialized)
                return;

            // short circuit if we're already initializing it on this thread, because we don't have to wait on ourselves.
            if (Thread.CurrentThread.ManagedThreadId == m_InitializerThreadId)
                return;

            bool initializer = false;

            //*** Region of code that must execute atomically
            try {}
            finally
            {
                lock(m_IndexManagerLock)
                {
                    // Only the first thread to get here initializes. Every later thread blocks
                    // until m_Initializing goes back to false, then falls through to the
                    // m_Initialized check below.
                    if (m_Initializing == false)
                    {
                        m_InitializerThreadId = Thread.CurrentThread.ManagedThreadId;
                        initializer = true;
                        m_Initializing = true;
                    }
                    else
                    {
                        // Loop because PulseAll also wakes this thread for unrelated pulses on the
                        // same lock, and Dispose and EnsureInitialized pulse it too.
                        while (m_Initializing)
                        {
                            Monitor.Wait(m_IndexManagerLock);
                        }
                    }

                    // Wakes any thread parked on this lock so it can look at the state again.
                    Monitor.PulseAll(m_IndexManagerLock);
                }
            }

            if (initializer)
            {
                //by implementing this in a try/finally qualified by m_Initializing=true we ensure only one thread will ever perform this operation.
                //if we want to do it again we must reset the m_Initializing flag.
                try
                {
                    // If this throws, m_Initialized stays false. Every thread, including the ones
                    // that waited, then gets the exception below, and a later call starts a fresh
                    // attempt because m_Initializing is reset in the finally.
                    PerformInitialization();

                    m_Initialized = true;
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository", "Unable to Initialize Repository", "While attempting to initialize the repository an exception was thrown.  The repository will not be considered initialized and this will likely cause other problems downstream.  Exception details:\r\n{0}", ex.Message);
                    m_Initialized = false;
                }
                finally
                {
                    // Clears the re-entry marker so this thread's later calls no longer skip
                    // waiting.
                    m_InitializerThreadId = 0;

                    //*** Region of code that must execute atomically
                    try {}
                    finally
                    {
                        // Resetting the flag and pulsing happen together under the lock, so no
                        // waiter can check m_Initializing between the two steps and miss the
                        // wake-up.
                        lock(m_IndexManagerLock)
                        {
                            m_Initializing = false;

                            Monitor.PulseAll(m_IndexManagerLock);
                        }

                        //*** End Region
                    }
                }
            }

            // Waiting threads reach this point too, so a failed initialization is reported to
            // every caller and not only to the thread that ran it.
            if (m_Initialized == false)
                throw new GarvatecException("The repository could not initialize successfully.");
        }

        /// <summary>
        /// Initialize the data provider for this repository.
        /// </summary>
        /// <param name="newProvider"></param>
        public void InitializeDataProvider(IRepositoryDataProvider newProvider)
        {
            if (newProvider == null)
                throw new ArgumentNullException("newProvider");

            // The index is passed as a delegate, so the provider reads it on demand and each read
            // goes through EnsureInitialized.
            newProvider.Initialize(this, () => Index);
        }

        /// <summary>
        /// Is this repository the current version?
        /// </summary>
        /// <remarks>
        /// This is a downstream helper of <see name="Analyst.IndexManager.IsCurrentVersion"/>.
        /// </remarks>
        public bool IsCurrentVersion { get { return Index.IsCurrentVersion; } }

        /// <summary>
        /// Is this repository a newer version than this release understands?
        /// </summary>
        /// <remarks>
        /// If true it means that this repository can't be  understood by this release of Loupe.
        /// This is a downstream helper of <see name="Analyst.IndexManager.IsNewerVersion"/>.
        /// </remarks>
        public bool IsNewerVersion { get { return Index.IsNewerVersion; } }

        /// <summary>
        /// Does the version of Garvatec need to be upgraded to be usable?
        /// </summary>
        /// <remarks>
        /// If true it means that this repository needs to be upgraded before it is usable by this release of Loupe.
        /// This is a downstream helper of <see name="Analyst.IndexManager.IsOlderVersion"/>.
        /// </remarks>
        public bool IsOlderVersion { get { return Index.IsOlderVersion; } }

        /// <summary>
        /// The version of Garvatec used (or intended to be used) by this repository.
        /// </summary>
        /// <remarks>
        /// This is a downstream helper of <see name="Analyst.IndexManager.Version"/>.
        /// </remarks>
        public Version Version { get { return Index.GetVersion(); } }

        /// <summary>
        /// Shortcut method to get all the products in the log.
        /// </summary>
        /// <returns>A dataset with the distinct application-product tuples.</returns>
        public DataSet GetSessionProducts()
        {
            return Index.GetSessionProducts();
        }

        /// <summary>
        /// Forces immediate reacquisition of the data in the repository.
        /// </summary>
        /// <remarks>
        /// If the data provider indicates it is not dirty within a few seconds of the last refresh nothing will happen.  This is a safety to prevent excessively frequent
        /// refreshes.
        /// </remarks>
        public void Refresh()
        {
            Refresh(false, true);
        }

        /// <summary>
        /// Forces reacquisition of the data in the repository (probably asynchronously).
        /// </summary>
        public void Refresh(bool async, bool force)
        {
            // Does nothing before initialization, because the controller is created there.
            if (m_SessionListController != null)
                m_SessionListController.Refresh(async, force);
        }

        /// <summary>
        /// Repairs this repository for optimum performance.
        /// </summary>
        /// <remarks>
        /// Repair will perform a full cleanup and repair of the repository index, returning it to its
        /// tuned state and also restore it to ensure optimum disk storage.  This also includes performing
        /// a partial session cleanup on any sessions that were "broken" the last time the session agent shutdown.
        /// </remarks>
        public void Repair()
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "Repair",
                                                    Log.SilentMode == false))
            {
                try
                {
                    if (Log.SilentMode == false)
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Repository", "Starting Repository Repair", "Starting repository repair on repository stored at {0}", Index.DatabasePath);
                    }

                    // Compacting runs before the partial session cleanup; listeners are told to
                    // refresh once both are done.
                    Index.CompactDatabase();
                    Index.PerformPartialSessionCleanup();
                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));

                    if (Log.SilentMode == false)
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Repository", "Repository Repair Complete", "Repository repair completed on repository stored at {0}", Index.DatabasePath);
                    }
                }
                catch(Exception ex)
                {
                    // The exception is logged as a warning and repair failures are never thrown.
                    GC.KeepAlive(ex);
                    if (Log.SilentMode == false)
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Repository", "Unable to Perform Repository Repair", "Unable to complete repository repair successfully due to an exception: {0}", ex);
                    }
                }
            }
        }

        #endregion

        #region Batch Methods

        /// <summary>
        /// Start a batch operation on the current thread.  Dispose the returned object to end it.
        /// </summary>
        /// <returns>The batch operation that was started.</returns>
        public BatchOperation BatchStart()
        {
            BatchOperation batch;
            bool isRootBatch = false;

            // Batches are tracked per thread. The first BatchStart on a thread creates the root
            // batch and counts the thread; nested calls get a batch tied to that root. Only
            // disposing the root ends the batch and raises BatchOperationEnd.
            lock(m_Lock)
            {
                if (t_RootBatch.Value == null)
                {
                    batch = new BatchOperation(null, null);
                    batch.Disposed += RootBatch_Disposed;
                    t_RootBatch.Value = batch;
                    m_BatchThreads++;
                    isRootBatch = true;
                }
                else
                {
                    BatchOperation rootBatch = t_RootBatch.Value;
                    batch = new BatchOperation(null, rootBatch);
                }

                t_TipBatch.Value = batch;
            }

            // The start event is raised after the lock is released, so handlers can call InBatch
            // or BatchStart without blocking.
            if (isRootBatch)
                OnBatchOperationStart();

            return batch;
        }

        /// <summary>
        /// Indicates whether any thread is currently in a batch operation.
        /// </summary>
        public bool InBatch
        {
            get
            {
                lock(m_Lock)
                {
                    return m_BatchThreads > 0;
                }
            }
        }

        /// <summary>
        /// The last time the session list was refreshed.
        /// </summary>
        public DateTimeOffset LastRefresh
        {
            get
            {
                lock(m_Lock)
                {
                    if (m_SessionListController == null)
                        return DateTimeOffset.MinValue;

                    return m_SessionListController.LastRefresh;
                }
            }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// The physical path to the root of the repository in persistent storage.
        /// </summary>
        protected string Folder
        {
            get { return Index.DatabasePath; }
        }

        /// <summary>
        /// The repository index manager we consume to acquire indexing information.
        /// </summary>
        internal IndexManager Index
        {
            get
            {
                EnsureInitialized();

                return m_IndexManager;
            }
        }

        #endregion

        #region Protected Implementation

        /// <summary>
        /// Called when a batch operation starts.
        /// </summary>
        protected virtual void OnBatchOperationStart()
        {
            var handler = BatchOperationStart;
            if (handler != null) handler(this, new EventArgs());
        }

        /// <summary>
        /// Called when a batch operation ends.
        /// </summary>
        protected virtual void OnBatchOperationEnd()
        {
            bool wasInBatch = false;
            lock(m_Lock)
            {
                if (t_RootBatch.Value != null)
                {
                    BatchOperation thisBatch = t_RootBatch.Value;
                    // Detaching the handler stops a second Disposed from ending the batch again
                    // and decrementing the thread count twice.
                    thisBatch.Disposed -= new EventHandler(RootBatch_Disposed);
                    t_RootBatch.Value = null;
                    t_TipBatch.Value = null;
                    // Only runs when this thread had a root batch, which keeps the count matched
                    // with the increment in BatchStart.
                    m_BatchThreads--; //this should ALWAYS be >0
                    wasInBatch = true;
                }
            }

            if (wasInBatch)
            {
                var handler = BatchOperationEnd;
                if (handler != null) handler(this, new EventArgs());

                // Ending a batch refreshes the session list synchronously and forced, so changes
                // made inside the batch appear at once.
                Refresh();
            }
       }

        /// <summary>
        /// Called just prior to the repository closing
        /// </summary>
        protected virtual void OnClosing()
        {
            var handler = Closing;
            if (handler != null) handler(this, new EventArgs());
        }

        /// <summary>
        /// Called when an instance of this repository is successfully initialized.
        /// </summary>
        /// <remarks>
        /// This means OnInitialize() and any core setup work was successful.  
        /// This does not mean that all the data was accessible or successfully acquired.
        /// </remarks>
        protected virtual void OnInitialized(string indexPath)
        { }

        /// <summary>
        /// Make sure that we're initialized (and try to do so if we're not already).
        /// </summary>
        protected void EnsureInitialized()
        {
            // The index lock is held while Initialize runs. A thread that is not the initializer
            // waits inside Initialize with Monitor.Wait, which releases this lock completely even
            // though it is held twice. That lets the initializing thread take the same lock again
            // in PerformInitialization.
            lock(m_IndexManagerLock)
            {
                if (! m_Initialized)
                    Initialize();

                Monitor.PulseAll(m_IndexManagerLock);
            }
        }

        /// <summary>
        /// Sends the specified PropertyChanged event to anyone listening.
        /// </summary>
        /// <param name="e">The PropertyChangedEventArgs that contains the event data.</param>
        /// <remarks>
        /// This method marks the repository as dirty.
        /// </remarks>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The dirty flag is set before handlers run, so a handler already sees the repository
            // as dirty.
            m_IsDirty = true; //we normally only call OnPropertyChanged when a property has actually changed, but this is a soft flag anyway.
            var handler = PropertyChanged;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Called when a repository upgrade is about to start
        /// </summary>
        protected void OnUpgradeStart()
        {
            var handler = UpgradeStart;
            if (handler != null)
            {
                // A failing upgrade handler is logged and swallowed so it cannot stop the upgrade.
                try
                {
                    handler(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    if (Log.SilentMode == false)
                    {
                        Log.RecordException(0, ex, null, "Loupe.Repository", true);
                    }
                }
            }
        }

        /// <summary>
        /// Called when a repository upgrade has completed
        /// </summary>
        /// <param name="e"></param>
        /// <remarks>
        /// Note this is called even if the repository upgrade wasn't successful
        /// </remarks>
        protected void OnUpgradeEnd(DatabaseUpgradeEventArgs e)
        {
            var handler = UpgradeEnd;
            if (handler != null)
            {
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    if (Log.SilentMode == false)
                    {
                        Log.RecordException(0, ex, null, "Loupe.Repository", true);
                    }
                }
            }
        }

        #endregion


        #region Private Implementation

        /// <summary>
        /// Copies sessions first and folders second, so folder links created by CopyFolder point at
        /// sessions that are already stored.
        /// </summary>
        protected void CopyLink(ProgressMonitor ourMonitor, RepositoryCopyLink link, RepositoryFolder destinationFolder)
        {
            if (link == null)
                throw new ArgumentNullException("link");

            Garvatec.Analyst.AddIn.IRepository sourceRepository = RepositoryManager.Repositories[link.RepositoryName];
            // This counts one progress step per session id and per folder id in the link.
            int totalIdCount = link.FolderIds.Length + link.SessionIds.Length;
            int currentIdCount = 0;

            using(BatchOperation batch = BatchStart())
            {
                lock(SessionWriterLock)
                {
                    bool modifiedFolder = false;

                    // Null here means the sessions need no new links to the destination folder.
                    Dictionary<Guid, bool> folderMatches = MatchExistingFolderLinks(link.SessionIds, destinationFolder);

                    //First copy all the sessions.
                    int i = 1;
                    foreach (Guid sessionId in link.SessionIds)
                    {
                        if (ourMonitor != null)
                        {
                            ourMonitor.Update(String.Format(CultureInfo.CurrentCulture, "Copying Session {0} of {1}", i++, link.SessionIds.Length), currentIdCount++, totalIdCount);
                        }

                        //Next two tests are separated back to back because the link may not be there even if the session is
                        if (!Index.SessionExists(sessionId))
                        {
                            Stream sourceStream = null;
                            try
                            {
                                sourceStream = sourceRepository.LoadSessionStream(sessionId);
                            }
                            catch(Exception ex)
                            {
                                if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, LogWriteMode.Queued, ex, "Loupe.Repository", "Session to be copied is not in the repository.", ex.Message);
                                }
                            }

                            // A session missing from the source is skipped with a warning rather
                            // than stopping the whole copy.
                            if (sourceStream != null)
                            {
                                AddSession(sourceStream);
                            }
                            else if (Log.SilentMode == false)
                            {
                                Log.Write(LogMessageSeverity.Warning, "Loupe.Repository", "Copy operation skipping missing session", "Unable to copy session {0} from repository {1} to {2} because it is no longer available in the source repository.  It will be skipped and copying will continue.", sessionId, link.RepositoryName, Name);
                            }
                        }

                        //And if we are adding a folder matching we must also add new links in the destination
                        if (folderMatches != null)
                        {
                            if (folderMatches[sessionId] == false)
                            {
                                Index.AddFolderSession(Guid.NewGuid(), destinationFolder.Id, sessionId);
                                modifiedFolder = true;
                                folderMatches[sessionId] = true;
                            }
                        }
                    }
                    
                    //Now copy all the folders.
                    if ((link.FolderIds != null) && (link.FolderIds.Length > 0))
                    {
                        IPersistentRepository persistentSourceRepository = sourceRepository as IPersistentRepository;
                        if (persistentSourceRepository == null)
                        {
                            Log.Write(LogMessageSeverity.Error, "Loupe.Repository",
                                            "Unable to perform move because source repository doesn't support folder operations",
                                            "The source repository provided multiple folder ids as part of its copy link but it can't be casted to IPersistentRepository.  All folder actions will be ignored.\r\nSource Repository: {0}",
                                            sourceRepository);
                        }
                        else
                        {
                            int j = 1;
                            foreach (Guid folderId in link.FolderIds)
                            {
                                if (ourMonitor != null)
                                {
                                    ourMonitor.Update(String.Format(CultureInfo.CurrentCulture, "Copying Folder {0} of {1}", j++, link.FolderIds.Length), currentIdCount++, totalIdCount);
                                }

                                //if we already have this folder we have no business trying to copy it again; we're only copying new content.
                                if (!Index.FolderExists(folderId))
                                {
                                    RepositoryFolder sourceFolder = persistentSourceRepository.GetFolder(folderId);
                                    IList<Guid> idsToFix = sourceFolder.GetSessionIds(true); // create a copy so we don't change the enumerator by triggering an update inadvertantly
                                    foreach (Guid sessionId in idsToFix)
                                    {
                                        if (!Index.SessionExists(sessionId))
                                        {
                                            Stream sourceStream = null;
                                            try
                                            {
                                                sourceStream = sourceRepository.LoadSessionStream(sessionId);
                                            }
                                            catch(Exception ex)
                                            {
                                                if (Log.SilentMode == false)
                                                {
                                                    Log.Write(LogMessageSeverity.Verbose, LogWriteMode.Queued, ex, "Loupe.Repository", "Session to be copied is not in the repository.", ex.Message);
                                                }
                                            }

                                            if (sourceStream != null)
                                            {
                                                AddSession(sourceStream);
                                            }
                                        }
                                    }

                                    CopyFolder(sourceFolder, destinationFolder);
                                }
                                else if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository", "Copy folder into existing folder request will be ignored", "Asked to copy a folder into an existing folder, so nothing to do (must be a spurious copy request)");
                                }
                            }
                        }
                    }

                    // The destination folder is marked only when links were actually added, so an
                    // unchanged folder is not refreshed.
                    if (modifiedFolder)
                    {
                        MarkFolderDirty(destinationFolder.Id);
                    }

                    Monitor.PulseAll(SessionWriterLock);
                }
            }
        }

        /// <summary>
        /// Copy a folder (and, for plain folders, its session links and sub folders) under the destination parent folder.
        /// </summary>
        private void CopyFolder(RepositoryFolder sourceFolder, RepositoryFolder destinationParentFolder)
        {
            lock(SessionWriterLock)
            {
                // A null parent puts the copy among the top level folders.
                RepositoryFolderCollection destinationFolders = (destinationParentFolder == null) ? Folders : destinationParentFolder.SubFolders;

                RepositoryFolder destinationFolder;
                // A folder with the same name under the destination is reused, so copying the same
                // tree twice merges into it instead of duplicating it.
                if (destinationFolders.TryGetValue(sourceFolder.Name, out destinationFolder) == false)
                {
                    destinationFolder = destinationFolders.Add(sourceFolder.Name, sourceFolder.FolderType, sourceFolder.SelectCriteria);
                }

                // Only plain folders carry their session links and subfolders across. Any other
                // folder type is recreated from its name, type and selection criteria alone.
                if (sourceFolder.FolderType == RepositoryFolderType.Manual)
                {
                    IList<Guid> sessionIds = sourceFolder.GetSessionIds(false);
                    Dictionary<Guid, bool> folderMatches = MatchExistingFolderLinks(sessionIds.ToArray(), destinationFolder);
                    if (folderMatches != null)
                    {
                        foreach (Guid sessionId in sessionIds)
                        {
                            if (folderMatches[sessionId] == false)
                            {
                                Index.AddFolderSession(Guid.NewGuid(), destinationFolder.Id, sessionId);
                            }
                        }
                    }

                    foreach (RepositoryFolder subFolder in sourceFolder.SubFolders)
                    {
                        // The recursion has no depth limit; it follows the source folder tree as
                        // deep as it goes.
                        CopyFolder(subFolder, destinationFolder);
                    }
                }

                Monitor.PulseAll(SessionWriterLock);
            }
        }

        /// <summary>
        /// Import all session files found in the directory (recursively) into the repository.
        /// </summary>
        private void MergeDirectory(ProgressMonitorStack progressMonitors, DirectoryInfo directory, RepositoryFolder destinationFolder)
        {
            using(ProgressMonitor progress = progressMonitors.NewMonitor(this, "Scanning Directory", 0))
            {
                int fileIndex = 0;
                List<string> fileNamePaths = new List<string>();
                // Both extensions are collected into one list before importing, so progress can
                // show a total count.
                FindAllFilesRecursive("*.glp", directory, fileNamePaths);
                FindAllFilesRecursive("*.glf", directory, fileNamePaths);
                int fileCount = fileNamePaths.Count;

                foreach (string fileNamePath in fileNamePaths)
                {
                    // A cancel in the progress dialog ends the merge after the file in hand.
                    if (progressMonitors.IsCanceled)
                        break;

                    try
                    {
                        progress.Update(String.Format(CultureInfo.InvariantCulture, "Opening file {0}.", fileNamePath), fileIndex++, fileCount);
                        // One file failing is logged and the scan goes on with the next file.
                        MergeFile(progressMonitors, fileNamePath, destinationFolder);
                    }
                    catch (Exception ex)
                    {
                        if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository", "Unable to import file.",
                                      "We were unable to import a file due to an exception.\r\nFile: {0}\r\nException: {1}",
                                      fileNamePath, ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add the full paths of all files matching the criteria in the directory and its sub directories to the list.
        /// </summary>
        private static void FindAllFilesRecursive(string selectionCriteria, DirectoryInfo directory, List<string> fileNamePathList)
        {
            // GetFiles and GetDirectories throw on folders that cannot be read. That aborts the
            // whole scan before any file is imported.
            foreach (FileInfo file in directory.GetFiles(selectionCriteria))
            {
                fileNamePathList.Add(file.FullName);
            }

            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                FindAllFilesRecursive(selectionCriteria, subDirectory, fileNamePathList);
            }
        }

        /// <summary>
        /// Find a folder anywhere in the folder tree of this repository.
        /// </summary>
        private RepositoryFolder FindFolder(Guid folderId)
        {
            RepositoryFolder folder;
            if (m_Folders.TryGetValue(folderId, out folder) == false)
            {
                foreach (RepositoryFolder topFolder in m_Folders)
                {
                    folder = RecursiveFindFolder(topFolder, folderId);
                    if (folder != null)
                        break;
                }
            }

            return folder;
        }

        private RepositoryFolder RecursiveFindFolder(RepositoryFolder parentFolder, Guid folderId)
        {
            RepositoryFolder folder;
            if (parentFolder.SubFolders.TryGetValue(folderId, out folder) == false)
            {
                foreach (RepositoryFolder subFolder in parentFolder.SubFolders)
                {
                    folder = RecursiveFindFolder(subFolder, folderId);
                    if (folder != null)
                        break;
                }
            }

            return folder;
        }

        /// <summary>
        /// Performs the actual work of initializing the repository, including opening and upgrading the index.
        /// </summary>
        private void PerformInitialization()
        {
            string typeName = GetType().Name;

            using(RepositoryMetric metric = new RepositoryMetric(this, "Initialize",
                                                    Log.SilentMode == false,
                                                    "Initializing {0}\r\n{0} Name: '{1}'",
                                                    "Finished initializing {0}\r\n{0} Name: '{1}'",
                                                    typeName, m_Name))
            {
                // Taken again on the initializing thread; the nested lock is allowed because
                // Monitor locks can be re-entered by the thread that holds them. The m_Initialized
                // check guards against a second run if the flag was set in the meantime.
                lock(m_IndexManagerLock)
                {
                    if (m_Initialized)
                        return;

                    string indexPath;
                    // The derived class supplies the index path here. A null or empty path stops
                    // initialization with FileNotFoundException before any index is opened.
                    OnInitialize(out indexPath);

                    if (String.IsNullOrEmpty(indexPath))
                        throw new FileNotFoundException("No path was provided for the repository during initialization.");

                    m_IndexManager = new IndexManager(PathType.Repository, indexPath, Log.SilentMode == false);
                    m_IndexManager.Open();

                    // A newer index is only logged and left as it is. An older one is upgraded in
                    // place before the repository id is read.
                    if (m_IndexManager.IsCurrentVersion == false)
                    {
                        if (m_IndexManager.IsNewerVersion)
                        {
                            if (Log.SilentMode == false)
                            {
                                Log.Write(LogMessageSeverity.Warning, "Loupe.Repository", "Repository is Newer Version",
                                          "The repository '{0}' is a newer version than this software can understand.\r\nRepository version: {1}\r\n",
                                          m_Name, m_IndexManager.GetVersion());
                            }
                        }
                        else
                        {
                            if (Log.SilentMode == false)
                            {
                                Log.Write(LogMessageSeverity.Information, "Loupe.Repository", "Repository Needs Upgrade",
                                          "The repository '{0}' is an out of date version and needs to be upgraded.\r\nRepository version: {1}",
                                          m_Name, m_IndexManager.GetVersion());
                            }

                            // Upgrade reads through Index, which calls EnsureInitialized on this
                            // same thread. It only works because Initialize returns early for the
                            // thread recorded in m_InitializerThreadId.
                            Upgrade();
                        }
                    }

                    m_Id = m_IndexManager.GetRepositoryId();
                    // Index change events are forwarded so that the session cache is cleared and
                    // listeners are told whenever the index changes underneath this repository.
                    m_IndexManager.CollectionChanged += m_IndexManager_CollectionChanged;

                    // The controller gets the downstream preferences object rather than
                    // m_UserDataPreferences, so the summaries only see a preference change after
                    // Synchronize copies it across.
                    BindingListController<SessionSummaryCollection, ISessionSummary> sessionListController =
                        new BindingListController<SessionSummaryCollection, ISessionSummary>(this, null, new object[] { m_DownstreamUserDataPreferences });
                    sessionListController.VerboseLogging = true;
                    m_SessionListController = sessionListController;

                    // A failure in the derived post-initialization step is logged and ignored. The
                    // repository still counts as initialized.
                    try
                    {
                        OnInitialized(indexPath);
                    }
                    catch (Exception ex)
                    {
                        if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository", "Error performing post-initialization repository tasks.",
                                      "While performing post-initialization tasks specific to this repository an exception was thrown.  The repository is still considered initialized.\r\nTop exception ({0}):\r\n{1}",
                                      ex.GetType().FullName, ex.Message);
                        }
                    }

                    // First synchronous fill of the session list, so Sessions holds data as soon
                    // as initialization returns.
                    m_SessionListController.Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Upgrade the repository index to the current version if needed.
        /// </summary>
        private void Upgrade()
        {
            if (Index.IsCurrentVersion)
                return;

            if (Log.SilentMode == false)
            {
                Log.Write(LogMessageSeverity.Information, "Loupe.Repository", "Upgrading Repository " + m_Name,
                          "Starting the upgrade of the repository index at '{0}' from {1} to final {2}",
                          Index.DatabasePath, Index.GetVersion(), Index.LatestVersion);
            }

            // This stays null if UpgradeDatabase throws, and in that case OnUpgradeEnd still runs
            // with a null argument. UpgradeEnd handlers must allow for that.
            DatabaseUpgradeEventArgs upgradeResult = null;
            try
            {
                OnUpgradeStart();

                using(ProgressMonitorStack monitors = new ProgressMonitorStack("Upgrading Repository"))
                {
                    upgradeResult = Index.UpgradeDatabase(monitors);
                }
            }
            finally
            {
                // Runs whether or not the upgrade succeeded, so every UpgradeStart has a matching
                // UpgradeEnd.
                OnUpgradeEnd(upgradeResult);
            }
        }

        private void m_IndexManager_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            OnCollectionChanged(e);
        }

        private void RepositoryManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this one manager setting makes the list refresh; other properties are ignored.
            if (e.PropertyName.Equals("ShowGarvatecSessions", StringComparison.OrdinalIgnoreCase))
            {
                OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }
        }

        private void RootBatch_Disposed(object sender, EventArgs e)
        {
            OnBatchOperationEnd();
        }

        private void UserDataPreferencesOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Preferences can change before initialization, when there is no controller yet to
            // mark.
            if (m_SessionListController != null)
                m_SessionListController.MarkDirty();
        }

        /// <summary>
        /// Mark a folder as modified.  It will be refreshed in the destination UI data sources to ensure they reflect
        /// modifications made in the database.
        /// </summary>
        private void MarkFolderDirty(Guid folderId)
        {
            //*** Start Region: Code that must execute atomically
            bool lockTaken = false;
            // An empty try with the work in the finally block means a thread abort cannot
            // interrupt between entering the lock and recording the folder. lockTaken makes sure
            // the lock is released only if it was actually taken.
            try { }
            finally
            {
                Monitor.Enter(m_Lock, ref lockTaken);

                if (! m_ModifiedFolders.Contains(folderId))
                    m_ModifiedFolders.Add(folderId);
            }
            if (lockTaken)
                Monitor.Exit(m_Lock);
            //*** End Region
        }

        /// <summary>
        /// Refresh all folders that were marked modified.
        /// </summary>
        /// <remarks>
        /// When we modify folders using methods that don't allow us to directly access those folders we have to tell the downstream types they need
        /// to re-synchronize, so we refresh each modified folder and its parents.
        /// </remarks>
        private void ModifiedFoldersRefresh()
        {
            Guid[] modifiedFolders;

            //*** Start Region: Stuff we control that must be atomic
            bool foldersLockTaken = false;
            try{}
            finally
            {
                Monitor.Enter(m_Lock, ref foldersLockTaken);

                // The set is copied and cleared in one step under the lock. A folder marked after
                // this point waits for the next refresh and is never lost.
                modifiedFolders = m_ModifiedFolders.ToArray();
                m_ModifiedFolders.Clear();
            }
            if (foldersLockTaken)
                Monitor.Exit(m_Lock);
            //*** End Region

            //And process all the folders
            if (modifiedFolders.Length > 0)
            {
                Dictionary<Guid, RepositoryFolder> uniqueFolders = new Dictionary<Guid, RepositoryFolder>(); // we can have nested folders that are dirty, don't notify the same folder twice
                foreach (Guid modifiedFolderId in modifiedFolders)
                {
                    //walk up the tree from any modified folder
                    RepositoryFolder modifiedFolder = FindFolder(modifiedFolderId);
                    // Walks from each changed folder up to the root and stops at the first folder
                    // already collected. Example: marking A/B and A/C refreshes B, A and C once
                    // each, not A twice.
                    while ((modifiedFolder != null) && (! uniqueFolders.ContainsKey(modifiedFolder.Id)))
                    {
                        uniqueFolders.Add(modifiedFolder.Id, modifiedFolder);
                        modifiedFolder = modifiedFolder.ParentFolder;
                    }
                }

                //Notify each unique folder exactly once of change
                foreach (KeyValuePair<Guid, RepositoryFolder> pair in uniqueFolders)
                {
                    // Folder refreshes are sent to the UI thread when the controller has a sync
                    // object that requires invoking. BeginInvoke queues the refresh without
                    // waiting for it.
                    if ((SyncObject != null) && (SyncObject.InvokeRequired))
                    {
                        System.Windows.Forms.MethodInvoker refresh = new System.Windows.Forms.MethodInvoker(pair.Value.Refresh);
                        SyncObject.BeginInvoke(refresh, null);
                    }
                    else
                    {
                        pair.Value.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Synchronize the contents of the list to the underlying data source
        /// </summary>
        /// <param name="list">The list to be synchronized with any external data source</param>
        /// <param name="deferredUpdates">The items that have been updated in a downstream item that the data source
        /// cannot verify always mark the container as dirty.  Items in this list should be immediately refreshed the
        /// next time the update loop runs because their content was updated without knowledge of the update container.</param>
        void IDynamicDataSource<SessionSummaryCollection>.Synchronize(SessionSummaryCollection list, out IList<IDynamicData> deferredUpdates)
        {
            // The start time is taken before querying. Rows updated while this runs have a later
            // update time and are picked up again on the next pass.
            DateTime synchStartTime = DateTime.UtcNow;
            deferredUpdates = new List<IDynamicData>();

            using(OperationMetric metric = new OperationMetric("Loupe.Repository", "Synchronize"))
            {
                DataSet sessionsDataSet = null;
                DataSet detailsDataSet = null;
                DataSet idsDataSet = null;
                // An empty list gets a full load. A non-empty list only asks for rows updated
                // since the last refresh.
                bool isUpdate = list.Count > 0;

                try
                {
                    // Filter our query set to just the sessions that have been updated
                    if (isUpdate)
                    {
                        long indexUpdateCount;

                        DateTime lastRefresh = m_LastIndexRefresh;
                        sessionsDataSet = Index.GetSessionsByUpdatedDt(lastRefresh, out indexUpdateCount);

                        // If nothing currently in the database is new then we can just clear our collection
                        if (indexUpdateCount == 0)
                        {
                            list.Clear();
                            return;
                        }
                    }
                    else
                    {
                        sessionsDataSet = GetSessionsRaw();
                    }

                    // Prepare the detail summaries
                    DataTable sessionDetailTableClone = null;
                    DataTable sessionsTable = sessionsDataSet.Tables[0];

                    if (sessionsTable.Rows.Count > 0)
                        Log.Write(LogMessageSeverity.Information, "Loupe.Repository", String.Format("Found {0:N0} sessions that have been added or updated since the last refresh", sessionsTable.Rows.Count), null);

                    bool brokenSession = false; //a flag the session header has stuff that doesn't have coresponding detail data, some cleanup is in order.

                    int sessionCreatedCount = 0;

                    // Create objects for each row of session data.
                    foreach (DataRow sessionRow in sessionsTable.Rows)
                    {
                        // The first column of the sessions table is taken to be the session id.
                        Guid sessionId = (Guid)sessionRow[0];
                        ISessionSummary oldSummaryObj;
                        if (list.TryGetValue(sessionId, out oldSummaryObj))
                        {
                            ReadOnlySessionSummary oldSummary = (ReadOnlySessionSummary) oldSummaryObj;
                            // Existing summaries are updated in place. An update the summary
                            // reports as deferred is passed back so the consumer can redo it on
                            // its own thread.
                            bool wasDeferred = oldSummary.Update(sessionRow, true);
                            if (wasDeferred)
                            {
                                deferredUpdates.Add(oldSummary);
                            }
                        }
                        else
                        {
                            if(detailsDataSet == null)
                            {
                                // Details are loaded lazily, only when a new session needs a
                                // summary built. The query uses the same update time as the
                                // sessions query so both tables cover the same rows.
                                detailsDataSet = isUpdate ? Index.GetSessionsDetailsByUpdatedDt(m_LastIndexRefresh) : GetSessionDetailsRaw();
                                sessionDetailTableClone = detailsDataSet.Tables[0];
                                // A primary key on the first column is required for Rows.Find to
                                // look up rows by session id.
                                sessionDetailTableClone.PrimaryKey = new DataColumn[] {sessionDetailTableClone.Columns[0]};
                            }

                            DataRow sessionDetailRow = sessionDetailTableClone.Rows.Find(sessionId);

                            // A header row without a details row is skipped and logged. It also
                            // triggers a partial cleanup after the loop.
                            if (sessionDetailRow == null)
                            {
                                brokenSession = true;
                                Log.Write(LogMessageSeverity.Error, "Loupe.Repository",
                                            "Unable to load session header for requested session Id because data is missing",
                                            "In general this shouldn't happen because the data should be consistent, but it's possible due to background threads modifying the repository.\r\nSession Id: {0}\r\nSession Row Is Null: {1}\r\nSession Details Row Is Null: {2}",
                                            sessionId, sessionRow == null, sessionDetailRow == null);
                            }
                            else
                            {
                                ReadOnlySessionSummary summary = new RepositoryReadOnlySessionSummary(this, m_DownstreamUserDataPreferences, sessionRow,
                                                                                                                        sessionDetailRow);
                                list.Add(summary);
                            }
                        }
                        // This counts every row seen, including skipped broken ones and updates of
                        // existing summaries, and is compared with the list size below.
                        sessionCreatedCount++;
                    }

                    if (brokenSession)  // This is to correct the index if any session is no longer holding the Session_Details data we need.
                    {
                        Log.Write(LogMessageSeverity.Error, "Loupe.Repository",
                                             "Performing partial session cleanup because the session details were missing for a session",
                                             "This is an expensive operation, if this is recurring multiple times in a session we have another defect we need to investigate.");
                        Index.PerformPartialSessionCleanup();
                    }

                    //Finally, we removed sessions from the collection.
                    if (list.Count != sessionCreatedCount)
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Repository",
                                            "One or more sessions was removed in the repository",
                                            "Unified count: {0:N0}, Now it's: {1:N0}",
                                            list.Count, sessionCreatedCount);

                        // idsDataSet is still null here, so the ids are always queried from the
                        // index at this point.
                        DataSet sessionIdsDataSet = isUpdate ? null : idsDataSet;
                        if(sessionIdsDataSet == null)
                        {
                            idsDataSet = Index.GetSessionIds();
                            sessionIdsDataSet = idsDataSet;
                        }

                        // Starts from every summary in the list; each id still in the index is
                        // struck off, and whatever is left has been deleted.
                        Dictionary<Guid, ISessionSummary> removeSessions = list.DisconnectedClone();
                        
                        if (sessionIdsDataSet != null)
                        {
                            if(sessionIdsDataSet.Tables.Count > 0)
                            {
                                DataTable assignmentTable = sessionIdsDataSet.Tables[0];
                                DataColumn idColumn = assignmentTable.Columns["Session_Id"];
                                // every id still in the repository is kept; whatever is left over was deleted.
                                foreach(DataRow id in assignmentTable.Rows)
                                {
                                    Guid key = (Guid)id[idColumn];
                                    removeSessions.Remove(key);
                                }
                            }
                        }

                        //Then we remove all the ids that are left over - because we removed all the ids that were found in the repository.
                        foreach(KeyValuePair<Guid,ISessionSummary> pair in removeSessions)
                        {
                            list.Remove(pair.Key);
                        }
                    }

                    // Special processing of user preference changes: This is done because the BindingListController can only detect membership
                    // changes scenarios (Add, Remove, Clear etc), so if we should be updating any data in the list to reflect user preferences
                    // we have to do it outselves: it's just a couple of properties.
                    if (m_UserDataPreferences != null)
                    {
                        // Only the display time option and time zone are compared. A change to
                        // either marks every summary for a deferred update, because the controller
                        // only notices membership changes.
                        if ((m_UserDataPreferences.DisplayTimeOption != m_DownstreamUserDataPreferences.DisplayTimeOption) ||
                            (m_UserDataPreferences.DisplayTimeZone != m_DownstreamUserDataPreferences.DisplayTimeZone))
                        {
                            m_DownstreamUserDataPreferences.DisplayTimeZone = m_UserDataPreferences.DisplayTimeZone;
                            m_DownstreamUserDataPreferences.DisplayTimeOption = m_UserDataPreferences.DisplayTimeOption;
                            // if they changed any of the preferences update them in the list...
                            deferredUpdates = new List<IDynamicData>(list.Count);
                            foreach (ISessionSummary sessionSummary in list)
                            {
                                deferredUpdates.Add(sessionSummary); // ...which means that whatever source is consuming it will have to do it again on it's context.
                            }
                        }
                    }

                    // Only reached after a successful pass, so a failure makes the next pass query
                    // again from the previous refresh time.
                    m_LastIndexRefresh = synchStartTime;
                }
                finally
                {
                    // The datasets are disposed whether the pass finishes, returns early or
                    // throws.
                    if (sessionsDataSet != null)
                        sessionsDataSet.Dispose();
                    if (detailsDataSet != null)
                        detailsDataSet.Dispose();
                    if (idsDataSet != null)
                        idsDataSet.Dispose();
                }
            }

            // Runs after the dataset work so folders changed during moves and copies are refreshed
            // once per synchronize pass.
            ModifiedFoldersRefresh();
        }

        /// <summary>
        /// Get the log category to use when logging events about this repository instance.
        /// </summary>
        string IDynamicDataSource<SessionSummaryCollection>.LogCategory
        {
            get { return "Loupe.Repository"; }
        }

        /// <summary>
        /// The object used to marshal session list updates to the user interface thread.
        /// </summary>
        public ISynchronizeInvoke SyncObject
        {
            get
            {
                if (m_SessionListController == null)
                    return null;

                return m_SessionListController.SyncObject;
            }
            set
            {
                EnsureInitialized();
                // Setting the sync object forces initialization, because the controller it is
                // stored on only exists afterwards.
                m_SessionListController.SyncObject = value;
            }
        }

        /// <summary>
        /// This will change the behavior of this repository so that the time information is presented in a different
        /// (correct) time zone.
        /// </summary>
        public UserDataPreferences UserDataPreferences
        {
            get { return m_UserDataPreferences; }
            set
            {
                // The handler is detached from the old object first, so a replaced preferences
                // object no longer marks this list dirty.
                if (m_UserDataPreferences != null)
                {
                    m_UserDataPreferences.PropertyChanged -= UserDataPreferencesOnPropertyChanged;
                }

                m_UserDataPreferences = value;

                if (m_UserDataPreferences != null)
                {
                    m_UserDataPreferences.PropertyChanged += UserDataPreferencesOnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Called after a collection of repository objects change, raises the CollectionChanged event.
        /// </summary>
        /// <param name="e">A CollectionChangeEventArgs that contains the event data.</param>
        protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
        {
            // The cache is cleared before handlers run, so a handler that reads sessions queries
            // the index again instead of getting stale cached data.
            ClearSessionCache(); // if the collection changes we must not have cached data left.

            var handler = CollectionChanged;
            if (handler != null) handler(this, e);
        }

        #region Session Details Methods

        /// <summary>
        /// Shortcut method to retrieve the cached list of sessions, querying it if needed.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This method is private because we don't want anyone probing around in memory that's cached.
        /// </remarks>
        private DataSet GetSessionsUnsafe()
        {
            // The expensive query runs outside the cache lock. Only one thread runs it; the others
            // wait and share its result.
            bool performQuery = false;
            DataSet result;

            lock(m_SessionsCacheLock)
            {
                // Test whether we have an object
                result = m_AllSessions;

                //  No? something needs to happen
                if (result == null)
                {
                    // if nobody else is querying we'll do it, otherwise we wait for their result.
                    if(m_SessionsQueryInProgress == false)
                    {
                        performQuery = true;
                        m_SessionsQueryInProgress = true;
                    }
                    else
                    {
                        // wait for the result to be ready:
                        while(result == null)
                        {
                            // Waits in 128 unit slices and reads the field again each time. The
                            // loop ends once a result is stored, or when no query is running and
                            // this thread takes the query over.
                            Monitor.Wait(m_SessionsCacheLock, 128);
                            result = m_AllSessions;
                            if ((result == null) && (m_SessionsQueryInProgress == false))
                            {
                                performQuery = true;
                                m_SessionsQueryInProgress = true;
                                break;
                            }
                        }
                    }
                }
                // Pulses even when nothing changed, so other threads parked on the cache lock look
                // at the state again.
                Monitor.PulseAll(m_SessionsCacheLock);
            }

            // The query itself runs outside the lock so other threads aren't blocked while it executes.
            if (performQuery)
            {
                // Runs with no lock held, so ClearSessionCache and other readers are not blocked
                // during the query. ClearSessionCache can run in between, and this result is
                // stored afterwards anyway.
                try
                {
                    result = GetSessionsRaw();
                }
                catch
                {
                    lock(m_SessionsCacheLock)
                    {
                        m_SessionsQueryInProgress = false;
                        Monitor.PulseAll(m_SessionsCacheLock);
                    }
                    throw;
                }

                lock(m_SessionsCacheLock)
                {
                    m_AllSessions = result;
                    m_SessionsQueryInProgress = false;
                    // Asks the list controller for an asynchronous refresh so the bound list
                    // catches up with the newly cached data.
                    m_SessionListController.Refresh(true, false);

                    //Since we added something let's let downstream consumers know
                    Monitor.PulseAll(m_SessionsCacheLock);
                }
            }

            return result;
        }

        /// <summary>
        /// Shortcut method for getting sessions on a background thread
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This method is private because we don't want anyone probing around in memory that's cached.
        /// Don't use this - we don't want to open up direct access to some low level calls internally.
        /// </remarks>
        private DataSet GetSessionsRaw()
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessions",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of all sessions from repository\r\nRepository: '{0}''",
                                                    "Finished getting dataset of sessions from repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                return Index.GetSessions();
            }
        }

        /// <summary>
        /// Shortcut method to retrieve the cached list of session details, querying it if needed.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This method is private because we don't want anyone probing around in memory that's cached.
        /// </remarks>
        private DataSet GetSessionsDetailsUnsafe()
        {
            bool performQuery = false;
            DataSet result;

            lock(m_SessionsCacheLock)
            {
                result = m_AllSessionsDetails;

                if (result == null)
                {
                    if(m_SessionsDetailsQueryInProgress == false)
                    {
                        performQuery = true;
                        m_SessionsDetailsQueryInProgress = true;
                    }
                    else
                    {
                        // wait for the result to be ready:
                        while(result == null)
                        {
                            Monitor.Wait(m_SessionsCacheLock, 128);
                            result = m_AllSessionsDetails;
                            if ((result == null) && (m_SessionsDetailsQueryInProgress == false))
                            {
                                performQuery = true;
                                m_SessionsDetailsQueryInProgress = true;
                                break;
                            }
                        }
                    }
                }
                Monitor.PulseAll(m_SessionsCacheLock);
            }

            if (performQuery)
            {
                // Same single-query pattern as GetSessionsUnsafe, but storing the details result
                // does not refresh the controller.
                try
                {
                    result = GetSessionDetailsRaw();
                }
                catch
                {
                    lock(m_SessionsCacheLock)
                    {
                        m_SessionsDetailsQueryInProgress = false;
                        Monitor.PulseAll(m_SessionsCacheLock);
                    }
                    throw;
                }

                lock(m_SessionsCacheLock)
                {
                    m_AllSessionsDetails = result;
                    m_SessionsDetailsQueryInProgress = false;

                    Monitor.PulseAll(m_SessionsCacheLock);
                }
            }

            return result;
        }

        /// <summary>
        /// Shortcut method for getting the session details on a background thread.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This method is private because we don't want anyone probing around in memory that's cached.
        /// Don't use this - we don't want to open up direct access to some low level calls internally.
        /// </remarks>
        private DataSet GetSessionDetailsRaw()
        {
            using(RepositoryMetric metric = new RepositoryMetric(this, "GetSessionsDetails",
                                                    Log.SilentMode == false,
                                                    "Getting dataset of details for all sessions from repository\r\nRepository: '{0}'",
                                                    "Finished getting dataset of details for all sessions from repository\r\nRepository: '{0}'",
                                                    Index.DatabasePath))
            {
                return Index.GetSessionsDetails();
            }
        }

        /// <summary>
        /// Clear the cache of data when something occurs that would make the contents invalid.
        /// </summary>
        protected void ClearSessionCache()
        {
            // What is and isn't cached can not be changed while we're doing that operation.
            bool lockTaken = false;

            //*** Region of code that must execute atomically
            try { }
            finally
            {
                // The lock is taken inside a finally block so a thread abort cannot leave the
                // cache half cleared or the lock held with lockTaken still false.
                Monitor.Enter(m_SessionsCacheLock, ref lockTaken);

                //We don't prevent operations explicitly here but setting it to null means they'll all have to 
                //wait for one query that they all share when there is something uncached to cause them to block.
                if (m_AllSessions != null)
                {
                    // The cached sets are disposed, not just dropped. This is why GetSessions and
                    // GetSessionsDetails hand out copies instead of the cached objects.
                    m_AllSessions.Dispose();
                    m_AllSessions = null;
                }
                if (m_AllSessionsDetails != null)
                {
                    m_AllSessionsDetails.Dispose();
                    m_AllSessionsDetails = null;
                }

                // Marks the list dirty so the next check runs Synchronize against the changed
                // index.
                if (m_SessionListController != null)
                    m_SessionListController.MarkDirty();
            }
            if (lockTaken)
                Monitor.Exit(m_SessionsCacheLock);
            //*** End Region
        }

        /// <summary>
        /// Shortcut method to extract a list of session ids from a dataset to an array.
        /// </summary>
        /// <returns></returns>
        protected static Guid[] GetSessionIdsArray(DataRowCollection rowCollection)
        {
            // A null row collection gives null, not an empty array.
            if (rowCollection == null) { return null; }

            int length = rowCollection.Count;
            Guid[] idList = new Guid[length];

            for (int i = 0; i < length; i++)
            {
                DataRow row = rowCollection[i];
                // Every row must have a non-null Session_Id column or the cast throws.
                idList[i] = (Guid)row["Session_Id"];
            }

            return idList;
        }

        #endregion

        #region Misc Helpers

        /// <summary>
        /// Determine which of the provided sessions are already linked to the target folder.
        /// </summary>
        /// <remarks>
        /// <para>This is used in any copy or move routine where a destination folder is provided for a session collection so that
        /// sessions not already in the destination folder can be explicitly linked to it.</para>
        /// </remarks>
        /// <param name="sessionIds"></param>
        /// <param name="targetFolder"></param>
        /// <returns>For each session, true if it is already in the folder and false if it isn't.  Null if no matching is needed
        /// (no folder, no sessions, or every session is already in the folder).</returns>
        protected Dictionary<Guid, bool> MatchExistingFolderLinks(Guid[] sessionIds, RepositoryFolder targetFolder)
        {
            Dictionary<Guid, bool> dictionary = null;
            if ((targetFolder != null) && (sessionIds != null) && (sessionIds.Length > 0))
            {
                // remaining counts the distinct ids not yet found in the folder. Example: ids A,
                // B, A start at 3 and drop to 2 for the duplicate A. If the folder holds A and B,
                // both hits bring it to 0 and null is returned.
                int remaining = sessionIds.Length;
                dictionary = new Dictionary<Guid, bool>(remaining);
                foreach (Guid id in sessionIds)
                {
                    if (dictionary.ContainsKey(id))
                    {
                        //a duplicate id doesn't count toward the sessions we still have to find
                        --remaining;
                    }
                    else
                    {
                        // Each distinct id starts as false (not yet linked to the folder).
                        dictionary[id] = false;
                    }
                }

                {
                    IList<Guid> folderGuids = Index.GetSessionsByFolder(targetFolder.Id, false);
                    foreach (Guid id in folderGuids)
                    {
                        if (dictionary.ContainsKey(id))
                        {
                            dictionary[id] = true;
                            --remaining;
                            if (remaining <= 0)
                            {
                                // Null tells the callers that no new links are needed, so they
                                // skip the linking step entirely.
                                dictionary = null; // we didn't need it, because we found everything.
                                break;
                            }
                        }
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Get the complete date and time of the specified session.
        /// </summary>
        /// <param name="sessionId">A unique identifier for the session of interest</param>
        /// <param name="endDateTime">The date and time this session stopped</param>
        /// <returns>True if the session was found and the time were returned</returns>
        protected bool SessionEndTime(Guid sessionId, out DateTimeOffset endDateTime)
        {
            DateTimeOffset startDateTime;
            DateTimeOffset addedDateTime;
            DateTimeOffset updatedDateTime;
            return SessionTimesGet(sessionId, out startDateTime, out endDateTime, out addedDateTime, out updatedDateTime);
        }

        /// <summary>
        /// Lock the requested session for exclusive access
        /// </summary>
        /// <param name="sessionId">Unique ID of the session to lock</param>
        /// <returns>Returns an InterprocessLock object representing the requested session lock</returns>
        /// <exception cref="RepositoryLockException">The requested session could not be locked in a reasonable amount of time</exception>
        /// <remarks>This method is primarily an internal only method but a derived class may need to use it when implementing OnSessionRemove
        /// to make sure a session isn't being used at the that the session removal is requested.</remarks>
        protected InterprocessLock GetSessionLock(Guid sessionId)
        {
            InterprocessLock result = null;

            string lockName = sessionId.ToString();
            string repositoryPath = Index.DatabasePath;

            // The lock name is the session id, scoped to the repository path, so only sessions in
            // the same repository share a name. A null result means the timeout ran out.
            result = InterprocessLockManager.Lock(this, repositoryPath, lockName, SessionLockTimeout, true);

            if(result == null)
                throw new RepositoryLockException(repositoryPath, lockName, SessionLockTimeout, "Unable to lock session in repository.");

            return result;
        }

        #endregion

        /// <summary>
        /// Called when an instance of this repository is being initialized.
        /// </summary>
        /// <remarks>
        /// This method is called only when the repository is being initialized.  It is NOT called each time an instance of this repository
        /// is started.
        /// Implementations may assume that the repository is not yet initialized.  m_Index is also not yet valid at the time this is called.
        /// Implementations should concern themselves with initializing resources that will be referenced by other methods and to do any upgrade
        /// if needed.
        /// </remarks>
        protected abstract void OnInitialize(out string indexPath);

        protected abstract void OnMergeFile(string fileNamePath, RepositoryFolder destinationFolder);

        /// <summary>
        /// Retrieve a session from the repository
        /// </summary>
        /// <param name="sessionId">Unique ID of the session to retrieve</param>
        /// <param name="fragmentId">Unique ID of a specific session file to retrieve.  If provided only this session file will be returned. If not specified the latest session file available will be returned.</param> 
        /// <returns>A new session object that is not currently bound to any of the session agent's collections</returns>
        /// <remarks>
        /// <para>It's important to note that the session queried is not linked to an active session agent in any way.  Consequently:</para>
        /// <para>a) It does not add the session to the current list of sessions being managed by the agent.</para>
        /// <para>b) It does not prevent the saving of a session currently being managed by the agent with the same id.</para>
        /// </remarks>
        protected abstract Garvatec.Monitor.Session OnSessionLoad(Guid sessionId, Guid? fragmentId);

        /// <summary>
        /// Retrieve a stream of the requested session from the repository
        /// </summary>
        /// <param name="sessionId">Unique ID of the session to retrieve</param>
        /// <returns>A stream of the log file.</returns> 
        /// <remarks>
        /// Remember to dispose of this stream.  The stream will use memory proportional to session size, about 10 percent.
        /// </remarks>
        protected abstract Stream OnSessionStreamLoad(Guid sessionId);

        /// <summary>
        /// Retrieve a stream of the requested log file from the repository
        /// </summary>
        /// <param name="sessionId">The session to which the specified file belongs.</param>
        /// <param name="fileId">Unique ID of the file to retrieve</param>
        /// <returns>A stream of the log file.</returns> 
        /// <remarks>
        /// Remember to dispose of this stream.  The stream will use memory proportional to session size, about 10 percent.
        /// </remarks>
        protected abstract Stream OnSessionFileStreamLoad(Guid sessionId, Guid fileId);

        /// <summary>
        /// Add the provided session to the index and persist it to permanent storage
        /// </summary>
        /// <param name="sourceSession">The session to be merged into this repository.</param>
        /// <remarks>
        /// <para>The caller must ensure that the session isn't concurrently being added to this log while this function is called. This can be handled by providing a synchronization lock with which the caller can ensure exclusive access.  If the session is being created by a Session Agent this is handled automatically.</para>
        /// </remarks>
        protected abstract void OnSessionMerge(Garvatec.Monitor.Session sourceSession);

        /// <summary>
        /// Add the provided session to the index and persist it to permanent storage
        /// </summary>
        /// <param name="sourceStream">The stream to be merged.</param>
        /// <remarks>
        /// <para>The caller must ensure that the session isn't concurrently being added to this log while this function is called. This can be handled by providing a synchronization lock with which the caller can ensure exclusive access.  If the session is being created by a Session Agent this is handled automatically.</para>
        /// </remarks>
        protected abstract void OnSessionMerge(Stream sourceStream);

        /// <summary>
        /// Called when the supplied session should be removed from the repository.
        /// </summary>
        /// <param name="sessionId">The id of the session to be removed.</param>
        /// <returns>True if the session was removed, false if it could not be removed.</returns>
        /// <remarks>
        /// <para>Note that the implementation should call GetSessionLock(sessionId) prior to removing the session.  This will prevent 
        /// removal of the session while it's actively being written to.</para>
        /// </remarks>
        protected abstract bool OnSessionRemove(Guid sessionId);

        /// <summary>
        /// Given the id of a session file in the repository, return the full path to the file.
        /// </summary>
        /// <param name="fileId">Unique Id of the file to find</param>
        /// <returns>The full physical path to the requested file</returns>
        protected string GetSessionFragmentFileName(Guid fileId)
        {
            string result = null;

            // The current directory belongs to the whole process and is changed for this call.
            // Relative file names from the index resolve against the repository path while it is
            // set, and other threads resolving relative paths at the same time are affected.
            string saveCurrentDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Index.DatabasePath);
            try
            {
                Guid sessionId;
                string partialFileName;
                bool fileExists;
                int segmentType;
                DateTimeOffset earliestMessage;
                DateTimeOffset latestMessage;
                int bytes;
                DateTimeOffset addedDateTime;
                bool deleted;
                Index.GetSessionFragment(fileId, out sessionId, out segmentType, out earliestMessage, out latestMessage, out fileExists, out bytes, out partialFileName, out addedDateTime, out deleted);
                if (fileExists)
                {
                    result = Path.GetFullPath(partialFileName);
                }
            }
            finally
            {
                // The previous directory is restored even if the index lookup throws.
                Directory.SetCurrentDirectory(saveCurrentDir);
            }

            // A fragment that is not marked as existing gives no path and is reported as
            // FileNotFoundException.
            if (String.IsNullOrEmpty(result))
                throw new FileNotFoundException("There is no file in the repository with id " + fileId);

            return result;
        }

        /// <summary>
        /// Given the id of a session in the repository, return the fragment paths.
        /// </summary>
        /// <param name="sessionId">Unique Id of the session to find</param>
        /// <returns>The full physical paths to the existing fragment files</returns>
        protected string[] GetSessionFragmentFileNames(Guid sessionId)
        {
            string saveCurrentDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Index.DatabasePath);
            List<string> result = new List<string>();
            try
            {
                DataSet dataSet = Index.GetSessionFragments(sessionId);

                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    bool fileExists = (bool)row["File_Exists"];
                    // Fragments not marked as existing are left out, so the array can be empty.
                    if(fileExists)
                    {
                        string partialFileName = (string) row["File_Name_Path"];
                        result.Add(Path.GetFullPath(partialFileName));
                    }
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(saveCurrentDir);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Given the id of a session in the repository, return the full path to the file.
        /// </summary>
        /// <param name="sessionId">Unique Id of the session to find</param>
        /// <returns>The full physical path to the requested file</returns>
        protected string GetSessionFileName(Guid sessionId)
        {
            string partialFileName;
            long bytes;
            Index.GetSessionFile(sessionId, out partialFileName, out bytes);

            // Combined with the repository path without touching the current directory. An
            // absolute stored name would replace the base path entirely.
            return Path.Combine(Index.DatabasePath, partialFileName);
        }

        #endregion
    }
}
