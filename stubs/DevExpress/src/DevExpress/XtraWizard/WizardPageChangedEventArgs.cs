// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraWizard
{
    /// <summary>Data of a move to another wizard page.</summary>
    public class WizardPageChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data for a move.</summary>
        public WizardPageChangedEventArgs(BaseWizardPage page)
        {
            Page = page;
        }

        /// <summary>The page entered.</summary>
        public BaseWizardPage Page { get; private set; }
    }
}
