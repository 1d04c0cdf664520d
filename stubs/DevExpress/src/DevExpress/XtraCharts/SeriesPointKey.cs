// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>What the points of a series are sorted by.</summary>
    public enum SeriesPointKey
    {
        /// <summary>The argument.</summary>
        Argument,
        /// <summary>The first value.</summary>
        Value_1,
        /// <summary>The second value.</summary>
        Value_2,
        /// <summary>The third value.</summary>
        Value_3,
        /// <summary>The fourth value.</summary>
        Value_4
    }
}
