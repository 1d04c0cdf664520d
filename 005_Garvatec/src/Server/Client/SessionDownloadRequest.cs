using System;
using System.Globalization;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Represents the request to download a GLF session file from the Server
    /// </summary>
    /// <remarks>You MUST call Dispose on this object as soon as you're done, or you'll leak temporary disk resources.</remarks>
    public class SessionDownloadRequest : WebChannelRequestBase, IDisposable
    {
        /// <summary>
        /// Assigned on each OnProcessRequest and read by GetSessionStream and Dispose. It is null
        /// until the request runs, so Dispose before then deletes nothing.
        /// </summary>
        private string m_TempDestinationFileNamePath;
        private bool m_EnableCompression;
        private readonly object m_Lock = new object();

        /// <summary>
        /// Construct an instance of this request with the specified parameters.
        /// </summary>
        /// <param name="repositoryId">The parent repository for this session.</param>
        /// <param name="sessionId">The specific id of the session to retrieve.</param>
        /// <param name="fileId">The specific file for the session to retrieve, or null if the full session is being retrieved.</param>
        public SessionDownloadRequest(Guid repositoryId, Guid sessionId, Guid? fileId = null)
            : base(true, true)
        {
            RepositoryId = repositoryId;
            SessionId = sessionId;
            FileId = fileId;
            EnableCompression = false;
        }

        /// <summary>
        /// The repository of the session being retrieved.
        /// </summary>
        public Guid RepositoryId
        {
            get;
            private set;
        }

        /// <summary>
        /// The ID of the session being retrieved.
        /// </summary>
        public Guid SessionId
        {
            get;
            private set;
        }

        /// <summary>
        /// The ID of the session file being retrieved, or null to retrieve the full session.
        /// </summary>
        public Guid? FileId
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates if compression should be enabled for retrieval to save download bandwidth. (Default false)
        /// </summary>
        public bool EnableCompression
        {
            get
            {
                lock(m_Lock)
                {
                    return m_EnableCompression;
                }
            }
            set
            {
                lock(m_Lock)
                {
                    m_EnableCompression = value;
                }
            }
        }

        /// <summary>
        /// Opens a stream with read-only access for accessing the downloaded session data.
        /// </summary>
        /// <returns>A Stream with read-only access rights to the contents of the session.</returns>
        /// <remarks>You must dispose of this stream if successful.</remarks>
        public Stream GetSessionStream()
        {
            if (!IsComplete)
            {
                throw new InvalidDataException("The session stream can't be retrieved because it hasn't been completely retrieved from the server.");
            }

            // The file stays on disk until Dispose. Close streams opened here first, because
            // Dispose ignores a failed delete.
            return new FileStream(m_TempDestinationFileNamePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
        
        /// <summary>
        /// Indicates that this request has been completed successfully.
        /// </summary>
        public bool IsComplete
        {
            get;
            private set;
        }

        /// <summary>
        /// Deletes the temporary session file.
        /// </summary>
        public void Dispose()
        {
            //delete our file
            if(String.IsNullOrEmpty(m_TempDestinationFileNamePath) == false)
            {
                try
                {
                    System.IO.File.Delete(m_TempDestinationFileNamePath);
                }
                catch
                {
                    // ignored - yeah, it would be nice to log, but don't want to recurse.
                }
            }
        }

        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            string resourceUri;
            string attemptedDestinationFileName;
            bool enableCompression;

            // The compression flag, temp path and URI are captured together under the lock. That
            // way a concurrent change to EnableCompression cannot pair a .zip URI with a non-.zip
            // download name.
            lock(m_Lock)
            {
                enableCompression = EnableCompression;

                m_TempDestinationFileNamePath = GenerateTemporarySessionFileNamePath();
                resourceUri = GenerateResourceUri();

                // With compression, the download lands at "<path>.zip" and is extracted to the
                // plain path. Without it, the download lands directly on the plain path.
                attemptedDestinationFileName = enableCompression ? m_TempDestinationFileNamePath + ".zip" : m_TempDestinationFileNamePath;
            }

            //delete out destination files if they already exist
            System.IO.File.Delete(attemptedDestinationFileName);
            // Stale files from an earlier request for the same ids are removed first, so an old
            // copy is never read as this result. File.Delete does not throw when a file is absent.
            System.IO.File.Delete(m_TempDestinationFileNamePath);

            //download to our final path, though we may be decompressing it.
            connection.DownloadFile(resourceUri, attemptedDestinationFileName, -1);

            //if our results are a .zip file (we can't tell because we don't control what gets returned - we have to inspect the result
            if(Ionic.Zip.ZipFile.IsZipFile(attemptedDestinationFileName))
            {
                // This branch is chosen by the file's content, not by the requested flag, so a zip
                // is unpacked even when compression was not asked for.
                using(FileStream sourceStream = new FileStream(attemptedDestinationFileName, FileMode.Open, FileAccess.Read, FileShare.None, 1024))
                using(Ionic.Zip.ZipFile archiveFile = Ionic.Zip.ZipFile.Read(sourceStream))
                {
                    // Exactly one entry, the GLF file, is accepted. An empty or multi-entry
                    // archive throws, and IsComplete stays false.
                    if(archiveFile.Entries.Count != 1)
                    {
                        throw new InvalidDataException("The provided zip file didn't have exactly one entry (the GLF File).");
                    }

                    try
                    {
                        // FileMode.Create overwrites the plain path, and FileShare.None keeps
                        // readers out until extraction finishes.
                        using(FileStream destStream = new FileStream(m_TempDestinationFileNamePath, FileMode.Create, FileAccess.Write, FileShare.None, 1024))
                        {
                            Ionic.Zip.ZipEntry entry = archiveFile[0];
                            entry.Extract(destStream);
                            destStream.Flush();
                        }
                    }
                    catch(Ionic.Zip.BadCrcException ex)
                    {
                        // The CRC failure is rewrapped so that callers see InvalidDataException
                        // for every kind of corrupt download.
                        throw new InvalidDataException("The zip entry failed CRC validation.", ex);
                    }
                }

                // Failing to remove the zip only leaks a temp file, so it is logged as a warning
                // and the download still counts as complete.
                try
                {
                    System.IO.File.Delete(attemptedDestinationFileName);
                }
                catch(Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Client", "Unable to delete temporary data file", "While downloading a session the temporary data file couldn't be deleted and will be leaked.\r\nTemp File: {0}", attemptedDestinationFileName);
                }
            }
            else if(enableCompression) //we asked for compression but got an uncompressed file, so rename it
            {
                // Plain data arrived under the .zip name, so it is renamed to the path
                // GetSessionStream opens. Without compression, the file is already there.
                System.IO.File.Move(attemptedDestinationFileName, m_TempDestinationFileNamePath);
            }

            // This is set only after every step succeeds. Any exception leaves it false, and
            // GetSessionStream then refuses to open the file.
            IsComplete = true;
        }

        private string GenerateTemporarySessionFileNamePath()
        {
            string tempFilePath = Path.Combine(Path.GetTempPath(), "Garvatec_Sessions");
            //make sure the base directory exists
            Directory.CreateDirectory(tempFilePath);

            string fileName;

            if(FileId.HasValue)
            {
                fileName = String.Format("{0}_{1}_{2}.glf", SessionId, FileId, RepositoryId);
            }
            else
            {
                fileName = String.Format("{0}_{1}.glf", SessionId, RepositoryId);
            }

            return Path.Combine(tempFilePath, fileName);
        }

        private string GenerateResourceUri()
        {
            string resourceUri;
            string resourceFileName;
            if(FileId.HasValue)
            {
                // The extension follows the compression flag. File requests ask for "<fileId>.zip"
                // or "<fileId>.glf", and full sessions ask for "session.zip" or "session.glf".
                resourceFileName = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", FileId, (EnableCompression ? "zip" : "glf"));
                resourceUri = String.Format(CultureInfo.InvariantCulture, "Sessions/{0}/Files/{1}", SessionId, resourceFileName);
            }
            else
            {
                string filename = (EnableCompression ? "session.zip" : "session.glf");
                resourceUri = String.Format(CultureInfo.InvariantCulture, "Sessions/{0}/{1}", SessionId, filename);
            }

            return resourceUri;
        }
    }
}
