// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System.ComponentModel;

namespace DevExpress.XtraWizard
{
    /// <summary>Data of a move to another wizard page, which a handler may cancel or redirect.</summary>
    public class WizardPageChangingEventArgs : CancelEventArgs
    {
        /// <summary>Creates the data for a move.</summary>
        public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }

        /// <summary>The page left.</summary>
        public BaseWizardPage PrevPage { get; private set; }

        /// <summary>The page entered; a handler may set another.</summary>
        public BaseWizardPage Page { get; set; }

        /// <summary>Which way the wizard moves.</summary>
        public Direction Direction { get; private set; }
    }
}
