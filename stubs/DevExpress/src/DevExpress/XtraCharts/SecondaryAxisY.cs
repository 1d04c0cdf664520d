// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>An extra Y axis.</summary>
    public class SecondaryAxisY : AxisYBase
    {
        /// <summary>Creates an axis with a name.</summary>
        public SecondaryAxisY(string name)
            : base(name)
        {
        }
    }
}
