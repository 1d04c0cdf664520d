using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI.Backstage
{
    /// <summary>
    /// Shows where to find help on the program.
    /// </summary>
    public partial class Help : XtraUserControl
    {
        /// <summary>
        /// Create the page.
        /// </summary>
        public Help()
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
