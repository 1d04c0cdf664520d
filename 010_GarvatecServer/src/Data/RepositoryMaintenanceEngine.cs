using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Management;

namespace Garvatec.Server.Data
{
    using Log = Garvatec.Monitor.Log;
    using Monitor = System.Threading.Monitor;

    /// <summary>
    /// Provides the background maintenance processing for repositories
    /// </summary>
    public class RepositoryMaintenanceEngine
    {
        private readonly ServerContext m_ServerContext;
        private readonly object m_MaintenanceThreadLock = new object();
        private ServerConfiguration m_Configuration;
        private Thread m_MaintenanceThread;
        private volatile bool m_StopRequested;
        private bool m_MaintenanceThreadFailed = true;
        private DateTimeOffset m_LastMaintenanceCheck; //  track the last time we checked maintenance

        /// <summary>
        /// Creates a new engine instance based on the specified context.
        /// </summary>
        public RepositoryMaintenanceEngine(ServerContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            // The configuration is captured once, at construction.
            m_Configuration = context.Configuration;

            m_ServerContext = context;
        }

        /// <summary>
        /// Start the engine threads running the background maintenance.
        /// </summary>
        public void Start()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Data", "Repository Maintenance Engine Start Requested", null);

            m_StopRequested = false;

            lock (m_MaintenanceThreadLock)
            {
                // m_MaintenanceThreadFailed is true whenever no maintenance thread is running,
                // starting at construction, so calling Start again while a thread is alive creates
                // no second thread.
                if (m_MaintenanceThreadFailed)
                {
                    CreateMaintenanceThread();
                }
                Monitor.PulseAll(m_MaintenanceThreadLock); //  look ma... a chance to pulse!
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Data", "Repository Maintenance Engine Start Completed", null);
        }

        /// <summary>
        /// Stop the engine.
        /// Blocks until the thread completes.
        /// </summary>
        public void Stop()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Data", "Repository Maintenance Engine Shutdown Requested", "Current shutdown status is {0}, it will be set to true.", m_StopRequested);

            //  Pop the switch so we stop performing maintenance.
            m_StopRequested = true;

            lock (m_MaintenanceThreadLock)
            {
                //  It's possible that we won't even have a thread anymore on a clean shutdown.
                while (!m_MaintenanceThreadFailed)
                {
                    //  We should get interrupted when the thread ends...  
                    Monitor.Wait(m_MaintenanceThreadLock, 16);
                }
                Monitor.PulseAll(m_MaintenanceThreadLock);
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Data", "Repository Maintenance Engine Shutdown Completed", null);
        }

        /// <summary>
        /// Create the maintenance thread
        /// </summary>
        private void CreateMaintenanceThread()
        {
            lock (m_MaintenanceThreadLock)
            {
                m_MaintenanceThreadFailed = false;

                m_MaintenanceThread = new Thread(RepositoryMaintenanceMain);
                m_MaintenanceThread.Name = "Loupe Repository Maintenance";

                //  Tell the thread just before it starts to set itself to an MTA apartment.
                m_MaintenanceThread.TrySetApartmentState(ApartmentState.MTA);

                // As a background thread it does not keep the process alive on exit.
                m_MaintenanceThread.IsBackground = true;
                m_MaintenanceThread.Start();
                Monitor.PulseAll(m_MaintenanceThreadLock); //  look ma... a chance to pulse!
            }
        }

        /// <summary>
        /// The main for the maintenance thread, which performs repository maintenance once an hour.
        /// </summary>
        private void RepositoryMaintenanceMain()
        {
            try
            {
                // This seeds the reference time for the first one-minute delay.
                m_LastMaintenanceCheck = DateTimeOffset.Now;

                //  Don't do a maintenance cycle until a minute after the server has started
                SleepUntilNextCheck(new TimeSpan(0, 1, 0));

                // m_StopRequested is volatile and read without the lock, so a Stop from another
                // thread is seen on the next loop check.
                while (!m_StopRequested)
                {
                    //  we intentionally use UTC here as to avoid DST issues.
                    DateTime nextMaintenance = DateTime.UtcNow;
                    RepositoryMaintenanceLoop();
                    nextMaintenance = nextMaintenance.AddHours(1);

                    // Now wait for our hour to pass, or the engine to shut down
                    while (!m_StopRequested && DateTime.UtcNow < nextMaintenance)
                    {
                        SleepUntilNextCheck(new TimeSpan(0, 0, 15)); //  check to see if we've gone past our next check roughly every 15 seconds
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Data", "Background repository maintenance thread failed due to " + ex.GetType(), "The maintenance thread is existing, it'll have to be restarted for any maintenance to be performed. Exception Message:\r\n{0}", ex.Message);
            }
            finally
            {
                // Clearing the thread and setting the flag under the lock lets a later Start
                // create a fresh thread, whether the thread ended by stopping or by an exception.
                lock (m_MaintenanceThreadLock)
                {
                    m_MaintenanceThread = null;
                    m_MaintenanceThreadFailed = true;
                    Monitor.PulseAll(m_MaintenanceThreadLock); //  let people know!
                }
            }
        }

        private void RepositoryMaintenanceLoop()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Data", "Starting repository maintenance loop", null);

            try
            {
                // Any exception not caught per tenant lands in the catch below, so the maintenance
                // thread survives and the next pass comes after the hourly wait.
                if (m_ServerContext.Multitenant)
                {
                    m_ServerContext.LocalTenants.Refresh();
                    // The loop iterates the list returned by Copy after filtering on IsAvailable,
                    // not LocalTenants itself.
                    List<Tenant> list = m_ServerContext.LocalTenants.Copy().Where((customer => customer.IsAvailable)).ToList();

                    foreach (var customer in list)
                    {
                        // Availability is checked again immediately before a tenant's maintenance
                        // runs.
                        if (customer.IsAvailable)
                        {
                            //  Only get and process the repository if the customer is available!
                            try
                            {
                                // Each tenant has its own try/catch, so one failing repository is
                                // logged and the remaining tenants are still processed.
                                customer.Repository.PerformMaintenance();
                            }
                            catch (Exception e)
                            {
                                //  We have to try/catch each Customer process otherwise one bad Customer can prevent all our processing!
                                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, e, "Loupe.Server.Data", "Failed to perform repository maintenance on a repository", "Tenant: {0}\r\nTenant Id: {1}\r\nException: {2}", customer.Name, customer.Id, e.Message);
                            }
                        }

                        // Stop is honoured between tenants, and the tenants not yet reached wait
                        // for a later pass. A running PerformMaintenance call is not interrupted.
                        if (m_StopRequested)
                        {
                            break; //  Stop immediately, no more processing.
                        }
                    }
                }
                else
                {
                    //  single tenant mode
                    m_ServerContext.GetRepositoryForRequest().PerformMaintenance();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Data", "Failed to complete the repository maintenance loop", "While processing the current customer repositories for maintenance tasks an exception was thrown.  We'll try again at the next check interval.  Exception:\r\n{0}", ex.Message);
            }
        }

    /// <summary>
    /// Sleep until the next check, while checking to see if we're over due for the
    ///   next mainteance cycle and we need to break out of our sleeping.  Uses a
    ///   monitor instead of Thread.Sleep to reduce lock contention issues.
    /// </summary>
    /// <param name="checkInterval">A TimeSpan specifying how often you want to be potentially interrupted.</param>
    private void SleepUntilNextCheck(TimeSpan checkInterval)
        {
            lock (m_MaintenanceThreadLock)
            {
                // The deadline is measured from the previous check, not from now. With a last
                // check at 10:00:00 and a 15 s interval, the wait ends near 10:00:15, within the
                // 500 ms wait granularity.
                var waitUntil = m_LastMaintenanceCheck + checkInterval;

                //  Potential wait here.  We have mixed messages in regards to Wait and lock contention.  
                //    We're _not_ using wait for _signalling_, we're instead using it for better
                //    lock management and resource usage so that if we need to break out of the loop,
                //    we can.
                while ((waitUntil > DateTimeOffset.Now) && !m_StopRequested)
                {
                    // Monitor.Wait releases the lock while waiting, so Start and Stop can take it
                    // in the meantime, and m_StopRequested is re-read at least every 500 ms.
                    Monitor.Wait(m_MaintenanceThreadLock, 500); //  Wait for a short interval so we CHECK even without getting interrupted.
                }

                m_LastMaintenanceCheck = DateTimeOffset.Now;
                Monitor.PulseAll(m_MaintenanceThreadLock); //  signal that we slept
            }
        }
    }
}
