using System;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Admin.Controllers
{
    /// <summary>
    /// Comprehensive background service machinery for managing and controlling a service
    /// </summary>
    public class WindowsService : IServiceControl, IDisposable
    {
        public event EventHandler StatusChanged;
        public event EventHandler StatusChanging;
        private readonly string m_ServiceName;
        private readonly ServiceController m_ServiceControl;
        private bool m_IsControllable;

        public WindowsService(string serviceName)
        {
            m_ServiceName = serviceName;

            //attempt to connect to that service to refresh our status
            try
            {
                m_ServiceControl = new ServiceController(m_ServiceName);
                m_ServiceControl.Refresh();

                // Reading Status forces a real query; a service that is missing or inaccessible
                // throws here rather than later, leaving the object uncontrollable.
                ServiceControllerStatus currentStatus = m_ServiceControl.Status; //validate we can REALLY get the status

                m_IsControllable = true;
            }
            catch(Exception ex)
            {
                m_IsControllable = false;
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server Admin.Windows Service", "Unable to connect to service controller", 
                                    "While attempting to connect to the service controller for the team service an exception was thrown.  Service features won't be available.\r\nException: {0}", ex.Message);

                // On failure the controller is dropped, so every later operation sees null and
                // does nothing.
                try { if (m_ServiceControl != null) {m_ServiceControl.Dispose(); m_ServiceControl = null;} }
                // ReSharper disable EmptyGeneralCatchClause
                catch { } //nothing we can do here
                // ReSharper restore EmptyGeneralCatchClause
            }
        }

        /// <summary>
        /// The current overall status of the service, or Stopped if it cannot be determined.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                // Stopped is also what callers get when there is no controller, so it cannot be
                // told apart from a service that is really stopped.
                ServiceControllerStatus status = ServiceControllerStatus.Stopped;

                if (m_ServiceControl != null)
                {
                    m_ServiceControl.Refresh();
                    status = m_ServiceControl.Status;
                }

                return status;
            }
        }

        public bool Start()
        {
            ActionServiceStart();
            // Start returns only after the service reports Running or 30 seconds pass; with no
            // controller nothing is queued and this returns false at once.
            return WaitForService(ServiceControllerStatus.Running, 30);
        }

        public bool Stop()
        {
            ActionServiceStop();
            return WaitForService(ServiceControllerStatus.Stopped, 30);
        }

        public bool IsControllable
        {
            get { return m_IsControllable; }
            private set { m_IsControllable = value; }
        }

        /// <summary>
        /// Notifies the system that the status of our connection has changed.  This is the completion of a status
        /// change, the old StatusChanging event let's the UI change its display to show something in progress.
        /// </summary>
        protected virtual void OnStatusChanged()
        {
            EventHandler eventHandler = StatusChanged;
            if (eventHandler != null) eventHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the system that the status of the connection is in the process of changing.
        /// </summary>
        protected virtual void OnStatusChanging()
        {
            EventHandler eventHandler = StatusChanging;
            if (eventHandler != null) eventHandler(this, EventArgs.Empty);
        }

        private void ActionServiceStart()
        {
            if (m_ServiceControl != null)
            {
                OnStatusChanging();
                ThreadPool.QueueUserWorkItem(AsyncServiceStart);
            }
        }

        private void ActionServiceStop()
        {
            if (m_ServiceControl != null)
            {
                OnStatusChanging();
                ThreadPool.QueueUserWorkItem(AsyncServiceStop);
            }
        }

        private void AsyncServiceStart(object state)
        {
            try
            {
                // Copied to a local so the null check and later calls act on the same reference.
                ServiceController serviceControl = m_ServiceControl;
                if (serviceControl != null)
                {
                    serviceControl.Refresh();
                    ServiceControllerStatus status = serviceControl.Status;
                    //now on all services, even Comet, we'll wait for status to change to some stable status after sending the control message.
                    if ((status == ServiceControllerStatus.Stopped) || (status == ServiceControllerStatus.Paused))
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Server Admin.Windows Service",
                                    "Starting the team service", null);

                        serviceControl.Start();

                        OnStatusChanging();

                        // Polls every 125 ms until the service settles at Stopped or Running,
                        // raising StatusChanging on each change so the UI can follow pending
                        // states. There is no time limit here, so a service that never settles
                        // keeps this thread looping.
                        do
                        {
                            Thread.Sleep(125);
                            serviceControl.Refresh();

                            if (serviceControl.Status != status)
                            {
                                //if the status changed while we waited, post a notification as to the change
                                status = serviceControl.Status; //remember the new status

                                OnStatusChanging();
                            }

                        } while ((serviceControl.Status != ServiceControllerStatus.Stopped) 
                                && (serviceControl.Status != ServiceControllerStatus.Running));

                        Log.Write(LogMessageSeverity.Information, "Loupe.Server Admin.Windows Service",
                                "Finished starting the team service", 
                                "Final service status: {0}", serviceControl.Status);
                        }
                    else
                        {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Server Admin.Windows Service", 
                                    "Ignoring team service service start request", 
                                    "The team service is currently in state {0} so we won't try to start it", status);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server Admin.Windows Service", 
                                    "Unable to start the team service", 
                                    "When attempting to start the service an exception was thrown.  Often this is due to UAC preventing access to changing the service state.\r\nException: {0}", ex.Message);

                //tell them what we can't start the service
                XtraMessageBox.Show(string.Format("Unable to start the service.\r\n\r\nMake sure you are logged in as an administrator and\r\n{0} was run as an administrator (due to UAC)", Application.ProductName),
                                "Unable to Start Service", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            //send the notification to whomever needs to know the final status
            OnStatusChanged();
        }

        private void AsyncServiceStop(object state)
        {
            try
            {
                ServiceController serviceControl = m_ServiceControl;
                if (serviceControl != null)
                {
                    serviceControl.Refresh();
                    ServiceControllerStatus status = serviceControl.Status;
                    //now on all services, even Comet, we'll wait for status to change to some stable status after sending the control message.
                    if ((status == ServiceControllerStatus.Running)
                        || (status == ServiceControllerStatus.Paused))
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Server Admin.Windows Service",
                                    "Stopping the team service", null);

                        serviceControl.Stop();

                        OnStatusChanging();

                        do
                        {
                            Thread.Sleep(125);
                            serviceControl.Refresh();

                            if (serviceControl.Status != status)
                            {
                                //if the status changed while we waited, post a notification as to the change
                                status = serviceControl.Status; //remember the new status

                                OnStatusChanging();
                            }

                        } while ((serviceControl.Status != ServiceControllerStatus.Stopped)
                                && (serviceControl.Status != ServiceControllerStatus.Running));

                        Log.Write(LogMessageSeverity.Information, "Loupe.Server Admin.Windows Service", 
                                    "Finished stopping the team service", 
                                    "Final service status: {0}", serviceControl.Status);
                    }
                    else
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Server Admin.Windows Service",
                                    "Ignoring team service service stop request",
                                    "The team service is currently in state {0} so we won't try to stop it", status);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server Admin.Windows Service", 
                                        "Unable to stop the team service", 
                                        "When attempting to stop the service an exception was thrown.  Often this is due to UAC preventing access to changing the service state.\r\nException: {0}", ex.Message);
                
                //tell them what we can't stop the service
                XtraMessageBox.Show(string.Format("Unable to stop the service.\r\n\r\nMake sure you are logged in as an administrator and\r\n{0} was run as an administrator (due to UAC)", Application.ProductName),
                                "Unable to Stop Service", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            //send the notification to whomever needs to know the final status
            OnStatusChanged();
        }

        /// <summary>
        /// Waits for the target status for up to the specified number of seconds.
        /// </summary>
        /// <param name="desiredStatus">The target status to wait for</param>
        /// <param name="timeoutSeconds">The maximum number of seconds to wait for</param>
        /// <returns>True if the target status was reached before the timeout; otherwise false</returns>
        private bool WaitForService(ServiceControllerStatus desiredStatus, int timeoutSeconds)
        {
            // Stays false when there is no controller, so Start and Stop report failure.
            bool retval = false;

            ServiceController serviceControl = m_ServiceControl;
            if (serviceControl != null)
            {
                // Wall-clock deadline, e.g. a 30 second timeout started at 10:00:00 stops waiting
                // at 10:00:30 whether or not the status was reached.
                DateTime endTime = DateTime.Now.AddSeconds(timeoutSeconds);

                // Status is read without Refresh, so the value can be cached and stale; only the
                // deadline is sure to end this loop.
                while ((serviceControl.Status != desiredStatus)
                    && (DateTime.Now < endTime))
                {
                    Thread.Sleep(16); //yeah I know I shouldn't do this "precisely" but it's really simple
                    // Pumps window messages because this wait blocks the calling UI thread; events
                    // raised by the background work can still be handled, and handlers may
                    // re-enter.
                    Application.DoEvents(); //make sure we're processing display events while we wait
                }

                retval = (serviceControl.Status == desiredStatus);
            }

            return retval;
        }

        /// <summary>
        /// Releases the controller; it is not set to null, so later calls still use the disposed
        /// object.
        /// </summary>
        public void Dispose()
        {
            if (m_ServiceControl != null)
            {
                m_ServiceControl.Dispose();
            }
        }
    }
}
