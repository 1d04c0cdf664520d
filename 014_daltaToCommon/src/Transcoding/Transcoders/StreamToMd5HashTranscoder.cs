/*
 * Computes the MD5 of a stream, and holds the shared helper that creates a hash algorithm, applies
 * it to bytes or a stream, disposes it, and formats the digest with the "x2" byte format.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StreamToMd5HashTranscoder : IObjectTranscoder<Stream, string>
    {
        public string Transcode(Stream input)
        {
            using (input)
                return HashAlgorithmExtensions.Run(MD5.Create, input);
        }
    }

    /// <summary>
    /// Used by the stream and string hash transcoders, which pass a factory so that each call gets
    /// a fresh algorithm instance.
    /// </summary>
    internal class HashAlgorithmExtensions
    {
        public static string Run<THash>(Func<THash> creator, byte[] bytes)
            where THash : HashAlgorithm
        {
            return Run(creator, a => a.ComputeHash(bytes));
        }

        public static string Run<THash>(Func<THash> creator, Stream stream)
            where THash : HashAlgorithm
        {
            return Run(creator, a => a.ComputeHash(stream));
        }

        /// <summary>
        /// Both overloads end here: the hasher is created, used once, and disposed before the
        /// formatted text is returned.
        /// </summary>
        public static string Run<THash>(Func<THash> creator, Func<THash, byte[]> hashFunc)
            where THash : HashAlgorithm
        {
            using (var hasher = creator())
            {
                return hashFunc(hasher).Transcoding().ToByteFormatString("x2").Transcode();
            }
        }
    }
}
