// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The shown range of an X axis.</summary>
    public class AxisXRange : AxisRange
    {
    }
}
