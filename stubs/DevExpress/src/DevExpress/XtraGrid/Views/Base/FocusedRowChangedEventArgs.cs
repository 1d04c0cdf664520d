// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Data of a move of the focused row.</summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        /// <summary>The row focused before.</summary>
        public int PrevFocusedRowHandle { get; private set; }

        /// <summary>The row focused now.</summary>
        public int FocusedRowHandle { get; private set; }
    }
}
