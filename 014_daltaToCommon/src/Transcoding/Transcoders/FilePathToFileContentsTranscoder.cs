/*
 * Reads a whole file, given by its path, into a string; File.ReadAllText detects a byte order mark
 * and throws if the file is missing.
 */
using System.IO;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class FilePathToFileContentsTranscoder : IObjectTranscoder<string, string>
    {
        public string Transcode(string input)
        {
            return File.ReadAllText(input);
        }
    }
}
