using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Garvatec.Server.Client;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Follows a running session: its state and message counts as the server reports them.
    /// </summary>
    public partial class LiveLogViewer : UserControl
    {
        private readonly LiveSession m_LiveSession;
        private bool m_Running = true;
        private bool m_RunButtonTextVisible = true;

        /// <summary>
        /// Create a viewer of a running session.
        /// </summary>
        /// <param name="showToolbar">True to show the bar with the run/pause button.</param>
        /// <param name="showSessionDetails">True to show the session's application and computer above the counts.</param>
        /// <param name="liveSession">The session followed.</param>
        public LiveLogViewer(bool showToolbar, bool showSessionDetails, LiveSession liveSession)
        {
            if (liveSession == null)
                throw new ArgumentNullException("liveSession");

            m_LiveSession = liveSession;
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            toolbarPanel.Visible = showToolbar;
            lblSession.Visible = showSessionDetails;

            m_LiveSession.PropertyChanged += LiveSession_PropertyChanged;
            DisplayRunState();
            DisplaySession();
        }

        /// <summary>
        /// The id of the session followed.
        /// </summary>
        public Guid SessionId
        {
            get { return m_LiveSession.Id; }
        }

        /// <summary>
        /// True to count the messages recorded before the viewer opened; false to count from when it opened.
        /// </summary>
        [DefaultValue(false)]
        public bool GetPriorMessages { get; set; }

        /// <summary>
        /// True to show the text of the run/pause button beside its image.
        /// </summary>
        [DefaultValue(true)]
        public bool RunButtonTextVisible
        {
            get { return m_RunButtonTextVisible; }
            set
            {
                m_RunButtonTextVisible = value;
                DisplayRunState();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_LiveSession.PropertyChanged -= LiveSession_PropertyChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private int m_FirstMessageCount = -1;

        private void DisplaySession()
        {
            SessionHeader header = m_LiveSession.SessionHeader;
            if (m_FirstMessageCount < 0)
            {
                m_FirstMessageCount = header.MessageCount;
            }

            lblSession.Text = string.Format(CultureInfo.CurrentCulture, "{0} {1} on {2} ({3})", header.Product, header.Application, header.HostName, header.StatusName);
            int messages = GetPriorMessages ? header.MessageCount : header.MessageCount - m_FirstMessageCount;
            lblCounts.Text = string.Format(CultureInfo.CurrentCulture, "{0:N0} messages: {1:N0} critical, {2:N0} errors, {3:N0} warnings", messages, header.CriticalCount, header.ErrorCount, header.WarningCount);
            lblUpdated.Text = string.Format(CultureInfo.CurrentCulture, "Last update: {0:T}", header.EndDateTime.ToLocalTime());
        }

        private void DisplayRunState()
        {
            btnRun.Text = m_RunButtonTextVisible ? (m_Running ? "Pause" : "Run") : string.Empty;
            toolTip.SetToolTip(btnRun, m_Running ? "Stop following the session" : "Follow the session again");
        }

        private void LiveSession_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsDisposed || m_Running == false)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(new PropertyChangedEventHandler(LiveSession_PropertyChanged), sender, e);
                return;
            }

            DisplaySession();
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            m_Running = !m_Running;
            DisplayRunState();
            if (m_Running)
            {
                DisplaySession();
            }
        }
    }
}
