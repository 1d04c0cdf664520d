using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI.Backstage
{
    /// <summary>
    /// Invites the user to send feedback on the program.
    /// </summary>
    public partial class Feedback : XtraUserControl
    {
        /// <summary>
        /// Create the page.
        /// </summary>
        public Feedback()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start((string)link.Tag);
        }
    }
}
