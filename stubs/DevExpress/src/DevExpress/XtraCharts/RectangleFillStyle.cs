// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a rectangle is filled.</summary>
    public class RectangleFillStyle : FillStyle2D
    {
    }
}
