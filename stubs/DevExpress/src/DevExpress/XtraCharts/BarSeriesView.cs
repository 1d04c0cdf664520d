// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a bar series is drawn.</summary>
    public abstract class BarSeriesView : XYDiagramSeriesViewBase
    {
        private readonly RectangleFillStyle m_FillStyle = new RectangleFillStyle();

        /// <summary>The width of a bar, in argument units.</summary>
        public double BarWidth { get; set; } = 0.6;

        /// <summary>How bars are filled.</summary>
        public RectangleFillStyle FillStyle { get { return m_FillStyle; } }
    }
}
