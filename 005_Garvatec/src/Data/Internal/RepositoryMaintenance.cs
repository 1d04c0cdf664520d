using System;
using System.ComponentModel;
using System.IO;
using System.Threading;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data.Internal
{
    /// <summary>
    /// Watches the folder of the local sessions repository and reports when the agent adds, replaces or removes session files.
    /// </summary>
    /// <remarks>Changes are gathered on the maintenance timer and reported once things settle, so a burst of file writes
    /// becomes one notice.</remarks>
    public class RepositoryMaintenance
    {
        private const string SessionFileFilter = "*.glf";
        private const int SettleMilliseconds = 500;

        private readonly object m_Lock = new object();
        private readonly string m_RepositoryPath;
        private readonly bool m_LoggingEnabled;
        private readonly FileSystemWatcher m_Watcher;
        private readonly Timer m_Timer;
        private bool m_HavePendingUpdates;
        private bool m_PerformingMaintenance;

        /// <summary>
        /// Raised on the maintenance thread after session files in the folder changed.
        /// </summary>
        public event CollectionChangeEventHandler CollectionChanged;

        /// <summary>
        /// Starts watching the repository folder.
        /// </summary>
        /// <param name="repositoryPath">The folder of the repository.</param>
        /// <param name="loggingEnabled">True to log what maintenance does.</param>
        public RepositoryMaintenance(string repositoryPath, bool loggingEnabled)
        {
            m_RepositoryPath = repositoryPath;
            m_LoggingEnabled = loggingEnabled;
            m_Timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);

            m_Watcher = new FileSystemWatcher(repositoryPath, SessionFileFilter);
            m_Watcher.IncludeSubdirectories = true;
            m_Watcher.Created += Watcher_Changed;
            m_Watcher.Changed += Watcher_Changed;
            m_Watcher.Deleted += Watcher_Changed;
            m_Watcher.Renamed += Watcher_Changed;
            m_Watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// True if changes have been seen that have not been reported yet.
        /// </summary>
        public bool HavePendingUpdates
        {
            get
            {
                lock (m_Lock)
                {
                    return m_HavePendingUpdates;
                }
            }
        }

        /// <summary>
        /// True while the gathered changes are being reported.
        /// </summary>
        public bool PerformingMaintenance
        {
            get
            {
                lock (m_Lock)
                {
                    return m_PerformingMaintenance;
                }
            }
        }

        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            lock (m_Lock)
            {
                m_HavePendingUpdates = true;

                // Each change pushes the report back, so it waits until the writer is done.
                m_Timer.Change(SettleMilliseconds, Timeout.Infinite);
            }
        }

        private void OnTimer(object state)
        {
            lock (m_Lock)
            {
                if ((m_HavePendingUpdates == false) || m_PerformingMaintenance)
                {
                    return;
                }

                m_PerformingMaintenance = true;
                m_HavePendingUpdates = false;
            }

            try
            {
                if (m_LoggingEnabled)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.Repository.Maintenance", "Session files changed", "The session files in {0} changed; the repository will be refreshed.", m_RepositoryPath);
                }

                CollectionChangeEventHandler handler = CollectionChanged;
                if (handler != null)
                {
                    handler(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
                }
            }
            catch (Exception ex)
            {
                if (m_LoggingEnabled)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Garvatec.Repository.Maintenance", "Unable to report changed session files", "While reporting that the session files in {0} changed an exception was thrown.\r\nException: {1}", m_RepositoryPath, ex.Message);
                }
            }
            finally
            {
                lock (m_Lock)
                {
                    m_PerformingMaintenance = false;

                    // Changes seen while reporting get their own report.
                    if (m_HavePendingUpdates)
                    {
                        m_Timer.Change(SettleMilliseconds, Timeout.Infinite);
                    }
                }
            }
        }
    }
}
