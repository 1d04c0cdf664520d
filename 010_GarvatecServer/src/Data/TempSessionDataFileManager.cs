using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Server.Data.Internal;
using Garvatec.Monitor;

namespace Garvatec.Server.Data
{
    //Handles keeping track of all active temporary session data files
    public class TempSessionDataFileManager
    {
        private const string TempFilesLogCategory = "Loupe.Server.Repository.Temp Files";

        private readonly RepositoryRelationalStore m_DbManager;
        private readonly RepositoryFileManager m_FileManager;
        private readonly string m_TempDataFilePath;
        private readonly Dictionary<String, TempSessionDataFile> m_ActiveFiles = new Dictionary<string, TempSessionDataFile>();

        private bool m_FilePathTested;
        private bool m_FilePathValid;

        internal TempSessionDataFileManager(RepositoryRelationalStore dbManager, RepositoryFileManager fileManager)
        {
            m_DbManager = dbManager;
            m_FileManager = fileManager;

            m_TempDataFilePath = fileManager.TempFilePath;
            ValidateTempPath();
        }

        //Retrieves a given session data file, creating it if necessary
        public TempSessionDataFile Get(Guid clientHostId, Guid sessionId, Guid? fileId)
        {
            string key = GetKey(clientHostId, sessionId, fileId);

            // The lookup and the insert happen under one lock, so two callers asking for the same
            // key get the same instance.
            lock (m_ActiveFiles)
            {
                TempSessionDataFile file;
                if (!m_ActiveFiles.TryGetValue(key, out file))
                {
                    // The path is checked again before each new file, so a temp folder that
                    // becomes usable later is picked up without a restart.
                    ValidateTempPath();
                    string path = GetTempFilePath(clientHostId);
                    file = new TempSessionDataFile(this, path, clientHostId, sessionId, fileId);

                    m_ActiveFiles.Add(key, file);
                    // The handler drops this entry from the dictionary when the file signals
                    // Removed.
                    file.Removed += DataFile_Removed;
                }

                return file;
            }
        }

        /// <summary>
        /// Removes the specified file from management.  If there are consumers of the file they'll still be able to use it!
        /// </summary>
        public void Remove(Guid clientId, Guid sessionId, Guid? fileId)
        {
            lock (m_ActiveFiles)
            {
                string key = GetKey(clientId, sessionId, fileId);

                TempSessionDataFile file;
                if (m_ActiveFiles.TryGetValue(key, out file))
                {
                    // Remove only tells the file to remove itself; the dictionary entry is dropped
                    // by DataFile_Removed when the file raises Removed.
                    file.Remove();
                }
            }
        }
        private static string GetKey(Guid clientId, Guid sessionId, Guid? fileId)
        {
            // A null fileId gives a two-part key, e.g. "host~session", apart from the three-part
            // "host~session~file" key for a specific file.
            if (fileId.HasValue == false)
            {
                return String.Format("{0}~{1}", clientId, sessionId);
            }

            return String.Format("{0}~{1}~{2}", clientId, sessionId, fileId.Value);
        }

        private string GetTempFilePath(Guid clientHostId)
        {
            // Each client host gets its own subfolder under the temp path, named by its Guid.
            return Path.Combine(m_TempDataFilePath, clientHostId.ToString());
        }

        /// <summary>
        /// Confirm our temporary file path is usable, if we haven't previously tested it.  The path will not be rechecked once confirmed.
        /// WARNING: IF WE DECIDE TO RECHECK IN THE FUTURE BE CAREFUL TO AVOID PROBLEMS DUE TO THE PATH BEING USABLE BUT READ-ONLY.
        /// </summary>
        private void ValidateTempPath()
        {
            // Once the path is found usable it is never checked again; while it is not usable,
            // every call checks again.
            if(m_FilePathTested && m_FilePathValid)
                return; //only need to do it once, we'll remember.

            m_FilePathValid = PathManager.PathIsUsable(m_TempDataFilePath);

            if(m_FilePathValid == false)
            {
                // The first failure is logged as an error and later ones as warnings, so a lasting
                // problem is not logged as an error each time.
                if(m_FilePathTested == false)
                    Log.Write(LogMessageSeverity.Error, TempFilesLogCategory, "Temporary file path is not usable for the repository, no files can be added to the repository", "Temporary File Path: '{0}'", m_TempDataFilePath);
                else
                    Log.Write(LogMessageSeverity.Warning, TempFilesLogCategory, "Temporary file path is still not usable for the repository, no files can be added to the repository", "Temporary File Path: '{0}'", m_TempDataFilePath);
            }
            else if (m_FilePathTested == false)
                Log.Write(LogMessageSeverity.Information, TempFilesLogCategory, "Temporary file path is valid and ready for use", "Temporary File Path: '{0}'", m_TempDataFilePath);
            else
                Log.Write(LogMessageSeverity.Information, TempFilesLogCategory, "Temporary file path is now usable for the repository, files can now be added", "Temporary File Path: '{0}'", m_TempDataFilePath);

            // Set after the logging, because the messages above depend on whether this is the
            // first check.
            m_FilePathTested = true; //We'll never test again.
        }

        // removes data files when they become inactive
        void DataFile_Removed(object sender, EventArgs e)
        {
            lock (m_ActiveFiles)
            {
                var dataFile = (TempSessionDataFile)sender;
                string key = GetKey(dataFile.ClientHostId, dataFile.SessionId, dataFile.FileId);

                TempSessionDataFile currentFile;
                if (m_ActiveFiles.TryGetValue(key, out currentFile))
                {
                    // A newer instance may already hold this key; only the entry for the same
                    // object is removed.
                    if (Object.ReferenceEquals(currentFile, dataFile)) // don't remove if we're a different instance
                        m_ActiveFiles.Remove(key);
                }
            }
        }
    }

    //Represents the persisted metadata of a partial data file based on the structure we have to retrieve from memory
    [XmlType("sessionDataFile")]
    public class TempSessionTrackingData
    {
        [XmlAttribute("clientHostId")]
        public Guid  ClientHostId { get; set; }

        [XmlAttribute("clientIpAddress")]
        public string ClientIPAddress { get; set; }

        [XmlAttribute("sessionId")]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Guid.Empty in the serialized fileId attribute stands for no file id, since a nullable
        /// Guid cannot be an XML attribute.
        /// </summary>
        [XmlIgnore]
        public Guid? FileId { get { return FileIdRaw == Guid.Empty ? (Guid?)null : FileIdRaw; } set { FileIdRaw = (value.HasValue ? value.Value : Guid.Empty); } }
        [XmlAttribute("fileId")]
        public Guid FileIdRaw { get; set; }

        [XmlAttribute("contentType")]
        public string ContentType { get; set; }

        [XmlAttribute("fileSize")]
        public int FileSize { get; set; }

        [XmlAttribute("validBytesReceived")]
        public int ValidBytesReceived { get; set; }

        [XmlAttribute("updatedDt")]
        public string UpdatedDt { get; set; }
    }
}
