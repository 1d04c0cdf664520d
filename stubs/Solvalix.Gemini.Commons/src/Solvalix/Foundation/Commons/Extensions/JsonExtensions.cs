// Stand-in for the JSON helpers of the Solvalix foundation library (not served); built on Json.NET.
using Newtonsoft.Json;

namespace Solvalix.Foundation.Commons.Extensions
{
    /// <summary>
    /// Converts objects to and from JSON text with Json.NET's default settings, so the client and
    /// the server side read each other's text the same way.
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// Serializes the object to JSON text.
        /// </summary>
        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Reads JSON text into a T. Blank text gives default(T), since a reply without a body
        /// carries no value.
        /// </summary>
        public static T FromJson<T>(this string json)
        {
            if (!json.HasValue())
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
