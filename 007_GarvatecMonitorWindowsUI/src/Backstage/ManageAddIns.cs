using DevExpress.XtraEditors;
using Garvatec.Core.Windows.UI;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Backstage
{
    /// <summary>
    /// The backstage page listing the add-ins, where the user enables, disables and configures them.
    /// </summary>
    public partial class ManageAddIns : XtraUserControl
    {
        /// <summary>
        /// Create the page, listing no add-ins until initialized.
        /// </summary>
        public ManageAddIns()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// List the add-ins of the add-in manager given.
        /// </summary>
        public void Initialize(AddInManager addInManager)
        {
            addInConfigurationEditor.AddIns = addInManager;
        }
    }
}
