// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The shown range of a Y axis.</summary>
    public class AxisYRange : AxisRange
    {
    }
}
