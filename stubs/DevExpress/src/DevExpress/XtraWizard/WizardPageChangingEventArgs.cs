// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;

namespace DevExpress.XtraWizard
{
    /// <summary>Data of a move to another wizard page, which a handler may cancel or redirect.</summary>
    public class WizardPageChangingEventArgs : CancelEventArgs
    {
        /// <summary>Creates the data for a move.</summary>
        public WizardPageChangingEventArgs(BaseWizardPage page)
        {
            Page = page;
        }

        /// <summary>The page entered; a handler may set another.</summary>
        public BaseWizardPage Page { get; set; }
    }
}
