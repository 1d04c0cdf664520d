// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid
{
    /// <summary>The test of a format condition.</summary>
    public enum FormatConditionEnum
    {
        /// <summary>No test.</summary>
        None,
        /// <summary>Equal to Value1.</summary>
        Equal,
        /// <summary>Not equal to Value1.</summary>
        NotEqual,
        /// <summary>Greater than Value1.</summary>
        Greater,
        /// <summary>Less than Value1.</summary>
        Less,
        /// <summary>An expression.</summary>
        Expression
    }
}
