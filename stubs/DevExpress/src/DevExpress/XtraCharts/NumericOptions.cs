// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How numbers are shown.</summary>
    public class NumericOptions
    {
        /// <summary>The format.</summary>
        public NumericFormat Format { get; set; }

        /// <summary>The number of decimals.</summary>
        public int Precision { get; set; } = 2;

        /// <summary>A number as text in this format.</summary>
        internal string FormatValue(double value)
        {
            switch (Format)
            {
                case NumericFormat.FixedPoint:
                    return value.ToString("F" + Precision);
                case NumericFormat.Number:
                    return value.ToString("N" + Precision);
                case NumericFormat.Percent:
                    return value.ToString("P" + Precision);
                case NumericFormat.Currency:
                    return value.ToString("C" + Precision);
                case NumericFormat.Scientific:
                    return value.ToString("E" + Precision);
                default:
                    return value.ToString("G");
            }
        }
    }
}
