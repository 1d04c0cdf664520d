using System;

namespace daltaTo.Common.Transcoding.Transcoders
{
    /// <summary>
    /// Reads base64 text back into bytes.
    /// </summary>
    public class BytesFromBase64Transcoder : ITwoWayObjectTranscoder<string, byte[]>
    {
        /// <summary>
        /// Decodes the text; text that is not base64 throws <see cref="FormatException"/>, and null
        /// throws <see cref="ArgumentNullException"/>.
        /// </summary>
        public byte[] Transcode(string input)
        {
            return Convert.FromBase64String(input);
        }

        /// <summary>
        /// Gets the transcoder that writes the bytes as base64 again.
        /// </summary>
        public ITwoWayObjectTranscoder<byte[], string> GetReverseTranscoder()
        {
            return new BytesToBase64Transcoder();
        }
    }
}
