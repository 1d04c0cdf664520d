// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts.Printing
{
    /// <summary>How a chart is sized on the printed page.</summary>
    public enum PrintSizeMode
    {
        /// <summary>As on screen.</summary>
        None,
        /// <summary>Stretched to the page.</summary>
        Stretch,
        /// <summary>Zoomed to the page, keeping its proportions.</summary>
        Zoom
    }
}
