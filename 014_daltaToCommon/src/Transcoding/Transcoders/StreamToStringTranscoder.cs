/*
 * Reads a stream to the end as text in a chosen or default encoding and disposes the stream; the
 * reverse re-encodes the text into a memory stream.
 */
using System.IO;
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StreamToStringTranscoder : ITwoWayObjectTranscoder<Stream, string>
    {
        private readonly Encoding encoding;

        public StreamToStringTranscoder(Encoding encoding = null)
        {
            this.encoding = encoding;
        }

        public string Transcode(Stream input)
        {
            // StreamReader switches encoding when the stream starts with a byte order mark, and
            // reading begins at the current position.
            using (input)
            using (var reader = new StreamReader(input, encoding.ValueOrDefault()))
                return reader.ReadToEnd();
        }

        public ITwoWayObjectTranscoder<string, Stream> GetReverseTranscoder()
        {
            return new StringToStreamTranscoder(encoding);
        }
    }
}
