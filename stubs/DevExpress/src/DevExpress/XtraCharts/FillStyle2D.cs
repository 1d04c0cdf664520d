// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a 2D area is filled.</summary>
    public class FillStyle2D : FillStyleBase
    {
    }
}
