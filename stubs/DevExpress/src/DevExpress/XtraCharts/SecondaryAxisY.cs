// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
