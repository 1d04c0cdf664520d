using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Lists the local log folders this computer's applications write their sessions to.
    /// </summary>
    public partial class UILocalRepositoriesView : XtraUserControl, IUIView
    {
        private readonly UILocalRepositoriesTreeNode m_TreeNode;

        /// <summary>
        /// Raised when the view has closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is about to close.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Raised when the user asks to set up an application to send its sessions.
        /// </summary>
        public event EventHandler ShowAgentConfigWizard;

        /// <summary>
        /// Create the view of the local log folders of a tree node.
        /// </summary>
        public UILocalRepositoriesView(UILocalRepositoriesTreeNode treeNode)
        {
            if (treeNode == null)
                throw new ArgumentNullException("treeNode");

            m_TreeNode = treeNode;
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            DisplayRepositories();
        }

        /// <summary>
        /// The bar manager context menus are merged into (this view has none of its own).
        /// </summary>
        [DefaultValue(null)]
        public BarManager BarManager { get; set; }

        /// <summary>
        /// Show the folders again.
        /// </summary>
        public void RefreshData()
        {
            DisplayRepositories();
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

        private void DisplayRepositories()
        {
            repositoriesList.BeginUpdate();
            try
            {
                repositoriesList.Items.Clear();
                foreach (LocalRepositoryTracking repository in m_TreeNode.LocalRepositoryTracking)
                {
                    ListViewItem item = new ListViewItem(new[] { repository.Caption, repository.Path });
                    item.Tag = repository.Path;
                    repositoriesList.Items.Add(item);
                }
            }
            finally
            {
                repositoriesList.EndUpdate();
            }
        }

        private void repositoriesList_ItemActivate(object sender, EventArgs e)
        {
            if (repositoriesList.SelectedItems.Count > 0)
            {
                m_TreeNode.OpenRepository((string)repositoriesList.SelectedItems[0].Tag);
            }
        }

        private void linkAddFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_TreeNode.OpenRepository();
            DisplayRepositories();
        }

        private void linkAgentConfig_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            EventHandler handler = ShowAgentConfigWizard;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
