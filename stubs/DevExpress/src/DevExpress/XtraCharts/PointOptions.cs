// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>What a point's label shows and how.</summary>
    public class PointOptions
    {
        private readonly NumericOptions m_ArgumentNumericOptions = new NumericOptions();
        private readonly NumericOptions m_ValueNumericOptions = new NumericOptions();

        /// <summary>How numeric arguments are shown.</summary>
        public NumericOptions ArgumentNumericOptions { get { return m_ArgumentNumericOptions; } }

        /// <summary>How values are shown.</summary>
        public NumericOptions ValueNumericOptions { get { return m_ValueNumericOptions; } }

        /// <summary>What the label shows.</summary>
        public PointView PointView { get; set; }
    }
}
