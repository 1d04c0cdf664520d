/*
 * Shows one repository folder's name, kind, path and totals in a fixed dialog and lets the user
 * rename it. The constructor and RefreshData both fill the controls through OnDisplay. Typing in
 * the name box enables OK only for the current name or a valid new one, and OK saves the folder
 * only when the trimmed name differs. Closing, whether through Close(CloseReason) or the form
 * itself, raises ViewClosing and then ViewClosed for IUIView listeners.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Garvatec.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Shows the properties of a repository folder and lets the user rename it.
    /// </summary>
    public partial class RepositoryFolderPropertiesDialog : Form, IUIView
    {
        private readonly RepositoryFolder m_Folder;

        /// <summary>
        /// Raised when the view has closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is about to close.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Create the dialog for a folder.
        /// </summary>
        public RepositoryFolderPropertiesDialog(RepositoryFolder folder)
        {
            if (folder == null)
                throw new ArgumentNullException("folder");

            m_Folder = folder;
            // The controls exist only after InitializeComponent, so the display must follow it.
            // Filling the name box there also fires txtName_TextChanged, which enables OK because
            // the name matches the folder's own.
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            OnDisplay();
        }

        /// <summary>
        /// Show the folder's properties again.
        /// </summary>
        public void RefreshData()
        {
            OnDisplay();
        }

        /// <summary>
        /// Close the view.
        /// </summary>
        public bool Close(CloseReason closeReason)
        {
            // The close reason is not used, and the result is true in every case.
            Close();
            return true;
        }

        /// <inheritdoc />
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // ViewClosing gets the same event args before the base method raises FormClosing, so
            // FormClosing handlers see any Cancel that a ViewClosing handler sets.
            FormClosingEventHandler handler = ViewClosing;
            if (handler != null)
                handler(this, e);
            base.OnFormClosing(e);
        }

        /// <inheritdoc />
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            EventHandler handler = ViewClosed;
            if (handler != null)
                handler(this, EventArgs.Empty);
            base.OnFormClosed(e);
        }

        private void OnDisplay()
        {
            Text = m_Folder.Name + " Properties";
            txtName.Text = m_Folder.Name;
            lblType.Text = (m_Folder.FolderType == RepositoryFolderType.Search) ? "Search folder: " + m_Folder.SelectCriteria : "Folder";
            lblPath.Text = m_Folder.Path;

            int sessions, problemSessions, files;
            long fileBytes;
            // Integer division truncates: 5,000,000 bytes shows as 4,882 KB, and anything under
            // 1,024 bytes shows as 0 KB.
            m_Folder.GetStats(out sessions, out problemSessions, out files, out fileBytes);
            lblStats.Text = string.Format(CultureInfo.CurrentCulture, "{0} sessions ({1} with problems), {2} files, {3:N0} KB", sessions, problemSessions, files, fileBytes / 1024);
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            // Comparing with the unchanged name first keeps OK usable when the user retypes the
            // current name, without asking IsValidName about it.
            btnOK.Enabled = (name == m_Folder.Name) || m_Folder.IsValidName(name);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (name != m_Folder.Name)
            {
                m_Folder.Name = name;
                m_Folder.Save();
            }

            // btnOK has no DialogResult of its own in the designer, so it is set here before
            // closing.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
