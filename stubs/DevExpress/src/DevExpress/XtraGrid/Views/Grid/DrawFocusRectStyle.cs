// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>How the focused cell or row is outlined.</summary>
    public enum DrawFocusRectStyle
    {
        /// <summary>Not outlined.</summary>
        None,
        /// <summary>The cell.</summary>
        CellFocus,
        /// <summary>The row.</summary>
        RowFocus
    }
}
