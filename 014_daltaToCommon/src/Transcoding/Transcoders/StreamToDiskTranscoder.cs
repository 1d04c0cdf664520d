/*
 * Copies a stream to a fixed file path with WriteToFile, disposes the stream, and returns
 * WriteToFile's result.
 */
using System.IO;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StreamToDiskTranscoder : IObjectTranscoder<Stream, bool>
    {
        private readonly string filePath;

        public StreamToDiskTranscoder(string filePath)
        {
            this.filePath = filePath;
        }

        public bool Transcode(Stream input)
        {
            // The transcoder owns the input, which is disposed even if writing throws.
            using (input)
            {
                return input.WriteToFile(filePath);
            }
        }
    }
}
