/*
 * Writes a string to a file whose path comes from a callback evaluated on every call, and returns
 * true once the write is done.
 */
using System;
using System.IO;
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class FileContentsToDiskTranscoder : IObjectTranscoder<string, bool>
    {
        private readonly Func<string> getFilePath;
        private readonly Encoding encoding;

        /// <param name="getFilePath">Returns the path to the file.</param>
        public FileContentsToDiskTranscoder(Func<string> getFilePath, Encoding encoding = null)
        {
            this.getFilePath = getFilePath;
            this.encoding = encoding;
        }

        public bool Transcode(string input)
        {
            // File.WriteAllText creates or overwrites the file, and IO errors throw instead of
            // returning false, so any call that returns yields true.
            File.WriteAllText(getFilePath(), input, encoding.ValueOrDefault());
            return true;
        }
    }
}
