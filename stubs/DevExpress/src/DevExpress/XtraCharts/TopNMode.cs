// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How the top points of a series are chosen.</summary>
    public enum TopNMode
    {
        /// <summary>A number of points.</summary>
        Count,
        /// <summary>Points above a share of the total.</summary>
        ThresholdPercent,
        /// <summary>Points above a value.</summary>
        ThresholdValue
    }
}
