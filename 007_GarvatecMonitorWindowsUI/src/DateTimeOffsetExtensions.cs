using System;
using System.Globalization;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// The forms in which the views show points in time.
    /// </summary>
    internal static class DateTimeOffsetExtensions
    {
        /// <summary>
        /// The date and time in the user's culture, without the offset.
        /// </summary>
        public static string FormatDateDisplay(this DateTimeOffset value)
        {
            return value.ToString("G", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The date and time in the user's culture, followed by their offset from UTC, so times recorded in
        /// other time zones can be told apart.
        /// </summary>
        public static string FormatDateDisplayFull(this DateTimeOffset value)
        {
            TimeSpan offset = value.Offset;
            string sign = (offset < TimeSpan.Zero) ? "-" : "+";
            return string.Format(CultureInfo.CurrentCulture, "{0} (UTC{1}{2:hh\\:mm})", value.ToString("G", CultureInfo.CurrentCulture), sign, offset.Duration());
        }
    }
}
