using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraBars;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Server.Client;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Tool window that contains a live sessions list grid and a session details view
    /// </summary>
    public partial class UILiveSessionsView : DevExpress.XtraEditors.XtraUserControl, IUIView
    {
        internal const string LogCategory = "Loupe.Add Ins.Live Sessions View";
        private readonly UILiveSessionsTreeNode m_TreeNode;
        private readonly LiveViewPreferences m_UserPreferences;
        private LiveSessionsClient m_LiveSessions;

        #region Public Events

        /// <summary>
        /// Triggered when a user asks to open one or more sessions
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;

        /// <summary>
        /// Triggered when a user asks to open one or more sessions in a full screen
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;

        /// <summary>Occurs when the view is being closed.</summary>
        public event EventHandler ViewClosed;

        /// <summary>Occurs when the view is being closed.</summary>
        public event FormClosingEventHandler ViewClosing;

        #endregion

        #region Constructors

        private bool m_OnLoadProcessed;

        // This constructor is strictly for design-time surface hosting by the UI Designer
        /// <summary>
        /// Creates a new UILiveSessionsView object.
        /// </summary>
        public UILiveSessionsView()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// The tree node supplies the live client and reports later client changes; its Text
        /// becomes this view's title.
        /// </summary>
        public UILiveSessionsView(UILiveSessionsTreeNode treeNode)
        {
            m_TreeNode = treeNode;
            Text = m_TreeNode.Text;

            // Preferences are not loaded when hosted in the designer, so m_UserPreferences stays
            // null there and layout changes are not saved.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                m_UserPreferences = new LiveViewPreferences();
            }

            InitializeComponent();

            m_TreeNode.LiveClientChanged += TreeView_LiveClientChanged;

            // Binds whatever client the node already holds, which may be null.
            SetDisplayLiveClient(treeNode.LiveClient);

            FormTools.ApplyOSFont(this);
        }

        #endregion

        #region Public Properties

        /// <summary>The user interface bar manager</summary>
        [Description("The bar manager to use for context menus")]
        [DefaultValue(null)]
        [Browsable(true)]
        public BarManager BarManager
        {
            get { return sessionsMasterDetailView.BarManager; }
            set { sessionsMasterDetailView.BarManager = value; }
        } // BarManager

        #endregion

        #region Public Methods

        public void RefreshData()
        {
        }
        
        public bool Close(CloseReason closeReason)
        {

            return(true);
        } // Close

        #endregion

        #region IUIView Members

        /// <summary>
        /// Gets the UI command manager.
        /// </summary>
        /// <value>The command manager.</value>
        public Janus.Windows.UI.CommandBars.UICommandManager CommandManager
        {
            get
            {
                return(null);
            } // get
        } // CommandManager

        #endregion

        #region Public properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [Browsable(false)]
        public LiveSessionsClient Client
        {
            get { return m_LiveSessions; }
            set { SetDisplayLiveClient(value); }
        }

        /// <summary>
        /// Raises the System.Windows.Form.Load event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected override void OnLoad(System.EventArgs e)
        {
            // Load can be raised more than once for a docked control; the flag keeps grid setup
            // and event subscriptions to a single pass, so handlers are never attached twice.
            if(!m_OnLoadProcessed)
            {
                m_OnLoadProcessed = true;              

                // Grid setup and column choices must run before the handlers are attached and the
                // first refresh, so the first data shown already uses this layout.
                sessionsMasterDetailView.Initialize(null, null, null, m_UserPreferences == null ? SessionsGridView.None : m_UserPreferences.SessionsGridView, SessionDetailsView.Details);

                sessionsMasterDetailView.AllowDownload = false;
                sessionsMasterDetailView.AllowMarkRead = false;
                sessionsMasterDetailView.AllowRemove = false;

                sessionsMasterDetailView.SetColumnVisible(SessionColumn.AddedDt, false);
                sessionsMasterDetailView.SetColumnVisible(SessionColumn.EndDt, false);
                sessionsMasterDetailView.SetColumnVisible(SessionColumn.StatusName, false);
                // Newest sessions first, by start time.
                sessionsMasterDetailView.SetSortColumns(new[] { SessionColumn.StartDt }, new[] { ColumnSortOrder.Descending });

                sessionsMasterDetailView.SessionsOpen += sessionsMasterDetailView_SessionsOpen;
                sessionsMasterDetailView.SessionsOpenFullScreen += sessionsMasterDetailView_SessionsOpenFullScreen;
                sessionsMasterDetailView.ListViewChanged += sessionsMasterDetailView_ListViewChanged;

                DisplaySessionsListLabel();

                // Refreshes right away instead of waiting for the first tick, which comes 5000 ms
                // after the timer starts.
                CheckRefreshData();
                refreshTimer.Enabled = true;
            }

            base.OnLoad(e);
        } // OnLoad

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Refreshes as soon as the view becomes visible; CheckRefreshData does nothing while
            // hidden.
            CheckRefreshData();
            base.OnVisibleChanged(e);

            // The timer runs only while visible, so a hidden view makes no refresh calls to the
            // server.
            refreshTimer.Enabled = Visible;
        } // OnVisibleChanged

        private void CheckRefreshData()
        {
            if (Visible == false)
                return;

            OnRefreshData();
        } // CheckRefreshData

        private void OnRefreshData()
        {

            // Refresh Sessions, if auto-connect or manual connect
            if (m_LiveSessions != null && m_LiveSessions.IsConnected)
            {
                m_LiveSessions.Refresh();
            }
        } // OnRefreshData
        private void DisplaySessionsListLabel()
        {
            // A null client and a disconnected client both show the "Server not available" label.
            if (m_LiveSessions == null || !m_LiveSessions.IsConnected)
            {
                sessionsMasterDetailView.SessionListLabel = "Live Sessions (Server not available)";
                return;
            }

            sessionsMasterDetailView.SessionListLabel = "Live Sessions";
        }
        private void SetDisplayLiveClient(LiveSessionsClient client)
        {
            m_LiveSessions = client;

            // An existing SyncObject is left as is; only a client with none gets this control, so
            // its events are marshalled to the UI thread.
            if (m_LiveSessions != null && m_LiveSessions.SyncObject == null)
            {
                m_LiveSessions.SyncObject = this; // So that events are sent to our main thread
            }

            // Tree Node has already connected the client if needed

            DisplaySessionsListLabel();
            // A null client leaves the grid with no session collection rather than a stale one
            // from the previous client.
            sessionsMasterDetailView.Sessions = (m_LiveSessions == null ? null : m_LiveSessions.Sessions);

        }

        #endregion

        #region Private Methods

        /// <summary />
        private void OnSessionsOpen(IList<Guid> sessionIds)
        {
            EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsOpen;
            if (handler != null)
                handler(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        } //OnSessionsOpen

        /// <summary />
        private void OnSessionsOpenFullScreen(IList<Guid> sessionIds)
        {

            EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsOpenFullScreen;
            if (handler != null)
                handler(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }   //OnSessionsOpenFullScreen

        /// <summary />
        private void ReleaseManagedResources()
        {
            // The timer is stopped first so no tick can refresh through a client being released.
            refreshTimer.Enabled = false;

            if (m_TreeNode != null)
            {
                // Unhooked so the tree node holds no reference to this disposed view and raises no
                // more changes into it.
                m_TreeNode.LiveClientChanged -= TreeView_LiveClientChanged;
            }

            if (m_LiveSessions != null)
            {
                // Cleared before the reference is dropped so the client stops marshalling events
                // through this control once it is disposed.
                m_LiveSessions.SyncObject = null; // So that events are sent to a different thread (avoid cross thread exceptions with event reads)
                m_LiveSessions = null;
            }
        }

        #endregion

        #region Event Handlers

        private void sessionsMasterDetailView_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsOpen(e.SelectedItems);
        }

        private void sessionsMasterDetailView_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsOpenFullScreen(e.SelectedItems);
        }

        private void sessionsMasterDetailView_ListViewChanged(object sender, EventArgs e)
        {
            //save off any setting changes made to the new settings

            if (m_UserPreferences != null)
            {
                // Records the newly chosen list layout and saves it at once, on every change.
                m_UserPreferences.SessionsGridView = sessionsMasterDetailView.ListView;

                m_UserPreferences.Save();
            }
        }

        // Received while processing the get live client method on the tree node
        private void TreeView_LiveClientChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                EventHandler result = TreeView_LiveClientChanged;
                // BeginInvoke queues the call and returns at once, so the thread raising the
                // change never waits on the UI thread.
                BeginInvoke(result, new[] { sender, e });
                return;
            }

            // Runs on the UI thread only; a change raised on another thread is re-posted with
            // BeginInvoke before reaching here, so the grid binding and label are never touched
            // off-thread.
            SetDisplayLiveClient(m_TreeNode.LiveClient);
        } // TreeView_LiveClientChanged

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Calls OnRefreshData directly because the timer only runs while the view is visible.
            OnRefreshData();
        } // refreshTimer_Tick

        #endregion

    } // UILiveSessionView
} // namespace
