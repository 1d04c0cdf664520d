// Stand-in for the string helpers of the Solvalix foundation library (not served).
namespace Solvalix.Foundation.Commons.Extensions
{
    /// <summary>
    /// Small string tests shared by the Gemini client.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// True when the text holds anything besides white space.
        /// </summary>
        public static bool HasValue(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
