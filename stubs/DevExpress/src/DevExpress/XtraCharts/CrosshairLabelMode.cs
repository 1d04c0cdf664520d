// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>Which series the crosshair labels show.</summary>
    public enum CrosshairLabelMode
    {
        /// <summary>Every series.</summary>
        ShowForEachSeries,
        /// <summary>The nearest series.</summary>
        ShowForNearestSeries,
        /// <summary>One common label.</summary>
        ShowCommonForAllSeries
    }
}
