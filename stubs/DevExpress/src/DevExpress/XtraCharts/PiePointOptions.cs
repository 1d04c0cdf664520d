// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>What a pie point's label shows.</summary>
    public class PiePointOptions : PointOptions
    {
    }
}
