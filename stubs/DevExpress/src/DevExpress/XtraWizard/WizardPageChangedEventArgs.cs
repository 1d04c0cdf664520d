// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System;

namespace DevExpress.XtraWizard
{
    /// <summary>Data of a move to another wizard page.</summary>
    public class WizardPageChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data for a move.</summary>
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }

        /// <summary>The page left.</summary>
        public BaseWizardPage PrevPage { get; private set; }

        /// <summary>The page entered.</summary>
        public BaseWizardPage Page { get; private set; }

        /// <summary>Which way the wizard moved.</summary>
        public Direction Direction { get; private set; }
    }
}
