using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Serialization;

namespace Garvatec.Agent
{
    /// <summary>
    /// Writes the files of one session into a folder, starting a further file (fragment) when the
    /// current one reaches the size limit. Each file repeats the packets every reader needs (threads,
    /// assemblies) so that it can be read on its own; only one thread may use a writer.
    /// </summary>
    internal sealed class SessionFileWriter : IDisposable
    {
        private readonly string m_Folder;
        private readonly SessionHeader m_Header;
        private readonly long m_MaxFileSize;
        private readonly List<KeyValuePair<byte, byte[]>> m_RepeatedPackets = new List<KeyValuePair<byte, byte[]>>();
        private FileStream m_Stream;
        private int m_HeaderBlockLength;
        private bool m_FileHasOwnPackets;

        /// <summary>
        /// Starts the first file of a session.
        /// </summary>
        /// <param name="folder">The folder to write into; created if missing.</param>
        /// <param name="header">The session's header; the writer keeps its file values and counts up to date.</param>
        /// <param name="maxFileSize">The size after which the next packet goes into a new file.</param>
        public SessionFileWriter(string folder, SessionHeader header, long maxFileSize)
        {
            m_Folder = folder;
            m_Header = header;
            m_MaxFileSize = maxFileSize;
            Directory.CreateDirectory(folder);
            OpenNextFile();
        }

        /// <summary>
        /// Appends a packet, first starting a new file if the current one is full.
        /// </summary>
        /// <param name="packetType">The kind of packet.</param>
        /// <param name="payload">The packet's payload.</param>
        /// <param name="repeatInEachFile">True for a packet later packets refer to, which every further file must hold too.</param>
        public void WritePacket(byte packetType, byte[] payload, bool repeatInEachFile)
        {
            if (m_FileHasOwnPackets && m_Stream.Length >= m_MaxFileSize)
            {
                CloseFile(false);
                OpenNextFile();
            }

            SessionFileFormat.WritePacket(m_Stream, packetType, payload);
            if (repeatInEachFile)
            {
                m_RepeatedPackets.Add(new KeyValuePair<byte, byte[]>(packetType, payload));
            }
            else
            {
                m_FileHasOwnPackets = true;
            }
        }

        /// <summary>
        /// Counts a message written, for the header.
        /// </summary>
        public void CountMessage(LogMessageSeverity severity, DateTimeOffset timestamp)
        {
            m_Header.MessageCount++;
            switch (severity)
            {
                case LogMessageSeverity.Critical:
                    m_Header.CriticalCount++;
                    break;
                case LogMessageSeverity.Error:
                    m_Header.ErrorCount++;
                    break;
                case LogMessageSeverity.Warning:
                    m_Header.WarningCount++;
                    break;
            }

            if (timestamp > m_Header.EndDateTime)
            {
                m_Header.EndDateTime = timestamp;
            }
        }

        /// <summary>
        /// Brings the file's header up to date and puts everything written on disk.
        /// </summary>
        public void Commit()
        {
            DateTimeOffset now = DateTimeOffset.Now;
            if (now > m_Header.EndDateTime)
            {
                m_Header.EndDateTime = now;
            }

            m_Header.FileEndDateTime = m_Header.EndDateTime;
            SessionFileFormat.RewriteHeader(m_Stream, 0, m_HeaderBlockLength, m_Header);
            m_Stream.Flush(true);
        }

        /// <summary>
        /// Ends the session: its last file gets the final status and is closed.
        /// </summary>
        public void Close(SessionStatus status)
        {
            if (m_Stream == null)
            {
                return;
            }

            m_Header.Status = status;
            CloseFile(true);
        }

        /// <summary>
        /// Closes the current file as a file of a session that has not ended, if still open.
        /// </summary>
        public void Dispose()
        {
            if (m_Stream != null)
            {
                CloseFile(false);
            }
        }

        private void OpenNextFile()
        {
            DateTimeOffset now = DateTimeOffset.Now;
            m_Header.FileId = Guid.NewGuid();
            m_Header.FileSequence++;
            m_Header.IsLastFile = false;
            m_Header.FileStartDateTime = now;
            m_Header.FileEndDateTime = now;

            m_Stream = new FileStream(Path.Combine(m_Folder, GetFileName()), FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read | FileShare.Delete);
            m_HeaderBlockLength = SessionFileFormat.WriteStart(m_Stream, m_Header);
            m_FileHasOwnPackets = false;
            foreach (KeyValuePair<byte, byte[]> packet in m_RepeatedPackets)
            {
                SessionFileFormat.WritePacket(m_Stream, packet.Key, packet.Value);
            }

            m_Stream.Flush(true);
        }

        private void CloseFile(bool isLastFile)
        {
            m_Header.IsLastFile = isLastFile;
            Commit();
            m_Stream.Dispose();
            m_Stream = null;
        }

        private string GetFileName()
        {
            string application = m_Header.Application ?? "Session";
            foreach (char invalid in Path.GetInvalidFileNameChars())
            {
                application = application.Replace(invalid, '_');
            }

            // The start time orders a folder's files; the id and sequence keep sessions started in the same second apart.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1:yyyy-MM-dd_HH-mm-ss}_{2}-{3}.glf",
                application, m_Header.StartDateTime, m_Header.Id.ToString("N").Substring(0, 8), m_Header.FileSequence);
        }
    }
}
