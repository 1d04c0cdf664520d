// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Data
{
    /// <summary>The sort direction of a column.</summary>
    public enum ColumnSortOrder
    {
        /// <summary>Not sorted.</summary>
        None,
        /// <summary>Smallest first.</summary>
        Ascending,
        /// <summary>Largest first.</summary>
        Descending
    }
}
