using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Garvatec
{
    /// <summary>
    /// File and stream helpers.
    /// </summary>
    public static class FileSystemTools
    {
        private const int BufferSize = 81920;

        /// <summary>
        /// Characters no file name may hold on any system the product runs on.
        /// </summary>
        private static readonly char[] g_InvalidNameCharacters = { '<', '>', ':', '"', '/', '\\', '|', '?', '*' };

        /// <summary>
        /// The culture to format text shown to the user with.
        /// </summary>
        public static IFormatProvider UICultureFormat
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// Creates the folder a file is to be written to, if it is missing.
        /// </summary>
        /// <param name="fileNamePath">The full path of the file.</param>
        public static void EnsurePathExists(string fileNamePath)
        {
            string folder = Path.GetDirectoryName(fileNamePath);
            if (string.IsNullOrEmpty(folder) == false)
            {
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>
        /// Copies a stream into another.
        /// </summary>
        /// <param name="source">The stream to read.</param>
        /// <param name="destination">The stream to write, from its current position.</param>
        /// <param name="fromStart">True to copy the whole source from its start rather than from its current position.</param>
        public static void StreamContentCopy(Stream source, Stream destination, bool fromStart)
        {
            if (fromStart && source.CanSeek)
            {
                source.Position = 0;
            }

            StreamContentPump(source, destination);
        }

        /// <summary>
        /// Copies what remains of a stream into another, at its current position.
        /// </summary>
        public static void StreamContentPump(Stream source, Stream destination)
        {
            byte[] buffer = new byte[BufferSize];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Creates a temporary file that is removed when the stream is closed.
        /// </summary>
        public static FileStream GetTempFileStream()
        {
            string fileNamePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            return new FileStream(fileNamePath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None, BufferSize, FileOptions.DeleteOnClose);
        }

        /// <summary>
        /// Replaces the characters a file name may not hold.
        /// </summary>
        public static string SanitizeFileName(string fileName)
        {
            return Sanitize(fileName);
        }

        /// <summary>
        /// Replaces the characters a folder name may not hold, and trailing dots and blanks.
        /// </summary>
        public static string SanitizeDirectoryName(string directoryName)
        {
            return Sanitize(directoryName).TrimEnd('.', ' ');
        }

        private static string Sanitize(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            StringBuilder result = new StringBuilder(name.Length);
            foreach (char character in name)
            {
                bool invalid = (character < ' ') || (Array.IndexOf(g_InvalidNameCharacters, character) >= 0);
                result.Append(invalid ? '_' : character);
            }

            return result.ToString();
        }
    }
}
