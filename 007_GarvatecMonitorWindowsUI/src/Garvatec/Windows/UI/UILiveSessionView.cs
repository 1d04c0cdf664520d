using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Monitor;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Server.Client;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// The view of one running session.
    /// </summary>
    public partial class UILiveSessionView : XtraUserControl, IUIView
    {
        private readonly LiveSession m_LiveSession;
        private readonly LiveLogViewer m_Viewer;

        /// <summary>
        /// Raised when the view has closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is about to close.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Create the view of a running session.
        /// </summary>
        /// <param name="liveSession">The session shown.</param>
        /// <param name="fullScreenView">True when the view fills its own window, where it also names the session.</param>
        public UILiveSessionView(LiveSession liveSession, bool fullScreenView)
        {
            if (liveSession == null)
                throw new ArgumentNullException("liveSession");

            m_LiveSession = liveSession;
            InitializeComponent();
            FormTools.ApplyOSFont(this);

            m_Viewer = new LiveLogViewer(true, fullScreenView, liveSession);
            m_Viewer.Dock = DockStyle.Fill;
            m_Viewer.GetPriorMessages = true;
            Controls.Add(m_Viewer);

            SessionHeader header = liveSession.SessionHeader;
            Text = header.Application + " on " + header.HostName;
        }

        /// <summary>
        /// The session shown.
        /// </summary>
        public LiveSession LiveSession
        {
            get { return m_LiveSession; }
        }

        /// <summary>
        /// The viewer follows the session by itself; there is nothing to read again.
        /// </summary>
        public void RefreshData()
        {
        }

        /// <summary>
        /// The view holds no unsaved state, so it agrees to close unless a handler objects.
        /// </summary>
        public bool Close(CloseReason closeReason)
        {
            FormClosingEventArgs e = new FormClosingEventArgs(closeReason, false);
            FormClosingEventHandler closing = ViewClosing;
            if (closing != null)
                closing(this, e);
            if (e.Cancel)
                return false;

            EventHandler closed = ViewClosed;
            if (closed != null)
                closed(this, EventArgs.Empty);
            return true;
        }
    }
}
