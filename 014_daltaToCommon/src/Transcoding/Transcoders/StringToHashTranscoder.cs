/*
 * Hashes a string by encoding it to bytes, with Encoding.Default when none is given, then running
 * a named or default algorithm through HashAlgorithmExtensions.
 */
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToHashTranscoder : IObjectTranscoder<string, string>
    {
        private readonly string hashName;
        private readonly Encoding encoding;

        public StringToHashTranscoder(string hashName = null, Encoding encoding = null)
        {
            this.hashName = hashName;
            this.encoding = encoding;
        }

        public string Transcode(string input)
        {
            // The default here is Encoding.Default, not the ASCII used by the SHA1 and HMAC
            // transcoders, so non-ASCII text hashes differently between them.
            var bytes = input.Transcoding().With(new StringToBytesTranscoder(encoding ?? Encoding.Default)).Transcode();
            return HashAlgorithmExtensions.Run(() => hashName != null ? System.Security.Cryptography.HashAlgorithm.Create(hashName) : System.Security.Cryptography.HashAlgorithm.Create(), bytes);
        }
    }
}
