/*
 * Shows the background service's state with Start and Stop buttons, and the web site's settings
 * with Save and Test buttons and the site's state. The constructor takes the site and service
 * controls, either of which may be null. It subscribes to both status events of each control, and
 * Dispose unsubscribes them again and then raises ViewClosed. Initialize must run before the site
 * Save button is used, because saving reads the context it stores. Status events raised off the UI
 * thread are passed to the UI thread before any label or button changes.
 */
using System;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Server.Admin.Controls;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Views
{
    /// <summary>
    /// The view of the server itself: the state of the background service with its start and stop
    /// commands, and the web site's address with its state and test.
    /// </summary>
    public class ServerView : XtraUserControl, IUIView
    {
        /// <summary>
        /// May be null when the site could not be reached. The status display and the save step
        /// check for null before using it.
        /// </summary>
        private readonly IWebSiteControl m_SiteControl;
        private readonly IServiceControl m_ServiceControl;
        /// <summary>
        /// Set only by Initialize, and read by ActionSiteSave to save the configuration.
        /// </summary>
        private ServerContext m_Context;

        private Label lblServiceStatus;
        private Button btnServiceStart;
        private Button btnServiceStop;
        private SiteEditor siteEditor;
        private Button btnSiteSave;
        private Label lblSiteStatus;
        private Button btnSiteTest;

        /// <summary>
        /// Raised when the view is done closing and can no longer be interacted with
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is closing and can be prevented from closing
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Creates the view over the site and service of this server; either may be null when it
        /// could not be reached.
        /// </summary>
        public ServerView(IWebSiteControl siteControl, IServiceControl serviceControl)
        {
            m_SiteControl = siteControl;
            m_ServiceControl = serviceControl;

            InitializeComponent();
            FormTools.ApplyOSFont(this);

            // StatusChanging and StatusChanged both go to one handler. The label therefore updates
            // when a change begins, showing the pending state that disables both buttons, and
            // again when it ends.
            if (m_ServiceControl != null)
            {
                m_ServiceControl.StatusChanging += ServiceControlOnStatusChanged;
                m_ServiceControl.StatusChanged += ServiceControlOnStatusChanged;
            }

            if (m_SiteControl != null)
            {
                m_SiteControl.StatusChanging += SiteControlOnStatusChanged;
                m_SiteControl.StatusChanged += SiteControlOnStatusChanged;
            }
        }

        /// <summary>
        /// Shows the configuration of the server given.
        /// </summary>
        public void Initialize(ServerContext context)
        {
            m_Context = context;
            // The editor works on the configuration's Site object itself. The editor's Save,
            // called without arguments, writes its edits back into that object before the whole
            // configuration is saved.
            siteEditor.Configuration = m_Context.Configuration.Site;
            // Sets the button for the loaded values. After this, siteEditor_IsValidChanged keeps
            // it in step.
            btnSiteSave.Enabled = siteEditor.IsValid;
            DisplayServiceStatus();
            DisplaySiteStatus();
        }

        /// <summary>
        /// Shows the current state of the service and site again.
        /// </summary>
        public void RefreshData()
        {
            DisplayServiceStatus();
            DisplaySiteStatus();
        }

        /// <summary>
        /// Called to request the view close.
        /// </summary>
        /// <returns>Always true: the view keeps nothing unsaved that must stop it closing.</returns>
        public bool Close(CloseReason closeReason)
        {
            return true;
        }

        /// <summary>
        /// Raises the view closed event
        /// </summary>
        protected virtual void OnViewClosed()
        {
            EventHandler handler = ViewClosed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the view closing event
        /// </summary>
        protected virtual void OnViewClosing(FormClosingEventArgs e)
        {
            FormClosingEventHandler handler = ViewClosing;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Lets go of the controls' events, which outlive the view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The controls outlive the view. Without unsubscribing, their events would keep
                // this disposed view reachable and keep calling into its disposed labels.
                if (m_ServiceControl != null)
                {
                    m_ServiceControl.StatusChanging -= ServiceControlOnStatusChanged;
                    m_ServiceControl.StatusChanged -= ServiceControlOnStatusChanged;
                }

                if (m_SiteControl != null)
                {
                    m_SiteControl.StatusChanging -= SiteControlOnStatusChanged;
                    m_SiteControl.StatusChanged -= SiteControlOnStatusChanged;
                }

                // Raised only on explicit disposal, not from a finalizer pass.
                OnViewClosed();
            }

            base.Dispose(disposing);
        }

        private void DisplayServiceStatus()
        {
            // With no usable control, both buttons are turned off, so Start and Stop can't be
            // clicked against a missing control once this has run.
            if ((m_ServiceControl == null) || (m_ServiceControl.IsControllable == false))
            {
                lblServiceStatus.Text = "The service can't be controlled from here.";
                btnServiceStart.Enabled = false;
                btnServiceStop.Enabled = false;
                return;
            }

            ServiceControllerStatus status = m_ServiceControl.Status;
            // The enum's name is shown as it stands, for example "The service is StartPending."
            lblServiceStatus.Text = string.Format("The service is {0}.", status);

            // Paused counts as stopped, and a pending change allows neither command, as on the
            // main window's ribbon.
            btnServiceStart.Enabled = (status == ServiceControllerStatus.Stopped) || (status == ServiceControllerStatus.Paused);
            // Worked cases: Running enables only Stop, Paused enables only Start, and StartPending
            // or StopPending enables neither.
            btnServiceStop.Enabled = (status == ServiceControllerStatus.Running);
        }

        private void DisplaySiteStatus()
        {
            if ((m_SiteControl == null) || (m_SiteControl.IsControllable == false))
            {
                lblSiteStatus.Text = "The web site isn't configured.";
                btnSiteTest.Enabled = false;
                return;
            }

            btnSiteTest.Enabled = true;
            // A null status means no test has run yet. Otherwise the status and the control's
            // message are joined, for example "The web site is <status>. <message>".
            lblSiteStatus.Text = (m_SiteControl.Status == null)
                ? "The web site hasn't been tested."
                : string.Format("The web site is {0}. {1}", m_SiteControl.Status, m_SiteControl.Message);
        }

        private void ActionSiteSave()
        {
            using (new WaitCursorManager(this))
            {
                siteEditor.Save();
                m_Context.Configuration.Save();
            }

            // The saved address is what the next test connects to.
            if ((m_SiteControl != null) && m_SiteControl.IsControllable)
            {
                // Testing right after the save checks the address just written. The result comes
                // back later through StatusChanged.
                m_SiteControl.StartTest();
            }

            // Shows the status as it stands now. The outcome of the test started above replaces it
            // when the event arrives.
            DisplaySiteStatus();
        }

        private void ServiceControlOnStatusChanged(object sender, EventArgs e)
        {
            // The service reports from its worker thread.
            if (InvokeRequired)
            {
                // BeginInvoke queues the redraw without blocking the reporting thread. Setting
                // label text directly from that thread would be a cross-thread call on the
                // controls.
                BeginInvoke(new MethodInvoker(DisplayServiceStatus));
                return;
            }

            DisplayServiceStatus();
        }

        private void SiteControlOnStatusChanged(object sender, EventArgs e)
        {
            // The site test reports from a pool thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DisplaySiteStatus));
                return;
            }

            DisplaySiteStatus();
        }

        private void btnServiceStart_Click(object sender, EventArgs e)
        {
            m_ServiceControl.Start();
            // Redraws at once to show the immediate state. Any later transitions arrive through
            // the status events.
            DisplayServiceStatus();
        }

        private void btnServiceStop_Click(object sender, EventArgs e)
        {
            m_ServiceControl.Stop();
            DisplayServiceStatus();
        }

        private void btnSiteSave_Click(object sender, EventArgs e)
        {
            ActionSiteSave();
        }

        private void btnSiteTest_Click(object sender, EventArgs e)
        {
            // No redraw here: the test's result reaches the label through
            // SiteControlOnStatusChanged.
            m_SiteControl.StartTest();
        }

        private void siteEditor_IsValidChanged(object sender, EventArgs e)
        {
            btnSiteSave.Enabled = siteEditor.IsValid;
        }

        private void InitializeComponent()
        {
            GroupBox serviceGroup = new GroupBox();
            GroupBox siteGroup = new GroupBox();
            lblServiceStatus = new Label();
            btnServiceStart = new Button();
            btnServiceStop = new Button();
            siteEditor = new SiteEditor();
            btnSiteSave = new Button();
            lblSiteStatus = new Label();
            btnSiteTest = new Button();
            serviceGroup.SuspendLayout();
            siteGroup.SuspendLayout();
            SuspendLayout();

            serviceGroup.Text = "Background Service";
            serviceGroup.Location = new Point(8, 8);
            serviceGroup.Size = new Size(560, 80);
            serviceGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            serviceGroup.Controls.Add(lblServiceStatus);
            serviceGroup.Controls.Add(btnServiceStart);
            serviceGroup.Controls.Add(btnServiceStop);

            lblServiceStatus.Name = "lblServiceStatus";
            lblServiceStatus.Location = new Point(12, 22);
            lblServiceStatus.Size = new Size(530, 20);

            btnServiceStart.Name = "btnServiceStart";
            btnServiceStart.Text = "Start";
            btnServiceStart.Location = new Point(12, 46);
            btnServiceStart.Size = new Size(90, 24);
            btnServiceStart.Click += btnServiceStart_Click;

            btnServiceStop.Name = "btnServiceStop";
            btnServiceStop.Text = "Stop";
            btnServiceStop.Location = new Point(110, 46);
            btnServiceStop.Size = new Size(90, 24);
            btnServiceStop.Click += btnServiceStop_Click;

            siteGroup.Text = "Web Site";
            siteGroup.Location = new Point(8, 96);
            siteGroup.Size = new Size(560, 330);
            siteGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            siteGroup.Controls.Add(siteEditor);
            siteGroup.Controls.Add(btnSiteSave);
            siteGroup.Controls.Add(lblSiteStatus);
            siteGroup.Controls.Add(btnSiteTest);

            siteEditor.Name = "siteEditor";
            siteEditor.Location = new Point(12, 22);
            siteEditor.Size = new Size(536, 220);
            siteEditor.IsValidChanged += siteEditor_IsValidChanged;

            btnSiteSave.Name = "btnSiteSave";
            btnSiteSave.Text = "Save";
            btnSiteSave.Location = new Point(12, 250);
            btnSiteSave.Size = new Size(90, 24);
            btnSiteSave.Click += btnSiteSave_Click;

            lblSiteStatus.Name = "lblSiteStatus";
            lblSiteStatus.Location = new Point(12, 282);
            lblSiteStatus.Size = new Size(530, 20);

            btnSiteTest.Name = "btnSiteTest";
            btnSiteTest.Text = "Test";
            btnSiteTest.Location = new Point(12, 302);
            btnSiteTest.Size = new Size(90, 24);
            btnSiteTest.Click += btnSiteTest_Click;

            Controls.Add(serviceGroup);
            Controls.Add(siteGroup);
            Name = "ServerView";
            Size = new Size(580, 440);
            serviceGroup.ResumeLayout(false);
            siteGroup.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
