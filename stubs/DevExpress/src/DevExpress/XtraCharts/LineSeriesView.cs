// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>How a line series is drawn.</summary>
    public class LineSeriesView : XYDiagramSeriesViewBase
    {
        private readonly LineStyle m_LineStyle = new LineStyle();
        private readonly MarkerOptions m_LineMarkerOptions = new MarkerOptions();
        private readonly ViewType m_ViewType;

        /// <summary>Creates a plain line view.</summary>
        public LineSeriesView()
            : this(ViewType.Line)
        {
        }

        /// <summary>Creates the view of a line kind.</summary>
        internal LineSeriesView(ViewType viewType)
        {
            m_ViewType = viewType;
        }

        /// <summary>How the line is drawn.</summary>
        public LineStyle LineStyle { get { return m_LineStyle; } }

        /// <summary>How the point markers are drawn.</summary>
        public MarkerOptions LineMarkerOptions { get { return m_LineMarkerOptions; } }

        /// <summary>Whether point markers are drawn.</summary>
        public DefaultBoolean MarkerVisibility { get; set; }

        /// <summary>The kind of view.</summary>
        public override ViewType ViewType { get { return m_ViewType; } }
    }
}
