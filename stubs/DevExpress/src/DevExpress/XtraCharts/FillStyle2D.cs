// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>How a 2D area is filled.</summary>
    public class FillStyle2D : FillStyleBase
    {
    }
}
