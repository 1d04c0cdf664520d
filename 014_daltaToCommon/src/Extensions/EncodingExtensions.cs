using System.Text;

namespace daltaTo.Common.Extensions
{
    /// <summary>
    /// Settles which encoding applies when none is given.
    /// </summary>
    public static class EncodingExtensions
    {
        /// <summary>
        /// Gets the encoding, or UTF-8 when it is null, so that text of any language survives a
        /// round trip.
        /// </summary>
        public static Encoding ValueOrDefault(this Encoding encoding)
        {
            return encoding ?? Encoding.UTF8;
        }
    }
}
