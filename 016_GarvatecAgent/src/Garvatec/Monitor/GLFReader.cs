using System;
using System.IO;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Reads a session file (.glf) from a stream: its header at once, its packets on demand.
    /// The stream stays the caller's; disposing the reader does not close it.
    /// </summary>
    public class GLFReader : IDisposable
    {
        private readonly Stream m_Stream;
        private readonly SessionHeader m_SessionHeader;
        private readonly long m_StreamStart;
        private readonly long m_PacketsStart;

        /// <summary>
        /// Reads the header of the session file that starts at the stream's position, leaving the
        /// stream's position where it was.
        /// </summary>
        public GLFReader(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            m_Stream = stream;
            m_StreamStart = stream.Position;
            SessionHeader header;
            long packetsStart;
            if (SessionFileFormat.TryReadStart(stream, out header, out packetsStart))
            {
                m_SessionHeader = header;
                m_PacketsStart = packetsStart;
            }

            // Callers hand the same stream on to be read whole after looking at the header.
            stream.Position = m_StreamStart;
        }

        /// <summary>True when the stream holds a session file this version can read.</summary>
        public bool IsSessionStream
        {
            get { return m_SessionHeader != null; }
        }

        /// <summary>The header of the session file, or null when the stream holds none.</summary>
        public SessionHeader SessionHeader
        {
            get { return m_SessionHeader; }
        }

        /// <summary>The stream read.</summary>
        internal Stream Stream
        {
            get { return m_Stream; }
        }

        /// <summary>The size of the session file in bytes, from its start to the end of the stream.</summary>
        internal long Length
        {
            get { return m_Stream.Length - m_StreamStart; }
        }

        /// <summary>
        /// True when the file at the path given is a session file this version can read.
        /// </summary>
        public static bool IsGLF(string fileNamePath)
        {
            if (string.IsNullOrEmpty(fileNamePath) || File.Exists(fileNamePath) == false)
            {
                return false;
            }

            using (FileStream stream = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                return IsGLF(stream);
            }
        }

        /// <summary>
        /// True when the stream, from its position, holds a session file this version can read.
        /// The stream's position is left where it was.
        /// </summary>
        public static bool IsGLF(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            long position = stream.Position;
            try
            {
                SessionHeader header;
                long packetsStart;
                return SessionFileFormat.TryReadStart(stream, out header, out packetsStart);
            }
            finally
            {
                stream.Position = position;
            }
        }

        /// <summary>
        /// Reads the packets of the file from the first, handing each to the action given.
        /// </summary>
        internal void ReadPackets(Action<byte, byte[]> packetAction)
        {
            if (IsSessionStream == false)
            {
                throw new InvalidOperationException("The stream does not hold a session file.");
            }

            m_Stream.Position = m_PacketsStart;
            byte packetType;
            byte[] payload;
            while (SessionFileFormat.TryReadPacket(m_Stream, out packetType, out payload))
            {
                packetAction(packetType, payload);
            }
        }

        /// <summary>
        /// Nothing to release: the stream belongs to the caller.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
