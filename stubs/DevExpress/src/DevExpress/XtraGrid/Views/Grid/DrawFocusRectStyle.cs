// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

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
