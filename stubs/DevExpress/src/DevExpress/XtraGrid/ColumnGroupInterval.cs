// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid
{
    /// <summary>How rows are grouped by a column's values.</summary>
    public enum ColumnGroupInterval
    {
        /// <summary>The column's default.</summary>
        Default,
        /// <summary>By value.</summary>
        Value,
        /// <summary>By date.</summary>
        Date,
        /// <summary>By month.</summary>
        DateMonth,
        /// <summary>By year.</summary>
        DateYear,
        /// <summary>By date range (today, yesterday, this week ...).</summary>
        DateRange,
        /// <summary>By display text.</summary>
        DisplayText,
        /// <summary>By first letter.</summary>
        Alphabetical
    }
}
