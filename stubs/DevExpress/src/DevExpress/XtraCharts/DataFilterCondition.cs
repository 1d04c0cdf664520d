// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The test of a data filter.</summary>
    public enum DataFilterCondition
    {
        /// <summary>Equal.</summary>
        Equal,
        /// <summary>Not equal.</summary>
        NotEqual,
        /// <summary>Greater.</summary>
        GreaterThan,
        /// <summary>Greater or equal.</summary>
        GreaterThanOrEqual,
        /// <summary>Less.</summary>
        LessThan,
        /// <summary>Less or equal.</summary>
        LessThanOrEqual
    }
}
