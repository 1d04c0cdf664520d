// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>What lies at a point of a chart. The stand-in draws no series, so only the chart itself is hit.</summary>
    public class ChartHitInfo
    {
        /// <summary>Creates a result for a hit on the chart's background.</summary>
        internal ChartHitInfo()
        {
        }

        /// <summary>The axis label at the point.</summary>
        public AxisLabelItemBase AxisLabelItem { get; internal set; }

        /// <summary>The series at the point.</summary>
        public Series Series { get; internal set; }

        /// <summary>The point at the point.</summary>
        public SeriesPoint SeriesPoint { get; internal set; }
    }
}
