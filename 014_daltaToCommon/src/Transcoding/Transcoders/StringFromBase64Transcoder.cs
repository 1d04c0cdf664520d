/*
 * Decodes Base64 text to bytes and then to a string, using ASCII when no encoding is given, and
 * reverses with StringToBase64Transcoder.
 */
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringFromBase64Transcoder : ITwoWayObjectTranscoder<string, string>
    {
        private readonly Encoding encoding;

        public StringFromBase64Transcoder(Encoding encoding = null)
        {
            this.encoding = encoding;
        }

        public string Transcode(string input)
        {
            var bytes = input.Transcoding<string, byte[]>(new BytesFromBase64Transcoder()).Transcode();
            // ASCII rather than ValueOrDefault matches the default of StringToBase64Transcoder, so
            // a round trip uses one encoding.
            var value = (encoding ?? Encoding.ASCII).GetString(bytes);

            return value;
        }

        public ITwoWayObjectTranscoder<string, string> GetReverseTranscoder()
        {
            return new StringToBase64Transcoder(encoding);
        }
    }
}
