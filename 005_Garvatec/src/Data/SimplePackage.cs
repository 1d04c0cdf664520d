using System;
using System.Collections.Generic;
using System.IO;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

using Ionic.Zip;

namespace Garvatec.Data
{
    /// <summary>
    /// A package file holding session files without an index, as left behind when a package's index is lost.
    /// </summary>
    public sealed class SimplePackage : IDisposable
    {
        private readonly string m_FileNamePath;
        private readonly ZipFile m_Archive;

        /// <summary>
        /// The session files found in the archive, by entry name, with their headers.
        /// </summary>
        private Dictionary<string, SessionHeader> m_SessionEntries;

        /// <summary>
        /// Opens the package file.
        /// </summary>
        public SimplePackage(string fileNamePath)
        {
            m_FileNamePath = fileNamePath;
            m_Archive = new ZipFile(fileNamePath);
        }

        /// <summary>
        /// The headers of the sessions in the package, one per session even where a session has several files.
        /// </summary>
        public IList<SessionHeader> GetSessions()
        {
            Dictionary<Guid, SessionHeader> sessions = new Dictionary<Guid, SessionHeader>();
            foreach (SessionHeader header in GetSessionEntries().Values)
            {
                SessionHeader known;
                // Of several files of one session the latest ending one describes it best.
                if ((sessions.TryGetValue(header.Id, out known) == false) || (header.EndDateTime > known.EndDateTime))
                {
                    sessions[header.Id] = header;
                }
            }

            return new List<SessionHeader>(sessions.Values);
        }

        /// <summary>
        /// Loads a session from all of its files in the package.
        /// </summary>
        /// <returns>The session, or null if the package holds no file of it.</returns>
        public Session GetSession(Guid sessionId)
        {
            SessionCollection sessions = new SessionCollection();
            Session session = null;
            foreach (KeyValuePair<string, SessionHeader> entry in GetSessionEntries())
            {
                if (entry.Value.Id != sessionId)
                {
                    continue;
                }

                // The session reads its files lazily, so each one goes to a temporary file that lives as long as the session.
                FileStream stream = FileSystemTools.GetTempFileStream();
                m_Archive[entry.Key].Extract(stream);
                stream.Position = 0;
                session = sessions.Add(stream, true);
            }

            return session;
        }

        /// <summary>
        /// Removes the session files from the package (saved by <see cref="Save"/>).
        /// </summary>
        public void Clear()
        {
            foreach (string entryName in GetSessionEntries().Keys)
            {
                m_Archive.RemoveEntry(entryName);
            }

            m_SessionEntries.Clear();
        }

        /// <summary>
        /// Writes the package file.
        /// </summary>
        public void Save(ProgressMonitorStack progressMonitors)
        {
            using (ProgressMonitor monitor = progressMonitors.NewMonitor(this, "Saving package", 1))
            {
                m_Archive.Save(m_FileNamePath);
                monitor.Update("Package saved", 1);
            }
        }

        /// <summary>
        /// Closes the package file.
        /// </summary>
        public void Dispose()
        {
            m_Archive.Dispose();
        }

        /// <summary>
        /// Finds the entries that are session files by reading each one's header.
        /// </summary>
        private Dictionary<string, SessionHeader> GetSessionEntries()
        {
            if (m_SessionEntries != null)
            {
                return m_SessionEntries;
            }

            m_SessionEntries = new Dictionary<string, SessionHeader>(StringComparer.OrdinalIgnoreCase);
            foreach (ZipEntry entry in m_Archive.Entries)
            {
                if (entry.IsDirectory)
                {
                    continue;
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    entry.Extract(stream);
                    stream.Position = 0;
                    using (GLFReader reader = new GLFReader(stream))
                    {
                        if (reader.IsSessionStream)
                        {
                            m_SessionEntries.Add(entry.FileName, reader.SessionHeader);
                        }
                    }
                }
            }

            return m_SessionEntries;
        }
    }
}
