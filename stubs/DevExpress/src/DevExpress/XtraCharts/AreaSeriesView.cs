// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How an area series is drawn.</summary>
    public class AreaSeriesView : XYDiagramSeriesViewBase
    {
        private readonly ViewType m_ViewType;

        /// <summary>Creates the view of an area kind.</summary>
        internal AreaSeriesView(ViewType viewType)
        {
            m_ViewType = viewType;
        }

        /// <summary>The kind of view.</summary>
        public override ViewType ViewType { get { return m_ViewType; } }
    }
}
