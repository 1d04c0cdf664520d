using System;
using System.IO;

namespace Garvatec.Data
{
    /// <summary>
    /// Holds a file open with a chosen sharing mode so that others cannot use it in conflicting ways; disposing it lets the file go.
    /// </summary>
    /// <remarks>Obtained from <see cref="Win32Helper.GetFileLock"/>.</remarks>
    public sealed class FileLock : IDisposable
    {
        private readonly FileStream m_Stream;

        internal FileLock(FileStream stream)
        {
            m_Stream = stream;
        }

        /// <summary>
        /// The file that is held.
        /// </summary>
        public string FileNamePath
        {
            get { return m_Stream.Name; }
        }

        /// <summary>
        /// Lets the file go.
        /// </summary>
        public void Dispose()
        {
            m_Stream.Dispose();
        }
    }
}
