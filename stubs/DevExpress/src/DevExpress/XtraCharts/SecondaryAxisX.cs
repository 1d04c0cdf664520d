// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>An extra X axis.</summary>
    public class SecondaryAxisX : AxisXBase
    {
        /// <summary>Creates an axis with a name.</summary>
        public SecondaryAxisX(string name)
            : base(name)
        {
        }
    }
}
