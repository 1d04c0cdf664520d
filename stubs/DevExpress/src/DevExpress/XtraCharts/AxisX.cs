// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The primary X axis of a diagram.</summary>
    public class AxisX : AxisXBase
    {
        /// <summary>Creates the primary X axis.</summary>
        internal AxisX()
            : base("Primary AxisX")
        {
        }
    }
}
