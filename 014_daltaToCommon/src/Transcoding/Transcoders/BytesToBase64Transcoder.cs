using System;

namespace daltaTo.Common.Transcoding.Transcoders
{
    /// <summary>
    /// Writes bytes as base64 text.
    /// </summary>
    public class BytesToBase64Transcoder : ITwoWayObjectTranscoder<byte[], string>
    {
        /// <summary>
        /// Encodes the bytes; null input throws <see cref="ArgumentNullException"/>.
        /// </summary>
        public string Transcode(byte[] input)
        {
            return Convert.ToBase64String(input);
        }

        /// <summary>
        /// Gets the transcoder that reads the base64 text back.
        /// </summary>
        public ITwoWayObjectTranscoder<string, byte[]> GetReverseTranscoder()
        {
            return new BytesFromBase64Transcoder();
        }
    }
}
