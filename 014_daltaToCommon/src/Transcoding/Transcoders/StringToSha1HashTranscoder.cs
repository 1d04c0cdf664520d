/*
 * Hashes a string with SHA1 over its bytes, ASCII by default, and returns Base64 rather than the
 * formatted output of HashAlgorithmExtensions.
 */
using System.Security.Cryptography;
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToSha1HashTranscoder : IObjectTranscoder<string, string>
    {
        private readonly Encoding encoding;

        public StringToSha1HashTranscoder(Encoding encoding = null)
        {
            this.encoding = encoding;
        }

        public string Transcode(string input)
        {
            // A new provider is created and disposed on each call, so no hash state is shared
            // between calls; the 20-byte digest gives 28 Base64 characters.
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                var bytes = input.Transcoding().With(new StringToBytesTranscoder(encoding ?? Encoding.ASCII)).Transcode();
                var hashB64 =
                    sha1.ComputeHash(bytes).Transcoding().With(new BytesToBase64Transcoder()).Transcode();
                return hashB64;
            }
        }
    }
}
