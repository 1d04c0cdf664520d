/*
 * Computes the MD5 of a string's bytes, encoded with Encoding.Default unless another encoding is
 * given, and formats the digest through HashAlgorithmExtensions.
 */
using System.Security.Cryptography;
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToMd5HashTranscoder : IObjectTranscoder<string, string>
    {
        private readonly Encoding encoding;

        public StringToMd5HashTranscoder(Encoding encoding = null)
        {
            this.encoding = encoding;
        }

        public string Transcode(string input)
        {
            var bytes = input.Transcoding().With(new StringToBytesTranscoder(encoding ?? Encoding.Default)).Transcode();
            // MD5.Create is passed as the factory, so Run creates and disposes a fresh instance on
            // every call.
            return HashAlgorithmExtensions.Run(MD5.Create, bytes);
        }
    }
}
