// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>A Y axis.</summary>
    public abstract class AxisYBase : Axis
    {
        /// <summary>Creates a Y axis with a name.</summary>
        protected AxisYBase(string name)
            : base(name, new AxisYRange())
        {
        }
    }
}
