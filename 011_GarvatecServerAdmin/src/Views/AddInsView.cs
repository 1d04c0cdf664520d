using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Monitor.AddIn;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Views
{
    /// <summary>
    /// The view of the add-ins installed in the Hub's repository, where each can be enabled or
    /// disabled.
    /// </summary>
    public class AddInsView : XtraUserControl, IUIView
    {
        private CentralRepository m_Repository;
        private bool m_Displaying;

        private ListView addInsList;
        private Label lblRestart;

        /// <summary>
        /// Raised when the view is done closing and can no longer be interacted with
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is closing and can be prevented from closing
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Creates the view; Initialize gives it the repository to show.
        /// </summary>
        public AddInsView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Lists the add-ins of the repository given.
        /// </summary>
        public void Initialize(CentralRepository repository)
        {
            m_Repository = repository;
            RefreshData();
        }

        /// <summary>
        /// Lists the add-ins again with their current state.
        /// </summary>
        public void RefreshData()
        {
            AddInManager manager = m_Repository.AddInManager;
            IList<GlobalAddIn> addIns = manager.GetAddIns();

            // Checking the boxes while filling the list is display, not a change by the user.
            m_Displaying = true;
            try
            {
                addInsList.BeginUpdate();
                addInsList.Items.Clear();
                foreach (GlobalAddIn addIn in addIns)
                {
                    ListViewItem item = new ListViewItem(addIn.Name);
                    item.SubItems.Add(addIn.IsValid ? "Loaded" : "Not loaded");
                    item.Checked = addIn.Enabled;
                    item.Tag = addIn;
                    addInsList.Items.Add(item);
                }
                addInsList.EndUpdate();
            }
            finally
            {
                m_Displaying = false;
            }
        }

        /// <summary>
        /// Called to request the view close.
        /// </summary>
        /// <returns>Always true: unsaved edits are simply dropped, as in the other views.</returns>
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

        private void addInsList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (m_Displaying)
            {
                return;
            }

            GlobalAddIn addIn = (GlobalAddIn)e.Item.Tag;
            using (new WaitCursorManager(this))
            {
                m_Repository.AddInManager.SetAddInEnabled(addIn, e.Item.Checked);
            }

            // The setting is read when the add-ins are next loaded, not now.
            lblRestart.Visible = true;
        }

        private void InitializeComponent()
        {
            addInsList = new ListView();
            lblRestart = new Label();
            SuspendLayout();

            addInsList.Name = "addInsList";
            addInsList.View = View.Details;
            addInsList.CheckBoxes = true;
            addInsList.FullRowSelect = true;
            addInsList.Columns.Add("Add-In", 360);
            addInsList.Columns.Add("State", 120);
            addInsList.Location = new Point(8, 8);
            addInsList.Size = new Size(540, 260);
            addInsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            addInsList.ItemChecked += addInsList_ItemChecked;

            lblRestart.Name = "lblRestart";
            lblRestart.Text = "Restart the service and web site for the change to take effect.";
            lblRestart.Location = new Point(8, 276);
            lblRestart.Size = new Size(540, 20);
            lblRestart.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRestart.Visible = false;

            Controls.Add(addInsList);
            Controls.Add(lblRestart);
            Name = "AddInsView";
            Size = new Size(560, 300);
            ResumeLayout(false);
        }
    }
}
