// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.Utils
{
    /// <summary>How a value is turned into display text.</summary>
    public class FormatInfo
    {
        /// <summary>The kind of formatting.</summary>
        public FormatType FormatType { get; set; }

        /// <summary>The .NET format string.</summary>
        public string FormatString { get; set; } = string.Empty;

        /// <summary>Formats a value with the format string, or as plain text without one.</summary>
        internal string GetDisplayText(object value)
        {
            if ((value == null) || (value == DBNull.Value))
            {
                return string.Empty;
            }

            var formattable = value as IFormattable;
            if ((FormatType != FormatType.None) && !string.IsNullOrEmpty(FormatString) && (formattable != null))
            {
                // Format strings come as "{0:...}" or as a bare specifier.
                return FormatString.Contains("{0") ? string.Format(FormatString, value) : formattable.ToString(FormatString, null);
            }

            return value.ToString();
        }
    }
}
