// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>An X axis.</summary>
    public abstract class AxisXBase : Axis
    {
        /// <summary>Creates an X axis with a name.</summary>
        protected AxisXBase(string name)
            : base(name, new AxisXRange())
        {
        }

        /// <summary>The shown range.</summary>
        public new AxisXRange Range { get { return (AxisXRange)base.Range; } }
    }
}
