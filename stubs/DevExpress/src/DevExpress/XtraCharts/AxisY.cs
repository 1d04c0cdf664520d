// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The primary Y axis of a diagram.</summary>
    public class AxisY : AxisYBase
    {
        private readonly AutoScaleBreaks m_AutoScaleBreaks = new AutoScaleBreaks();
        private readonly ScaleBreakOptions m_ScaleBreakOptions = new ScaleBreakOptions();

        /// <summary>Creates the primary Y axis.</summary>
        internal AxisY()
            : base("Primary AxisY")
        {
        }

        /// <summary>Automatic scale breaks.</summary>
        public AutoScaleBreaks AutoScaleBreaks { get { return m_AutoScaleBreaks; } }

        /// <summary>How scale breaks are drawn.</summary>
        public ScaleBreakOptions ScaleBreakOptions { get { return m_ScaleBreakOptions; } }
    }
}
