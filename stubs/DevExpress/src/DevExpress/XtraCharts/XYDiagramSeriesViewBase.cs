// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a series on an XY diagram is drawn: the axes and pane it uses.</summary>
    public abstract class XYDiagramSeriesViewBase : SeriesViewBase
    {
        /// <summary>The X axis; the diagram's primary one when null.</summary>
        public AxisXBase AxisX { get; set; }

        /// <summary>The Y axis; the diagram's primary one when null.</summary>
        public AxisYBase AxisY { get; set; }

        /// <summary>The pane; the diagram's default pane when null.</summary>
        public XYDiagramPaneBase Pane { get; set; }
    }
}
