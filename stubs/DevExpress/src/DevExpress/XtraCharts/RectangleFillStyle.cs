// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>How a rectangle is filled.</summary>
    public class RectangleFillStyle : FillStyle2D
    {
    }
}
