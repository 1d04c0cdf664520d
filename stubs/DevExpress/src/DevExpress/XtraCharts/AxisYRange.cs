// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>The shown range of a Y axis.</summary>
    public class AxisYRange : AxisRange
    {
    }
}
