using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Garvatec.Analyst.AddIn;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// UILocalRepositoryView
    /// </summary>
    public class UILocalRepositoryView : DevExpress.XtraEditors.XtraUserControl, IUIView
    {
        private readonly UILocalRepositoryTreeNode m_TreeNode;

        /// <summary>
        /// Fires when the view is closed
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Fires when accepting a close of the view
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Fires for a "Open" action on one or more selected sessions
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;
        
        /// <summary>
        /// Fires for a "Open Full Screen" action on one or more selected sessions
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;
        
        /// <summary>
        /// Fires for a "Remove" action on one or more selected sessions.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsRemove;

        /// <summary>
        /// Fires for a "Mark Session As Read" action on one or more selected sessions.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkRead;

        /// <summary>
        /// Fires for a "Mark As Unread" action on one or more selected sessions.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkUnread;
        
        private UISessionsMasterDetail sessionsMasterDetailView;
        private bool m_OnLoadProcessed;

        /// <summary>
        /// Constructs a new instance of UILocalRepositoryView
        /// </summary>
        public UILocalRepositoryView(UILocalRepositoryTreeNode treeNode)
        {
            // Only the tree node is kept here. Its Repository and ContextMenuCommandManager are
            // not touched until the first Load.
            m_TreeNode = treeNode;
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            
        }

        #region Public Properties and Methods

        /// <summary>
        /// Forces a refresh of all the data being monitored
        /// </summary>
        public void RefreshData()
        {
            //we don't refresh data in this view
        }

        /// <summary>
        /// Occurs when closing the control in the docking manager
        /// </summary>
        /// <param name="closeReason"></param>
        public bool Close(CloseReason closeReason)
        {
            // The view holds no unsaved state, so it always agrees to close.
            return true;
        }

        /// <summary>
        /// No associated commands
        /// </summary>
        public UICommandManager CommandManager
        {
            // This view contributes no commands, so callers must accept null here.
            get { return null; }
        }

        /// <summary>
        /// The BarManager to use for all context menu merging
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true), Description("The bar manager to use for context menus")]
        public BarManager BarManager
        {
            // The view keeps no bar manager of its own and delegates both ways to the child grid.
            // That grid is created in InitializeComponent, so this property works any time after
            // construction.
            get { return sessionsMasterDetailView.BarManager; }
            set { sessionsMasterDetailView.BarManager = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Forces database access initialization once the control is painted
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Load can be raised more than once in a control's lifetime, for example when its
            // handle is recreated. This flag makes the setup below run only once. Without it, each
            // extra Load would attach the relay handlers again, and every user request would reach
            // the host as several events.
            if (m_OnLoadProcessed == false)
            {
                m_OnLoadProcessed = true;
                // Repository access is put off from the constructor until Load. Initialize runs
                // before the handlers are attached and before Sessions is assigned, so the child
                // is configured before it gets any data.
                sessionsMasterDetailView.Initialize(m_TreeNode.Repository, m_TreeNode.ContextMenuCommandManager, null, SessionsGridView.None, SessionDetailsView.Details);
                sessionsMasterDetailView.SessionsOpen += currentSessionsGrid_SessionsOpen;
                sessionsMasterDetailView.SessionsOpenFullScreen += currentSessionsGrid_SessionsOpenFullScreen;
                sessionsMasterDetailView.SessionsRemove += currentSessionsGrid_SessionsRemove;
                sessionsMasterDetailView.SessionsMarkRead += currentSessionsGrid_SessionsMarkRead;
                sessionsMasterDetailView.SessionsMarkUnread += currentSessionsGrid_SessionsMarkUnread;

                // Caption is read through IRepository rather than from the repository's own type.
                sessionsMasterDetailView.SessionListLabel = "Sessions in " + ((IRepository)m_TreeNode.Repository).Caption;
                // Sessions is assigned last, after the label and all event hookups, so any
                // selection events raised while the list fills already have handlers.
                sessionsMasterDetailView.Sessions = m_TreeNode.Repository.Sessions;
            }

            // The base is called after setup, so Load subscribers see the grid already filled.
            base.OnLoad(e);            
        }

        /// <summary>
        /// Fires "Open" events
        /// </summary>
        protected void OnSessionsOpen(IList<Guid> sessionIds)
        {
            // Host handlers get this view as the sender, not the inner grid. When nobody is
            // subscribed, the request is dropped without error.
            SessionsOpen?.Invoke(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        /// <summary>
        /// Fires "Open Full Screen" events
        /// </summary>
        protected void OnSessionsOpenFullScreen(IList<Guid> sessionIds)
        {
            SessionsOpenFullScreen?.Invoke(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        /// <summary>
        /// Fires "Remove" events
        /// </summary>
        protected void OnSessionsRemove(IList<Guid> sessionIds)
        {
            SessionsRemove?.Invoke(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }
        
        /// <summary>
        /// Fires "Mark Read" events
        /// </summary>
        protected void OnSessionsMarkRead(IList<Guid> sessionIds)
        {
            SessionsMarkRead?.Invoke(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        /// <summary>
        /// Fires "Mark Unread" events
        /// </summary>
        protected void OnSessionsMarkUnread(IList<Guid> sessionIds)
        {
            SessionsMarkUnread?.Invoke(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        /// <summary>
        /// These relays re-raise the child grid's events with this view as the source. Each one
        /// passes the grid's selected session ids through unchanged, whatever their count.
        /// </summary>
        private void currentSessionsGrid_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsOpen(e.SelectedItems);
        }

        private void currentSessionsGrid_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsOpenFullScreen(e.SelectedItems);
        }

        private void currentSessionsGrid_SessionsRemove(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsRemove(e.SelectedItems);
        }

        /// <summary>
        /// Mark Unread and Mark Read map one-to-one to their own events. Keep the pairings in line
        /// with the subscriptions in OnLoad.
        /// </summary>
        private void currentSessionsGrid_SessionsMarkUnread(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsMarkUnread(e.SelectedItems);
        }
        private void currentSessionsGrid_SessionsMarkRead(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsMarkRead(e.SelectedItems);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sessionsMasterDetailView = new UISessionsMasterDetail();
            this.SuspendLayout();
            // 
            // sessionsMasterDetailView
            // 
            this.sessionsMasterDetailView.AllowDownload = false;
            this.sessionsMasterDetailView.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sessionsMasterDetailView.Appearance.Options.UseFont = true;
            this.sessionsMasterDetailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsMasterDetailView.Location = new System.Drawing.Point(0, 3);
            this.sessionsMasterDetailView.Name = "sessionsMasterDetailView";
            this.sessionsMasterDetailView.Size = new System.Drawing.Size(672, 448);
            this.sessionsMasterDetailView.TabIndex = 0;
            // 
            // UILocalRepositoryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sessionsMasterDetailView);
            this.Name = "UILocalRepositoryView";
            this.Padding = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.Size = new System.Drawing.Size(675, 451);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
