/*
 * Hashes a stream's contents with a named algorithm, or with the platform default when no name is
 * given, and formats the result through HashAlgorithmExtensions.
 */
using System.IO;
using System.Security.Cryptography;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StreamToHashTranscoder : IObjectTranscoder<Stream, string>
    {
        private readonly string hashName;

        public StreamToHashTranscoder(string hashName = null)
        {
            this.hashName = hashName;
        }

        public string Transcode(Stream input)
        {
            // The stream is disposed after hashing, and hashing reads from its current position to
            // the end.
            using (input)
                return HashAlgorithmExtensions.Run(
                    () => hashName != null ? HashAlgorithm.Create(hashName) : HashAlgorithm.Create(), input);
        }
    }
}
