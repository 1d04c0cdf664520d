// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The X axis of a swift plot diagram.</summary>
    public class SwiftPlotDiagramAxisX : AxisXBase
    {
        /// <summary>Creates the axis.</summary>
        public SwiftPlotDiagramAxisX()
            : base("Primary AxisX")
        {
        }
    }
}
