/*
 * Converts any object to text with Convert.ToString, and falls back to a default for null input or
 * on exceptions.
 */
using System;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class ObjectToStringTranscoder : IObjectTranscoder<object, string>
    {
        private readonly string defaultValue;

        public ObjectToStringTranscoder(string defaultValue = null)
        {
            this.defaultValue = defaultValue;
        }

        public string Transcode(object input)
        {
            if (input == null) return defaultValue;

            try
            {
                // Formattable values use the current culture, so 1.5 may become "1,5".
                return Convert.ToString(input);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
