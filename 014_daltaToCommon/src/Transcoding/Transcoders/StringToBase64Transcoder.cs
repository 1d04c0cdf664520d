/*
 * Encodes a string as Base64 by first turning it into bytes, ASCII by default, and then encoding
 * those bytes.
 */
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToBase64Transcoder : ITwoWayObjectTranscoder<string, string>
    {
        private readonly Encoding encoding;

        public StringToBase64Transcoder(Encoding encoding = null)
        {
            this.encoding = encoding;
        }

        public string Transcode(string input)
        {
            // With ASCII, characters outside 0–127 become "?", so "é" comes back as "?" after the
            // reverse transcoder.
            var bytes = input.Transcoding().With(new StringToBytesTranscoder(encoding ?? Encoding.ASCII)).Transcode();
            var base64 = bytes.Transcoding().With(new BytesToBase64Transcoder()).Transcode();
            
            return base64;
        }

        public ITwoWayObjectTranscoder<string, string> GetReverseTranscoder()
        {
            return new StringFromBase64Transcoder(encoding);
        }
    }
}
