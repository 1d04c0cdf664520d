// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The labels of a bar series.</summary>
    public class BarSeriesLabel : SeriesLabelBase
    {
        /// <summary>Whether zero bars are labelled.</summary>
        public bool ShowForZeroValues { get; set; }
    }
}
