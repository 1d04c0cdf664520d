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
    /// The view of the mail server the Hub sends its notifications through.
    /// </summary>
    public class MailServerView : XtraUserControl, IUIView
    {
        private ServerContext m_Context;

        private MailServerEditor mailServerEditor;
        private Button btnSave;
        private TextBox txtTestAddress;
        private Button btnTest;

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
        public MailServerView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Shows the mail server configuration of the server given.
        /// </summary>
        public void Initialize(ServerContext context)
        {
            m_Context = context;
            RefreshData();
        }

        /// <summary>
        /// Shows the saved mail server configuration again, dropping unsaved edits.
        /// </summary>
        public void RefreshData()
        {
            mailServerEditor.Reload(m_Context.Configuration.Email);
            DisplayValid();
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
                mailServerEditor.Save(m_Context.Configuration.Email);
                m_Context.Configuration.Save();
            }
        }

        private void DisplayValid()
        {
            // The editor's values can only be stored or tried once they parse.
            btnSave.Enabled = mailServerEditor.IsValid;
            btnTest.Enabled = mailServerEditor.IsValid && (string.IsNullOrEmpty(txtTestAddress.Text.Trim()) == false);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            ActionSave();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            using (new WaitCursorManager(this))
            {
                mailServerEditor.Test(txtTestAddress.Text.Trim());
            }
        }

        private void mailServerEditor_IsValidChanged(object sender, EventArgs e)
        {
            DisplayValid();
        }

        private void txtTestAddress_TextChanged(object sender, EventArgs e)
        {
            DisplayValid();
        }

        private void InitializeComponent()
        {
            Label lblTestAddress = new Label();
            mailServerEditor = new MailServerEditor();
            btnSave = new Button();
            txtTestAddress = new TextBox();
            btnTest = new Button();
            SuspendLayout();

            mailServerEditor.Name = "mailServerEditor";
            mailServerEditor.Location = new Point(8, 8);
            mailServerEditor.Size = new Size(540, 260);
            mailServerEditor.IsValidChanged += mailServerEditor_IsValidChanged;

            btnSave.Name = "btnSave";
            btnSave.Text = "Save";
            btnSave.Location = new Point(8, 276);
            btnSave.Size = new Size(90, 24);
            btnSave.Click += btnSave_Click;

            lblTestAddress.Text = "Send a test message to:";
            lblTestAddress.Location = new Point(8, 316);
            lblTestAddress.Size = new Size(150, 20);

            txtTestAddress.Name = "txtTestAddress";
            txtTestAddress.Location = new Point(160, 314);
            txtTestAddress.Size = new Size(260, 20);
            txtTestAddress.TextChanged += txtTestAddress_TextChanged;

            btnTest.Name = "btnTest";
            btnTest.Text = "Test";
            btnTest.Location = new Point(430, 312);
            btnTest.Size = new Size(90, 24);
            btnTest.Click += btnTest_Click;

            Controls.Add(mailServerEditor);
            Controls.Add(btnSave);
            Controls.Add(lblTestAddress);
            Controls.Add(txtTestAddress);
            Controls.Add(btnTest);
            Name = "MailServerView";
            Size = new Size(560, 350);
            ResumeLayout(false);
        }
    }
}
