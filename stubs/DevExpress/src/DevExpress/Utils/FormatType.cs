// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>How a value is formatted for display.</summary>
    public enum FormatType
    {
        /// <summary>Not formatted.</summary>
        None,
        /// <summary>As a number.</summary>
        Numeric,
        /// <summary>As a date and time.</summary>
        DateTime,
        /// <summary>By a custom formatter.</summary>
        Custom
    }
}
