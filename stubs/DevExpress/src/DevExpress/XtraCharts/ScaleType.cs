// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How the arguments or values of a series are scaled.</summary>
    public enum ScaleType
    {
        /// <summary>As categories.</summary>
        Qualitative,
        /// <summary>As numbers.</summary>
        Numerical,
        /// <summary>As dates and times.</summary>
        DateTime,
        /// <summary>Chosen from the data.</summary>
        Auto
    }
}
