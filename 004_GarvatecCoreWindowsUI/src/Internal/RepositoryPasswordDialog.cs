using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI.Internal
{
    /// <summary>
    /// Asks for the server password again after the server refused the one given.
    /// </summary>
    internal partial class RepositoryPasswordDialog : Form
    {
        /// <summary>
        /// Create the dialog.
        /// </summary>
        public RepositoryPasswordDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Show the dialog with the password given before; on OK the password holds what the user typed.
        /// </summary>
        public DialogResult RequestPassword(ref string password)
        {
            txtPassword.Text = password;
            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                password = txtPassword.Text.Trim();
            }

            return result;
        }

        private void txtPassword_TextChanged(object sender, System.EventArgs e)
        {
            btnOK.Enabled = (txtPassword.Text.Trim().Length > 0);
        }
    }
}
