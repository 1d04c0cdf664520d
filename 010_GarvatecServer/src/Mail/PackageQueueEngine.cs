using System;
using System.IO;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Management;

namespace Garvatec.Server.Mail
{
    /// <summary>
    /// Works through the package queue in the background: each queued package's sessions are added to
    /// the repository it is for, then the package leaves the queue.
    /// </summary>
    public class PackageQueueEngine
    {
        /// <summary>How long the worker waits before looking at an empty queue again.</summary>
        private const int IdleWaitMilliseconds = 1000;

        private readonly object m_Lock = new object();
        private readonly ServerContext m_Context;
        private readonly PackageQueue m_Queue;
        private Thread m_Worker;
        private bool m_StopRequested;

        /// <summary>
        /// Creates the engine for a queue; nothing runs until <see cref="Start"/>.
        /// </summary>
        public PackageQueueEngine(ServerContext context, PackageQueue queue)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (queue == null)
                throw new ArgumentNullException("queue");

            m_Context = context;
            m_Queue = queue;
        }

        /// <summary>
        /// Starts the background worker; a second call while it runs does nothing.
        /// </summary>
        public void Start()
        {
            lock (m_Lock)
            {
                if (m_Worker != null)
                    return;

                m_StopRequested = false;
                m_Worker = new Thread(ProcessLoop) { IsBackground = true, Name = "Package Queue Engine" };
                m_Worker.Start();
            }
        }

        /// <summary>
        /// Stops the background worker after the package it is loading, if any.
        /// </summary>
        public void Stop()
        {
            Thread worker;
            lock (m_Lock)
            {
                worker = m_Worker;
                m_Worker = null;
                m_StopRequested = true;
                System.Threading.Monitor.PulseAll(m_Lock);
            }

            if ((worker != null) && (worker != Thread.CurrentThread))
                worker.Join();
        }

        private void ProcessLoop()
        {
            while (true)
            {
                lock (m_Lock)
                {
                    if (m_StopRequested)
                        return;
                }

                QueuedPackage package = m_Queue.Peek();
                if (package == null)
                {
                    lock (m_Lock)
                    {
                        if (!m_StopRequested)
                            System.Threading.Monitor.Wait(m_Lock, IdleWaitMilliseconds);
                    }

                    continue;
                }

                LoadPackage(package);

                // A package that could not be loaded leaves the queue too, so one bad file cannot
                // stop the packages behind it; the failure is in the log.
                m_Queue.Remove(package);
            }
        }

        private void LoadPackage(QueuedPackage queuedPackage)
        {
            string fileNamePath = m_Queue.PackageFileNamePath(queuedPackage);
            try
            {
                CentralRepository repository = GetRepository(queuedPackage);
                int sessionCount = 0;

                using (Package package = Package.LoadFileAsPackage(fileNamePath))
                {
                    foreach (ISessionSummary session in package.Sessions)
                    {
                        using (Stream sessionStream = package.LoadSessionStream(session.Id))
                        {
                            repository.AddSession(sessionStream);
                        }

                        sessionCount++;
                    }
                }

                Log.Write(LogMessageSeverity.Information, "Garvatec.Server.Mail", "Loaded package into repository", "Package: {0}\r\nSessions: {1}", fileNamePath, sessionCount);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.Server.Mail", "Unable to load package into repository", "Package: {0}\r\nException: {1}", fileNamePath, ex.Message);
            }
            finally
            {
                if (File.Exists(fileNamePath))
                    File.Delete(fileNamePath);
            }
        }

        private CentralRepository GetRepository(QueuedPackage queuedPackage)
        {
            if (string.IsNullOrEmpty(queuedPackage.CustomerId))
                return m_Context.InitializeRepository(null);

            Tenant tenant;
            if (!m_Context.LocalTenants.TryGetValue(new Guid(queuedPackage.CustomerId), out tenant))
                throw new GarvatecServerException("There is no tenant with the id the package was queued for.");

            return tenant.Repository;
        }
    }
}
