// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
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

        /// <summary>The message shown when the page is not valid.</summary>
        public string ErrorText { get; set; }
    }
}
