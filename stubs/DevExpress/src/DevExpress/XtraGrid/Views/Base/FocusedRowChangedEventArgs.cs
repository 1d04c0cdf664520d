// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Data of a move of the focused row.</summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public FocusedRowChangedEventArgs(int focusedRowHandle)
        {
            FocusedRowHandle = focusedRowHandle;
        }

        /// <summary>The row focused now.</summary>
        public int FocusedRowHandle { get; private set; }
    }
}
