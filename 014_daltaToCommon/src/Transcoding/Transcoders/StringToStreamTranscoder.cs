/*
 * Encodes text into a new MemoryStream in the chosen or default encoding, with
 * StreamToStringTranscoder as the reverse.
 */
using System.IO;
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToStreamTranscoder : ITwoWayObjectTranscoder<string, Stream>
    {
        private readonly Encoding encoding;

        public StringToStreamTranscoder(Encoding encoding = null)
        {
            this.encoding = encoding;
        }

        public Stream Transcode(string input)
        {
            byte[] bytes = input.Transcoding().With(new StringToBytesTranscoder(encoding.ValueOrDefault())).Transcode();
            // GetBytes writes no byte order mark, so the reverse must use the same encoding, and
            // the caller owns and disposes the returned stream, which starts at position 0.
            return new MemoryStream(bytes);
        }

        public ITwoWayObjectTranscoder<Stream, string> GetReverseTranscoder()
        {
            return new StreamToStringTranscoder(encoding);
        }
    }
}
