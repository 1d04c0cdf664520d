using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Asks the user to confirm the removal of sessions.
    /// </summary>
    public partial class RemoveSessionConfirmDialog : Form
    {
        /// <summary>
        /// Create the dialog.
        /// </summary>
        public RemoveSessionConfirmDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Ask whether the sessions given are to be deleted.
        /// </summary>
        public DialogResult ConfirmRemove(IList<System.Guid> sessionIds)
        {
            chkDelete.Visible = false;
            lblQuestion.Text = string.Format(CultureInfo.CurrentCulture, "Delete {0}? Deleted sessions cannot be brought back.", Describe(sessionIds));
            return ShowDialog();
        }

        /// <summary>
        /// Ask whether the sessions given are to be removed from a folder, and whether they are to be
        /// deleted from the repository as well.
        /// </summary>
        /// <param name="sessionIds">The sessions to remove.</param>
        /// <param name="isOrphaned">True when the user chose to delete the sessions from the repository.</param>
        public DialogResult ConfirmRemove(IList<System.Guid> sessionIds, out bool isOrphaned)
        {
            chkDelete.Visible = true;
            chkDelete.Checked = false;
            lblQuestion.Text = string.Format(CultureInfo.CurrentCulture, "Remove {0} from this folder?", Describe(sessionIds));
            DialogResult result = ShowDialog();
            isOrphaned = chkDelete.Checked;
            return result;
        }

        private static string Describe(IList<System.Guid> sessionIds)
        {
            int count = (sessionIds == null) ? 0 : sessionIds.Count;
            return (count == 1) ? "the selected session" : string.Format(CultureInfo.CurrentCulture, "the {0} selected sessions", count);
        }
    }
}
