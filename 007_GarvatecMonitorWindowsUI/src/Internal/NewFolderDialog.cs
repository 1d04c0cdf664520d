using System;
using System.Windows.Forms;
using Garvatec.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Asks for the name and kind of a new repository folder.
    /// </summary>
    public partial class NewFolderDialog : Form
    {
        private RepositoryFolderCollection m_Folders;

        /// <summary>
        /// Create the dialog.
        /// </summary>
        public NewFolderDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Show the dialog for a new folder among the folders given.
        /// </summary>
        /// <returns>True when the user confirmed a folder; the arguments then hold its settings.</returns>
        public bool NewFolder(IPersistentRepository repository, RepositoryFolderCollection folders, ref string folderName, ref RepositoryFolderType folderType, ref string searchExpression)
        {
            m_Folders = folders;
            Text = (repository == null) ? "New Folder" : "New Folder in " + repository.Caption;
            txtName.Text = folderName ?? string.Empty;
            optSearch.Checked = (folderType == RepositoryFolderType.Search);
            optNormal.Checked = !optSearch.Checked;
            txtSearchExpression.Text = searchExpression ?? string.Empty;
            ValidateData();

            if (ShowDialog() != DialogResult.OK)
                return false;

            folderName = txtName.Text.Trim();
            folderType = optSearch.Checked ? RepositoryFolderType.Search : RepositoryFolderType.Normal;
            searchExpression = optSearch.Checked ? txtSearchExpression.Text.Trim() : string.Empty;
            return true;
        }

        private void ValidateData()
        {
            string name = txtName.Text.Trim();
            txtSearchExpression.Enabled = optSearch.Checked;

            // Two folders beside each other cannot share a name.
            bool valid = (name.Length > 0) && ((m_Folders == null) || (m_Folders.ContainsKey(name) == false));
            if (optSearch.Checked && txtSearchExpression.Text.Trim().Length == 0)
            {
                valid = false;
            }

            btnOK.Enabled = valid;
        }

        private void input_Changed(object sender, EventArgs e)
        {
            ValidateData();
        }
    }
}
