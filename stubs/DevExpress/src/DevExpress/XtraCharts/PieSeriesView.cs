// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a pie series is drawn.</summary>
    public class PieSeriesView : SeriesViewBase
    {
        /// <summary>A pie.</summary>
        public override ViewType ViewType { get { return ViewType.Pie; } }
    }
}
