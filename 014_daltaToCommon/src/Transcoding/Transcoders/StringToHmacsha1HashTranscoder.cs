/*
 * Computes an HMAC-SHA1 of a string under a string key, encoding both with one encoding, ASCII by
 * default, and returns the digest as Base64.
 */
using System.Security.Cryptography;
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToHmacsha1HashTranscoder : IObjectTranscoder<string, string>
    {
        private readonly string key;
        private readonly Encoding encoding;

        public StringToHmacsha1HashTranscoder(string key, Encoding encoding = null)
        {
            this.key = key;
            this.encoding = encoding;
        }

        public string Transcode(string input)
        {
            var enc = encoding ?? Encoding.ASCII;
            // The key goes through the same encoding as the input, so changing the encoding
            // changes the MAC whenever the key or input holds non-ASCII text.
            using (HMACSHA1 hmac = new HMACSHA1 { Key = ToBytes(key, enc) })
            {
                // An HMAC-SHA1 digest is 20 bytes, which is 28 characters in Base64.
                return hmac.ComputeHash(ToBytes(input,enc)).Transcoding<byte[],string>(new BytesToBase64Transcoder()).Transcode();
            }
        }

        private static byte[] ToBytes(string @in, Encoding enc)
        {
            return @in.Transcoding<string, byte[]>(new StringToBytesTranscoder(enc)).Transcode();
        }
    }
}
