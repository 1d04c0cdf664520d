// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a pane is sized.</summary>
    public enum PaneSizeMode
    {
        /// <summary>By its weight.</summary>
        UseWeight,
        /// <summary>By its size in pixels.</summary>
        UseSizeInPixels
    }
}
