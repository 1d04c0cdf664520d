// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How the points of a series are sorted.</summary>
    public enum SortingMode
    {
        /// <summary>Not sorted.</summary>
        None,
        /// <summary>Smallest first.</summary>
        Ascending,
        /// <summary>Largest first.</summary>
        Descending
    }
}
