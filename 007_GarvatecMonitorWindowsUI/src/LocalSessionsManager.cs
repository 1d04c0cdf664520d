using System;
using System.Collections.Generic;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Server.Client;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Keeps track of the sessions the agent writes on this computer: it finds the session files in the
    /// local log folder, follows the folder as programs add to it, and offers the live sessions client
    /// the main window shows running sessions from.
    /// </summary>
    public class LocalSessionsManager : IDisposable
    {
        private const string LogCategory = "Garvatec.User Interface.Local Sessions";
        private const string SessionFileFilter = "*.glf";

        private readonly object m_Lock = new object();
        private readonly SessionSummaryCollection m_Sessions = new SessionSummaryCollection();

        // Which session each file holds, so a deleted file's session can be found again.
        private readonly Dictionary<string, Guid> m_SessionFiles = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);

        private FileSystemWatcher m_Watcher;
        private RepositorySubscriptionEngine m_SubscriptionEngine;
        private string m_LogFolder;
        private bool m_Disposed;

        /// <summary>
        /// Raised when <see cref="LiveClient"/> is replaced.
        /// </summary>
        public event EventHandler LiveClientChanged;

        /// <summary>
        /// Create the manager; it starts working on <see cref="Initialize"/>.
        /// </summary>
        public LocalSessionsManager(UserPreferencesManager userPreferencesManager)
        {
            // The preferences are not needed until sessions are shown; a manager without them is a
            // caller's mistake all the same.
            if (userPreferencesManager == null)
                throw new ArgumentNullException("userPreferencesManager");
        }

        /// <summary>
        /// The folder searched for session files: the agent writes one folder per product below it.
        /// </summary>
        public string LogFolder
        {
            get { return m_LogFolder; }
        }

        /// <summary>
        /// The sessions found in the local log folder, kept current while the manager runs.
        /// </summary>
        public SessionSummaryCollection Sessions
        {
            get { return m_Sessions; }
        }

        /// <summary>
        /// The client of the live sessions of this computer's server connection; null when there is none.
        /// </summary>
        public LiveSessionsClient LiveClient
        {
            get
            {
                lock (m_Lock)
                {
                    return (m_SubscriptionEngine == null) ? null : m_SubscriptionEngine.LiveClient;
                }
            }
        }

        /// <summary>
        /// Find the sessions already in the local log folder and start following it.
        /// </summary>
        public void Initialize()
        {
            lock (m_Lock)
            {
                if (m_Disposed)
                    throw new ObjectDisposedException("LocalSessionsManager");

                if (m_Watcher != null)
                    return;

                m_LogFolder = LocalRepository.DefaultRepositoryPath;

                Repository userRepository = RepositoryManager.User;
                if (userRepository != null && userRepository.SubscriptionEngine != null)
                {
                    m_SubscriptionEngine = userRepository.SubscriptionEngine;
                    m_SubscriptionEngine.LiveClientChanged += SubscriptionEngine_LiveClientChanged;
                }

                if (string.IsNullOrEmpty(m_LogFolder))
                {
                    Log.Write(LogMessageSeverity.Warning, LogCategory, "No local log folder available", "The local session files can't be followed because no folder for them could be found.");
                    return;
                }

                Directory.CreateDirectory(m_LogFolder);

                // The watcher starts before the folder is read so no file written in between is missed.
                m_Watcher = new FileSystemWatcher(m_LogFolder, SessionFileFilter);
                m_Watcher.IncludeSubdirectories = true;
                m_Watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size;
                m_Watcher.Created += Watcher_Changed;
                m_Watcher.Changed += Watcher_Changed;
                m_Watcher.Deleted += Watcher_Deleted;
                m_Watcher.Renamed += Watcher_Renamed;
                m_Watcher.EnableRaisingEvents = true;
            }

            foreach (string fileNamePath in Directory.GetFiles(m_LogFolder, SessionFileFilter, SearchOption.AllDirectories))
            {
                ReadSessionFile(fileNamePath);
            }

            OnLiveClientChanged();
        }

        /// <summary>
        /// Stop following the local log folder and the live client.
        /// </summary>
        public void Stop()
        {
            lock (m_Lock)
            {
                if (m_Watcher != null)
                {
                    m_Watcher.EnableRaisingEvents = false;
                    m_Watcher.Dispose();
                    m_Watcher = null;
                }

                if (m_SubscriptionEngine != null)
                {
                    m_SubscriptionEngine.LiveClientChanged -= SubscriptionEngine_LiveClientChanged;
                    m_SubscriptionEngine = null;
                }
            }
        }

        /// <summary>
        /// Stop the manager.
        /// </summary>
        public void Dispose()
        {
            Stop();
            lock (m_Lock)
            {
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Raises <see cref="LiveClientChanged"/>.
        /// </summary>
        protected virtual void OnLiveClientChanged()
        {
            EventHandler handler = LiveClientChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void ReadSessionFile(string fileNamePath)
        {
            SessionHeader header;
            try
            {
                header = LocalRepository.LoadSessionHeader(fileNamePath);
            }
            catch (IOException)
            {
                // The agent may hold the file while it starts it; the next change reads it again.
                return;
            }
            catch (UnauthorizedAccessException)
            {
                return;
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, LogCategory, "Unable to read local session file",
                    "The file {0} will be left out of the local sessions.\r\nException: {1}", fileNamePath, ex.Message);
                return;
            }

            if (header == null)
                return;

            lock (m_Sessions)
            {
                // A running session's file grows; its summary is replaced by the newer header.
                m_Sessions.Remove(header.Id);
                m_Sessions.Add(new SessionSummary(header));
                m_SessionFiles[fileNamePath] = header.Id;
            }
        }

        private void ForgetSessionFile(string fileNamePath)
        {
            lock (m_Sessions)
            {
                Guid sessionId;
                if (m_SessionFiles.TryGetValue(fileNamePath, out sessionId))
                {
                    m_SessionFiles.Remove(fileNamePath);
                    m_Sessions.Remove(sessionId);
                }
            }
        }

        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            ReadSessionFile(e.FullPath);
        }

        private void Watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            ForgetSessionFile(e.FullPath);
        }

        private void Watcher_Renamed(object sender, RenamedEventArgs e)
        {
            ForgetSessionFile(e.OldFullPath);
            if (e.FullPath.EndsWith(".glf", StringComparison.OrdinalIgnoreCase))
            {
                ReadSessionFile(e.FullPath);
            }
        }

        private void SubscriptionEngine_LiveClientChanged(object sender, EventArgs e)
        {
            OnLiveClientChanged();
        }
    }
}
