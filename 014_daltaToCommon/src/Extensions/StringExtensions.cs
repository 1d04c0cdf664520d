using System;

namespace daltaTo.Common.Extensions
{
    /// <summary>
    /// Parses values out of text.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Parses a GUID in any of its usual forms; text that is none gives the default value, or a
        /// <see cref="FormatException"/> when there is no default.
        /// </summary>
        public static Guid ParseGuid(this string text, Guid? defaultValue = null)
        {
            Guid value;
            if (Guid.TryParse(text, out value))
            {
                return value;
            }

            if (defaultValue.HasValue)
            {
                return defaultValue.Value;
            }

            throw new FormatException(string.Format("'{0}' is not a GUID.", text));
        }
    }
}
