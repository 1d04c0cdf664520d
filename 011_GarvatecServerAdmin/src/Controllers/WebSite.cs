using System;
using System.Threading;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client;
using Garvatec.Server.Data;

namespace Garvatec.Server.Admin.Controllers
{
    /// <summary>
    /// Comprehensive web site machinery for managing and controlling a web site
    /// </summary>
    /// <remarks>Note that many operations on the web site are asynchronous in nature.</remarks>
    public class WebSite : IWebSiteControl
    {
        public event EventHandler StatusChanged;
        public event EventHandler StatusChanging;

        private readonly object m_Lock = new object();
        private bool m_InProcess;
        private readonly ServerConfiguration m_Configuration;
        private HubStatus? m_Status;
        private string m_Message;

        public WebSite(ServerConfiguration configuration)
        {
            lock (m_Lock)
            {
                m_InProcess = false;
                m_Configuration = configuration;
                m_Status = null;
                m_Message = null;
            }
        }

        public void StartTest()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server Admin.Web Site", 
                                "Request to test the web site received",
                                "If there is no other test running we'll asynchronously test the web site.");

            //first check our busy flag
            lock (m_Lock)
            {
                //if we're busy, don't do anything
                if (m_InProcess)
                    return;

                // Setting the busy flag inside the same lock as the check means only one caller
                // can win, so at most one background test runs at a time; later requests return
                // silently until it finishes.
                m_InProcess = true;
            }
            
            // StatusChanging is raised on the caller's thread before the work is queued, so
            // listeners can show progress before any result can arrive.
            OnStatusChanging();
            ThreadPool.QueueUserWorkItem(AsyncWebSiteTest);
        }

        public HubStatus? Status
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Status;
                }
            }
        }

        public string Message
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Message;
                }
            }
        }

        public bool IsControllable
        {
            // False when there is no configuration, no site, or an invalid site; AsyncWebSiteTest
            // dereferences both without checks.
            get { return (m_Configuration != null) && (m_Configuration.Site != null) && (m_Configuration.Site.Valid); }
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

        /// <summary>
        /// Runs on a thread pool thread, so StatusChanged is raised off the UI thread and handlers
        /// must marshal to the UI themselves.
        /// </summary>
        private void AsyncWebSiteTest(object state)
        {
            HubStatus status;
            string message;

            try
            {
                try
                {
                    //get the current site configuration snapshot and test the site
                    SiteConfiguration siteConfiguration = m_Configuration.Site;

                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server Admin.Web Site",
                                        "Starting web site test",
                                        "Configuration: {0}", siteConfiguration);

                    HubConnection hubConnection = new HubConnection(false, null, siteConfiguration.HostName,
                                                                    siteConfiguration.Port, siteConfiguration.UseSsl,
                                                                    siteConfiguration.ApplicationBaseDirectory);

                    hubConnection.CanConnect(out status, out message);
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server Admin.Web Site",
                                        "Completed web site test, site is in status " + status,
                                        "Message: {0}", message);
                }
                catch (Exception ex)
                {
                    Log.RecordException(ex, "Loupe.Server Admin.Web Site",
                                                "Completed web site test, receiving exception.  We will assume the site is in maintenance",
                                                false);

                    // Any failure while connecting is reported as MaintenanceOffline with the
                    // exception text, so Status gets a value even when the test throws.
                    status = HubStatus.MaintenanceOffline;
                    message = ex.Message;
                }

                // Status and message are written together under the lock so readers never see one
                // from this test and the other from an earlier one.
                lock (m_Lock)
                {
                    m_Status = status;
                    m_Message = message;
                }

                OnStatusChanged();
            }
            catch (Exception ex)
            {
                //this is unusual; we really should have been able to notify anyone and everyone who needed to know about success or failure
                //so notify that we DIDN'T get that accomplished.
                Log.RecordException(ex, "Loupe.Server Admin.Web Site",
                                            "Failed to perform website test due to an exception while setting up or notifying recipients of the result",
                                            true);
            }
            finally
            {
                //release our busy flag
                lock (m_Lock)
                {
                    // Cleared in finally so a failure while notifying cannot leave the flag set
                    // and block every later test.
                    m_InProcess = false;
                }
            }
        }
    }//end class
}//end namespace
