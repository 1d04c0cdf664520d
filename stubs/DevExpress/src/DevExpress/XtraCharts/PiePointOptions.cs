// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>What a pie point's label shows.</summary>
    public class PiePointOptions : PointOptions
    {
    }
}
