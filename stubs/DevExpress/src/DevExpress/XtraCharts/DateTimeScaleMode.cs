// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a date-time axis picks its unit.</summary>
    public enum DateTimeScaleMode
    {
        /// <summary>As set.</summary>
        Manual,
        /// <summary>From the data.</summary>
        AutomaticAverage,
        /// <summary>By integrating the data.</summary>
        AutomaticIntegral
    }
}
