using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// A repository over a folder of session files, such as the folder the agent writes a product's
    /// sessions to: the files stay where they are, and the index is kept in a working folder of its own.
    /// </summary>
    public class CollectionRepository : RepositoryBase
    {
        private const string LogCategory = "Garvatec.Repository.Collection";
        private const string SessionFileFilter = "*.glf";
        private const string SessionFileExtension = ".glf";

        private readonly object m_FilesLock = new object();
        private readonly string m_Path;

        // The files of each session by file sequence; a long session spans several files.
        private readonly Dictionary<Guid, SortedList<int, string>> m_SessionFiles = new Dictionary<Guid, SortedList<int, string>>();
        private readonly Dictionary<string, Guid> m_FileIds = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
        private string m_WorkingDirectory;

        /// <summary>
        /// Open the folder given as a repository.
        /// </summary>
        /// <param name="caption">The name the folder is shown by.</param>
        /// <param name="path">The folder holding the session files; it names the repository.</param>
        public CollectionRepository(string caption, string path)
            : base(path, true)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");

            m_Path = path;
            Caption = string.IsNullOrEmpty(caption) ? System.IO.Path.GetFileName(path.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)) : caption;
            Description = path;
        }

        /// <summary>
        /// The folder holding the session files.
        /// </summary>
        public string Path
        {
            get { return m_Path; }
        }

        /// <summary>
        /// Delete the session files of the folder, and the folder when nothing else is left in it.
        /// </summary>
        public void Delete()
        {
            List<Guid> sessionIds;
            lock (m_FilesLock)
            {
                sessionIds = m_SessionFiles.Keys.ToList();
            }

            foreach (Guid sessionId in sessionIds)
            {
                OnSessionRemove(sessionId);
            }

            // Files the index never read (being written, or not sessions) are deleted as well.
            if (Directory.Exists(m_Path))
            {
                foreach (string fileNamePath in Directory.GetFiles(m_Path, SessionFileFilter))
                {
                    File.Delete(fileNamePath);
                }

                if (Directory.GetFileSystemEntries(m_Path).Length == 0)
                {
                    Directory.Delete(m_Path);
                }
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool releaseManaged)
        {
            base.Dispose(releaseManaged);

            if (releaseManaged && m_WorkingDirectory != null)
            {
                try
                {
                    Directory.Delete(m_WorkingDirectory, true);
                }
                catch (IOException)
                {
                    // The index may still be held open for a moment; the temporary folder is left behind.
                }
                catch (UnauthorizedAccessException)
                {
                }

                m_WorkingDirectory = null;
            }
        }

        /// <inheritdoc />
        protected override void OnInitialize(out string indexPath)
        {
            // The index only describes the files of the folder, so it is made afresh each time the
            // folder is opened, in a folder of its own.
            m_WorkingDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            Directory.CreateDirectory(m_WorkingDirectory);
            indexPath = m_WorkingDirectory;
        }

        /// <inheritdoc />
        protected override void OnInitialized(string indexPath)
        {
            base.OnInitialized(indexPath);

            if (Directory.Exists(m_Path) == false)
                return;

            foreach (string fileNamePath in Directory.GetFiles(m_Path, SessionFileFilter))
            {
                IndexSessionFile(fileNamePath);
            }
        }

        /// <inheritdoc />
        protected override void OnMergeFile(string fileNamePath, RepositoryFolder destinationFolder)
        {
            string targetFileNamePath = System.IO.Path.Combine(m_Path, System.IO.Path.GetFileName(fileNamePath));
            if (string.Equals(System.IO.Path.GetFullPath(fileNamePath), System.IO.Path.GetFullPath(targetFileNamePath), StringComparison.OrdinalIgnoreCase) == false)
            {
                if (File.Exists(targetFileNamePath))
                {
                    targetFileNamePath = NewSessionFileNamePath();
                }

                File.Copy(fileNamePath, targetFileNamePath);
            }

            IndexSessionFile(targetFileNamePath);
        }

        /// <inheritdoc />
        protected override void OnSessionMerge(Session sourceSession)
        {
            string targetFileNamePath = NewSessionFileNamePath();
            using (FileStream fileStream = new FileStream(targetFileNamePath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                sourceSession.Write(fileStream);
            }

            IndexSessionFile(targetFileNamePath);
        }

        /// <inheritdoc />
        protected override void OnSessionMerge(Stream sourceStream)
        {
            string targetFileNamePath = NewSessionFileNamePath();
            using (FileStream fileStream = new FileStream(targetFileNamePath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                sourceStream.CopyTo(fileStream);
            }

            IndexSessionFile(targetFileNamePath);
        }

        /// <inheritdoc />
        protected override Session OnSessionLoad(Guid sessionId, Guid? fragmentId)
        {
            SessionCollection sessions = new SessionCollection();
            Session session = null;
            foreach (string fileNamePath in GetSessionFiles(sessionId))
            {
                // The agent may still be writing the last file of a running session.
                session = sessions.Add(OpenSessionFile(fileNamePath), true);
            }

            if (session == null)
                throw new FileNotFoundException("No file of the session was found in the folder.", sessionId.ToString());

            return session;
        }

        /// <inheritdoc />
        protected override Stream OnSessionStreamLoad(Guid sessionId)
        {
            IList<string> files = GetSessionFiles(sessionId);
            return (files.Count == 0) ? null : OpenSessionFile(files[files.Count - 1]);
        }

        /// <inheritdoc />
        protected override Stream OnSessionFileStreamLoad(Guid sessionId, Guid fileId)
        {
            foreach (string fileNamePath in GetSessionFiles(sessionId))
            {
                Guid indexedFileId;
                lock (m_FilesLock)
                {
                    m_FileIds.TryGetValue(fileNamePath, out indexedFileId);
                }

                if (indexedFileId == fileId)
                    return OpenSessionFile(fileNamePath);
            }

            return null;
        }

        /// <inheritdoc />
        protected override bool OnSessionRemove(Guid sessionId)
        {
            foreach (string fileNamePath in GetSessionFiles(sessionId))
            {
                File.Delete(fileNamePath);
                lock (m_FilesLock)
                {
                    m_FileIds.Remove(fileNamePath);
                }
            }

            lock (m_FilesLock)
            {
                m_SessionFiles.Remove(sessionId);
            }

            return Index.SessionRemove(sessionId);
        }

        private static FileStream OpenSessionFile(string fileNamePath)
        {
            return new FileStream(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        private string NewSessionFileNamePath()
        {
            Directory.CreateDirectory(m_Path);
            return System.IO.Path.Combine(m_Path, Guid.NewGuid().ToString("N") + SessionFileExtension);
        }

        private IList<string> GetSessionFiles(Guid sessionId)
        {
            lock (m_FilesLock)
            {
                SortedList<int, string> files;
                return m_SessionFiles.TryGetValue(sessionId, out files) ? files.Values.ToList() : new List<string>();
            }
        }

        private void IndexSessionFile(string fileNamePath)
        {
            SessionHeader header;
            try
            {
                header = LocalRepository.LoadSessionHeader(fileNamePath);
            }
            catch (Exception ex)
            {
                // A file that can't be read (still being started, or damaged) is left out.
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, LogCategory, "Unable to read session file",
                    "The file {0} is left out of the repository.\r\nException: {1}", fileNamePath, ex.Message);
                return;
            }

            if (header == null)
                return;

            bool newest;
            lock (m_FilesLock)
            {
                SortedList<int, string> files;
                if (m_SessionFiles.TryGetValue(header.Id, out files) == false)
                {
                    files = new SortedList<int, string>();
                    m_SessionFiles.Add(header.Id, files);
                }

                files[header.FileSequence] = fileNamePath;
                m_FileIds[fileNamePath] = header.FileId;

                // The index describes a session by its latest file, which covers the most of it.
                newest = (files.Keys[files.Count - 1] == header.FileSequence);
            }

            if (newest)
            {
                Index.AddOrUpdateSession(header);
            }
        }
    }
}
