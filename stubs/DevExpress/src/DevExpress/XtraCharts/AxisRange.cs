// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The shown range of an axis.</summary>
    public class AxisRange
    {
        private readonly ScrollingRange m_ScrollingRange = new ScrollingRange();
        private object m_MinValue;
        private object m_MaxValue;

        /// <summary>The least value shown.</summary>
        public object MinValue { get { return m_MinValue; } }

        /// <summary>The greatest value shown.</summary>
        public object MaxValue { get { return m_MaxValue; } }

        /// <summary>Whether the range follows the data.</summary>
        public bool Auto { get; set; } = true;

        /// <summary>Whether margins are kept at the ends.</summary>
        public bool SideMarginsEnabled { get; set; } = true;

        /// <summary>The range the axis may be scrolled over.</summary>
        public ScrollingRange ScrollingRange { get { return m_ScrollingRange; } }

        /// <summary>Sets the shown range, widening the scrolling range to hold it.</summary>
        public void SetMinMaxValues(object minValue, object maxValue)
        {
            m_MinValue = minValue;
            m_MaxValue = maxValue;
            Auto = false;
            if (m_ScrollingRange.MinValue == null)
            {
                m_ScrollingRange.MinValue = minValue;
            }

            if (m_ScrollingRange.MaxValue == null)
            {
                m_ScrollingRange.MaxValue = maxValue;
            }
        }

        /// <summary>Sets the shown range in internal (numeric) units.</summary>
        public void SetInternalMinMaxValues(double minValue, double maxValue)
        {
            SetMinMaxValues(minValue, maxValue);
        }
    }
}
