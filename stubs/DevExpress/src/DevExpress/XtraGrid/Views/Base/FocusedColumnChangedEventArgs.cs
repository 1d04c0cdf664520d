// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Data of a move of the focused column.</summary>
    public class FocusedColumnChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn)
        {
            PrevFocusedColumn = prevFocusedColumn;
            FocusedColumn = focusedColumn;
        }

        /// <summary>The column focused before.</summary>
        public GridColumn PrevFocusedColumn { get; private set; }

        /// <summary>The column focused now.</summary>
        public GridColumn FocusedColumn { get; private set; }
    }
}
