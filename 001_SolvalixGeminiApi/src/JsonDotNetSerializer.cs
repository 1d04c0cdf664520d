/*
 * Adapts the ToJson extension to RestSharp's ISerializer so request bodies can be written as JSON;
 * ContentType starts as application/json, and the other interface properties are plain settable
 * values.
 */
using Solvalix.Foundation.Commons.Extensions;
using RestSharp.Serializers;

namespace Solvalix.Gemini.Api
{
    public class JsonDotNetSerializer : ISerializer
    {
        public JsonDotNetSerializer()
        {
            ContentType = "application/json";
        }

        public string Serialize(object obj)
        {
            return obj.ToJson();
        }

        #region ISerializer Members

        public string DateFormat { get; set; }
        public string RootElement { get; set; }
        public string Namespace { get; set; }
        public string ContentType { get; set; }
        #endregion
    }
}
