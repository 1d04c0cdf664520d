// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How numbers are shown.</summary>
    public enum NumericFormat
    {
        /// <summary>General.</summary>
        General,
        /// <summary>Scientific.</summary>
        Scientific,
        /// <summary>Fixed point.</summary>
        FixedPoint,
        /// <summary>Currency.</summary>
        Currency,
        /// <summary>Percent.</summary>
        Percent,
        /// <summary>Number with group separators.</summary>
        Number
    }
}
