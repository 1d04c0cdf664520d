// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>The state of a cell being drawn.</summary>
    [Flags]
    public enum GridRowCellState
    {
        /// <summary>Nothing special.</summary>
        Default = 0,
        /// <summary>The cell's row is focused.</summary>
        Focused = 1,
        /// <summary>The cell's row is selected.</summary>
        Selected = 2,
        /// <summary>The cell is focused.</summary>
        FocusedCell = 4,
        /// <summary>The grid has the focus.</summary>
        GridFocused = 8
    }
}
