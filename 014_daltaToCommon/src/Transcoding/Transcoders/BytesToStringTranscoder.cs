/*
 * Decodes byte arrays to text in a chosen encoding, passing a missing one through ValueOrDefault,
 * and reverses with StringToBytesTranscoder.
 */
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class BytesToStringTranscoder : ITwoWayObjectTranscoder<byte[], string>
    {
        /// <summary>
        /// Stored as given and possibly null, then passed through ValueOrDefault on each call.
        /// </summary>
        private readonly Encoding encoding;

        public BytesToStringTranscoder(Encoding encoding = null)
        {
            this.encoding = encoding;
        }

        public string Transcode(byte[] input)
        {
            return encoding.ValueOrDefault().GetString(input);
        }

        public ITwoWayObjectTranscoder<string, byte[]> GetReverseTranscoder()
        {
            // Passes the raw field on, so both directions resolve a null encoding through the same
            // ValueOrDefault.
            return new StringToBytesTranscoder(encoding);
        }
    }
}
