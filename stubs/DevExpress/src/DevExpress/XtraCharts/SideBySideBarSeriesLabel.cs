// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>The labels of a side-by-side bar series.</summary>
    public class SideBySideBarSeriesLabel : BarSeriesLabel
    {
        /// <summary>Where the labels sit.</summary>
        public BarSeriesLabelPosition Position { get; set; }
    }
}
