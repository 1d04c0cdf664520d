// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a side-by-side bar series is drawn.</summary>
    public class SideBySideBarSeriesView : BarSeriesView
    {
        /// <summary>Whether all bars keep one width.</summary>
        public bool EqualBarWidth { get; set; }

        /// <summary>Side-by-side bars.</summary>
        public override ViewType ViewType { get { return ViewType.Bar; } }
    }
}
