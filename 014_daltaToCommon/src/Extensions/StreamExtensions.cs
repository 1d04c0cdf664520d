using System.IO;

namespace daltaTo.Common.Extensions
{
    /// <summary>
    /// Stores streams.
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Copies the rest of the stream into the file, replacing it; returns true once written.
        /// </summary>
        public static bool WriteToFile(this Stream stream, string filePath)
        {
            using (var file = File.Create(filePath))
            {
                stream.CopyTo(file);
            }

            return true;
        }
    }
}
