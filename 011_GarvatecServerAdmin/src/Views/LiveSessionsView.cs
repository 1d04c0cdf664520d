using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Server.Admin.Controls;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Views
{
    /// <summary>
    /// The view of the live sessions the Hub relays from agents to desktops.
    /// </summary>
    public class LiveSessionsView : XtraUserControl, IUIView
    {
        private ServerContext m_Context;
        private CentralRepository m_Repository;

        private LiveSessionsEditor liveSessionsEditor;
        private Button btnSave;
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
        /// Creates the view; Initialize gives it the server to show.
        /// </summary>
        public LiveSessionsView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Shows the live sessions configuration of the server given.
        /// </summary>
        public void Initialize(ServerContext context, CentralRepository repository)
        {
            m_Context = context;
            m_Repository = repository;
            RefreshData();
        }

        /// <summary>
        /// Shows the saved live sessions configuration again, dropping unsaved edits.
        /// </summary>
        public void RefreshData()
        {
            liveSessionsEditor.Reload(m_Context.Configuration.LiveStream);
            btnSave.Enabled = liveSessionsEditor.IsValid;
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

        private void ActionSave()
        {
            using (new WaitCursorManager(this))
            {
                liveSessionsEditor.Save(m_Context.Configuration.LiveStream);
                m_Context.Configuration.Save();
            }

            // The live sessions server reads its ports only when the service starts.
            lblRestart.Visible = true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            ActionSave();
        }

        private void liveSessionsEditor_IsValidChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = liveSessionsEditor.IsValid;
        }

        private void InitializeComponent()
        {
            liveSessionsEditor = new LiveSessionsEditor();
            btnSave = new Button();
            lblRestart = new Label();
            SuspendLayout();

            liveSessionsEditor.Name = "liveSessionsEditor";
            liveSessionsEditor.Location = new Point(8, 8);
            liveSessionsEditor.Size = new Size(540, 220);
            liveSessionsEditor.IsValidChanged += liveSessionsEditor_IsValidChanged;

            btnSave.Name = "btnSave";
            btnSave.Text = "Save";
            btnSave.Location = new Point(8, 236);
            btnSave.Size = new Size(90, 24);
            btnSave.Click += btnSave_Click;

            lblRestart.Name = "lblRestart";
            lblRestart.Text = "Restart the service for the change to take effect.";
            lblRestart.Location = new Point(106, 240);
            lblRestart.Size = new Size(400, 20);
            lblRestart.Visible = false;

            Controls.Add(liveSessionsEditor);
            Controls.Add(btnSave);
            Controls.Add(lblRestart);
            Name = "LiveSessionsView";
            Size = new Size(560, 280);
            ResumeLayout(false);
        }
    }
}
