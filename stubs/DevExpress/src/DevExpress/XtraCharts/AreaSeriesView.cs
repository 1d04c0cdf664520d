// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How an area series is drawn: a line view whose area below is filled.</summary>
    public class AreaSeriesView : LineSeriesView
    {
        /// <summary>Creates the view of an area kind.</summary>
        internal AreaSeriesView(ViewType viewType)
            : base(viewType)
        {
        }
    }
}
