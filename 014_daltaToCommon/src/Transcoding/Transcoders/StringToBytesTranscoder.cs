/*
 * Encodes text into bytes with a chosen encoding or the one ValueOrDefault supplies, and reverses
 * with BytesToStringTranscoder using the same setting.
 */
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToBytesTranscoder : ITwoWayObjectTranscoder<string, byte[]>
    {
        private readonly Encoding encoding;

        public StringToBytesTranscoder(Encoding encoding = null)
        {
            this.encoding = encoding;
        }

        public byte[] Transcode(string input)
        {
            var encoder = encoding.ValueOrDefault();
            // GetBytes throws ArgumentNullException for null input, and nothing here catches it.
            return encoder.GetBytes(input);
        }

        public ITwoWayObjectTranscoder<byte[],string> GetReverseTranscoder()
        {
            return new BytesToStringTranscoder(encoding);
        }
    }
}
