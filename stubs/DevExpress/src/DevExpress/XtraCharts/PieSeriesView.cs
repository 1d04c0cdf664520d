// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>How a pie series is drawn.</summary>
    public class PieSeriesView : SeriesViewBase
    {
        /// <summary>A pie.</summary>
        public override ViewType ViewType { get { return ViewType.Pie; } }
    }
}
