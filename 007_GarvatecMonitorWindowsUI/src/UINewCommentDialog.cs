using System;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Asks for the caption and text of a new comment.
    /// </summary>
    public partial class UINewCommentDialog : Form
    {
        /// <summary>
        /// Create the dialog.
        /// </summary>
        public UINewCommentDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Show the dialog empty and return what the user typed.
        /// </summary>
        /// <returns>True when the user canceled, false when a comment was entered.</returns>
        public bool NewComment(out string caption, out string description)
        {
            txtCaption.Text = string.Empty;
            txtDescription.Text = string.Empty;
            btnOK.Enabled = false;

            if (ShowDialog() != DialogResult.OK)
            {
                caption = null;
                description = null;
                return true;
            }

            caption = txtCaption.Text.Trim();
            description = txtDescription.Text;
            return false;
        }

        private void txtCaption_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = (txtCaption.Text.Trim().Length > 0);
        }
    }
}
