// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid
{
    /// <summary>What a column sorts by.</summary>
    public enum ColumnSortMode
    {
        /// <summary>The column's default.</summary>
        Default,
        /// <summary>By value.</summary>
        Value,
        /// <summary>By display text.</summary>
        DisplayText,
        /// <summary>By a handler.</summary>
        Custom
    }
}
