using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Garvatec.Analyst.AddIn;
using Garvatec.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// The main view of the user's repository: its sessions, and a way to set up applications to send more.
    /// </summary>
    public partial class UIRepositoryView : XtraUserControl, IUIView
    {
        private bool m_OnLoadProcessed;

        /// <summary>
        /// Raised when the view has closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is about to close.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Raised when the user opens sessions.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;

        /// <summary>
        /// Raised when the user opens sessions full screen.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;

        /// <summary>
        /// Raised when the user marks sessions read.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkRead;

        /// <summary>
        /// Raised when the user marks sessions unread.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkUnread;

        /// <summary>
        /// Raised when the user asks to set up an application to send its sessions.
        /// </summary>
        public event EventHandler ShowAgentConfigWizard;

        /// <summary>
        /// Create the view of the user's repository.
        /// </summary>
        public UIRepositoryView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// The bar manager context menus are merged into.
        /// </summary>
        [DefaultValue(null)]
        public BarManager BarManager
        {
            get { return sessionsMasterDetailView.BarManager; }
            set { sessionsMasterDetailView.BarManager = value; }
        }

        /// <summary>
        /// The sessions are a live list; there is nothing to read again.
        /// </summary>
        public void RefreshData()
        {
        }

        /// <summary>
        /// The view holds no unsaved state, so it always agrees to close.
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

        /// <inheritdoc />
        protected override void OnLoad(EventArgs e)
        {
            // The repository is read on the first load only, not when the handle is made again.
            if (m_OnLoadProcessed == false)
            {
                m_OnLoadProcessed = true;
                Repository repository = RepositoryManager.User;
                sessionsMasterDetailView.Initialize(repository, null, null, SessionsGridView.None, SessionDetailsView.Details);
                sessionsMasterDetailView.SessionsOpen += (sender, args) => Raise(SessionsOpen, args);
                sessionsMasterDetailView.SessionsOpenFullScreen += (sender, args) => Raise(SessionsOpenFullScreen, args);
                sessionsMasterDetailView.SessionsMarkRead += (sender, args) => Raise(SessionsMarkRead, args);
                sessionsMasterDetailView.SessionsMarkUnread += (sender, args) => Raise(SessionsMarkUnread, args);

                if (repository != null)
                {
                    sessionsMasterDetailView.SessionListLabel = "Sessions in " + ((IRepository)repository).Caption;
                    sessionsMasterDetailView.Sessions = repository.Sessions;
                }
            }

            base.OnLoad(e);
        }

        private void Raise(EventHandler<SelectedItemsEventArgs<Guid>> handler, SelectedItemsEventArgs<Guid> e)
        {
            // The host sees this view as the sender, not the grid inside it.
            if (handler != null)
                handler(this, new SelectedItemsEventArgs<Guid>(e.SelectedItems));
        }

        private void linkAgentConfig_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            EventHandler handler = ShowAgentConfigWizard;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
