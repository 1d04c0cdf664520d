// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraWizard
{
    /// <summary>Data of leaving a wizard page.</summary>
    public class WizardPageValidatingEventArgs : EventArgs
    {
        /// <summary>Creates the data for a move.</summary>
        public WizardPageValidatingEventArgs(Direction direction)
        {
            Direction = direction;
            Valid = true;
        }

        /// <summary>Which way the wizard moves.</summary>
        public Direction Direction { get; private set; }

        /// <summary>Whether the wizard may leave the page; a handler clears it to stay.</summary>
        public bool Valid { get; set; }
    }
}
