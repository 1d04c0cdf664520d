// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The labels of a side-by-side bar series.</summary>
    public class SideBySideBarSeriesLabel : BarSeriesLabel
    {
        /// <summary>Where the labels sit.</summary>
        public BarSeriesLabelPosition Position { get; set; }
    }
}
