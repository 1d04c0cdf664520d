// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How the panes of a diagram are stacked.</summary>
    public enum PaneLayoutDirection
    {
        /// <summary>One above the other.</summary>
        Vertical,
        /// <summary>Side by side.</summary>
        Horizontal
    }
}
