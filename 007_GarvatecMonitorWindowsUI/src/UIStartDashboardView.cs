using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Server.Client;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// The start page: the common first steps, and the sessions running now.
    /// </summary>
    public partial class UIStartDashboardView : XtraUserControl, IUIView
    {
        private readonly UIStartTreeNode m_TreeNode;
        private UILiveSessionsTreeNode m_LiveSessionsNode;

        /// <summary>
        /// Raised when the view has closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is about to close.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Raised when the user asks for a new package.
        /// </summary>
        public event EventHandler PackageNew;

        /// <summary>
        /// Raised when the user asks to open a package.
        /// </summary>
        public event EventHandler PackageOpen;

        /// <summary>
        /// Raised when the user opens running sessions.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> LiveSessionsOpen;

        /// <summary>
        /// Raised when the user opens running sessions full screen.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> LiveSessionsOpenFullScreen;

        /// <summary>
        /// Raised when the user asks to set up an application to send its sessions.
        /// </summary>
        public event EventHandler ShowAgentConfigWizard;

        /// <summary>
        /// Create the start page of a tree node.
        /// </summary>
        public UIStartDashboardView(UIStartTreeNode treeNode)
        {
            if (treeNode == null)
                throw new ArgumentNullException("treeNode");

            m_TreeNode = treeNode;
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            liveSessionsView.AllowDownload = false;
            liveSessionsView.AllowRemove = false;
            liveSessionsView.AllowMarkRead = false;
            liveSessionsView.SessionsOpen += liveSessionsView_SessionsOpen;
            liveSessionsView.SessionsOpenFullScreen += liveSessionsView_SessionsOpenFullScreen;
        }

        /// <summary>
        /// The bar manager context menus are merged into.
        /// </summary>
        [DefaultValue(null)]
        public BarManager BarManager
        {
            get { return liveSessionsView.BarManager; }
            set { liveSessionsView.BarManager = value; }
        }

        /// <summary>
        /// Show the running sessions again.
        /// </summary>
        public void RefreshData()
        {
            DisplayLiveSessions();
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

            if (m_LiveSessionsNode != null)
            {
                m_LiveSessionsNode.LiveClientChanged -= LiveSessionsNode_LiveClientChanged;
                m_LiveSessionsNode = null;
            }

            EventHandler closed = ViewClosed;
            if (closed != null)
                closed(this, EventArgs.Empty);
            return true;
        }

        /// <inheritdoc />
        protected override void OnLoad(EventArgs e)
        {
            if (m_LiveSessionsNode == null)
            {
                liveSessionsView.Initialize();
                m_LiveSessionsNode = m_TreeNode.LocalLiveSessionsNode;
                if (m_LiveSessionsNode != null)
                {
                    m_LiveSessionsNode.LiveClientChanged += LiveSessionsNode_LiveClientChanged;
                }
                DisplayLiveSessions();
            }

            base.OnLoad(e);
        }

        private void DisplayLiveSessions()
        {
            LiveSessionsClient client = (m_LiveSessionsNode == null) ? null : m_LiveSessionsNode.LiveClient;
            liveSessionsView.Sessions = (client == null) ? null : client.Sessions;
        }

        private void LiveSessionsNode_LiveClientChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(LiveSessionsNode_LiveClientChanged), sender, e);
                return;
            }

            DisplayLiveSessions();
        }

        private void liveSessionsView_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            EventHandler<SelectedItemsEventArgs<Guid>> handler = LiveSessionsOpen;
            if (handler != null)
                handler(this, new SelectedItemsEventArgs<Guid>(e.SelectedItems));
        }

        private void liveSessionsView_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            EventHandler<SelectedItemsEventArgs<Guid>> handler = LiveSessionsOpenFullScreen;
            if (handler != null)
                handler(this, new SelectedItemsEventArgs<Guid>(e.SelectedItems));
        }

        private void linkPackageNew_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Raise(PackageNew);
        }

        private void linkPackageOpen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Raise(PackageOpen);
        }

        private void linkAgentConfig_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Raise(ShowAgentConfigWizard);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
