using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Garvatec.Analyst;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Analyst.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// Manages reads and writes of session files to the repository directory
    /// </summary>
    internal class RepositoryFileManager 
    {
        private const int LockWaitSeconds = 60;
        private const int DirectoryLevels = 1;
        private const int DirectoryCharacters = 2;

        private readonly string m_RepositoryPath;

        /// <summary>
        /// Create a new RepositoryFileManager based on the provided repository path
        /// </summary>
        public RepositoryFileManager(string repositoryPath)
        {
            m_RepositoryPath = repositoryPath;
        }

        /// <summary>
        /// Take a relative file name path and convert it to a fully-qualified name
        /// </summary>
        /// <param name="relativeFileNamePath"></param>
        /// <returns></returns>
        public string ConvertToFullyQualifiedFileName(string relativeFileNamePath)
        {
            return Path.Combine(Folder, relativeFileNamePath);
        }

        /// <summary>
        /// Store the indicated session file in the repository. 
        /// </summary>
        /// <remarks>Files are stored by extracting the SessionId from the file stream and then creating a standard-named file in the repository.</remarks>
        /// <param name="fileNamePath">The name/path of the file waiting to be moved to the repository</param>
        /// <param name="isComplete">Whether or not the session is known to be complete</param>
        /// <param name="database">The Garvatec database instance</param>
        /// <param name="transaction">The transaction to use for all database operations.  Cannot be null.</param>
        public void Store(string fileNamePath, bool isComplete, RepositoryRelationalStore database, RepositoryTransaction transaction)
        {
            if (string.IsNullOrWhiteSpace(fileNamePath))
                throw new ArgumentNullException("fileNamePath");
            if (database == null)
                throw new ArgumentNullException("database");
            if (transaction == null)
                throw new ArgumentNullException("transaction");

            SessionHeader sessionHeader = LocalRepository.LoadSessionHeader(fileNamePath);

            // A file is only handled as a fragment when its header both supports fragments and
            // carries file info. Otherwise it replaces the single per-session file, and any
            // earlier non-fragment upload of the same session is overwritten.
            bool isFragment = sessionHeader.SupportsFragments && sessionHeader.HasFileInfo;
            string destinationFileNamePath = GenerateSessionFileNamePath(sessionHeader.Id, (isFragment ? (Guid?)sessionHeader.FileId : null));

            string destinationPath = Path.GetDirectoryName(destinationFileNamePath);

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository.Files",
                      isFragment ?
                        "Storing session fragment file to repository" :
                        "Storing session file to repository",
                      "Source file: {0}\r\nDestination file: {1}\r\nSession Complete: {2}",
                      fileNamePath, destinationFileNamePath, isComplete);

            // ensure that our repository directory exists
            Directory.CreateDirectory(destinationPath);

            //delete our destination file, if it currently exists.
            Win32Helper.SafeDeleteFile(destinationFileNamePath);

            // and move the file to its new home.
            File.Move(fileNamePath, destinationFileNamePath);
            // The length is read after the move so it reflects the file as it now sits in the
            // repository.
            var destinationFile = new FileInfo(destinationFileNamePath);

            // finish by updating the database to better track this session
            database.AddOrUpdateSession(sessionHeader, isComplete, transaction);
            if (isFragment)
                database.AddSessionFragmentFile(sessionHeader.FileId, sessionHeader.Id, sessionHeader.FileSequence, destinationFileNamePath, (int)destinationFile.Length, sessionHeader.FileStartDateTime, sessionHeader.FileEndDateTime, true, transaction);
            else
                database.AddOrUpdateSessionFile(sessionHeader.Id, destinationFileNamePath, destinationFile.Length, transaction);
        }

        /// <summary>
        /// Write the provided session to the repository.
        /// </summary>
        /// <remarks>This overload is used when creating our OWN session repositories (i.e. we're actually writing the file to disk) or when replacing an existing repository</remarks>
        /// <param name="session">The session to store</param>
        /// <param name="isComplete">Whether or not the session is known to be complete</param>
        /// <param name="database">The Garvatec database instance</param>
        /// <param name="transaction">The transaction to use for all database operations.  Cannot be null.</param>
        public void Store(Session session, bool isComplete, RepositoryRelationalStore database, RepositoryTransaction transaction)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (database == null)
                throw new ArgumentNullException("database");
            if (transaction == null)
                throw new ArgumentNullException("transaction");

            string fileNamePath = GenerateSessionFileNamePath(session.Id, null);
            string destinationPath = Path.GetDirectoryName(fileNamePath);
            DirectoryInfo destinationDirectory = Directory.CreateDirectory(destinationPath);

            //delete our destination file, if it currently exists.
            Win32Helper.SafeDeleteFile(fileNamePath);

            //and delete any supplemental files associated with this file. 
            foreach (FileInfo supplementalFile in destinationDirectory.GetFiles(Path.GetFileNameWithoutExtension(fileNamePath) + "*"))
            {
                try
                {
                    supplementalFile.Delete(); 
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Repository.Files", 
                              "Unable to Remove Session Data File", "While attempting to remove a session data file from the repository an exception was thrown; the file will be left on disk.\r\nSession Id: {0}\r\nFile Name Path: {1}\r\nException: {2}",
                              session.Id, supplementalFile.FullName, ex.Message);
                }
            }

            //we have to refresh the directory info to get our current file list.
            destinationDirectory.Refresh();

            int sessionSize;
            using (FileStream outputFile = new FileStream(fileNamePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 1024))
            {
                //create a new file and write it there
                session.Write(outputFile);
                outputFile.Flush();
                // The length is taken after the flush, so it includes everything Write produced.
                // It is cast to int for the session file record.
                sessionSize = (int)outputFile.Length;

                //now read back in the GLF header so we can create our database records.
                using (GLFReader glfReader = new GLFReader(outputFile))
                    database.AddOrUpdateSession(glfReader.SessionHeader, isComplete, transaction);
                database.AddOrUpdateSessionFile(session.Id, fileNamePath, sessionSize, transaction);
            }
        }

        /// <summary>
        /// Merge the input data into a local file, starting at the specified offset
        /// </summary>
        /// <remarks>This overload is used when we're adding more data to existing session since we need to provide our own file and have all the associated file path management.</remarks>
        /// <param name="tempFileManager">The temporary file manager to use</param>
        /// <param name="clientId">The client exporting the session</param>
        /// <param name="sessionId">The id of the session we're adding to.</param>
        /// <param name="fileId">The id of the fragment to add to, if this is a fragmented session file.</param>
        /// <param name="contentType">The content type of the data</param>
        /// <param name="sourceStream">The stream with our new data we're merging in.</param>
        /// <param name="fileSize">The expected total size of the file on the client, in bytes.</param>
        /// <param name="startOffset">The (optional) offset that indicates where to start writing this stream.  If not provided, new data is written from the start of the local file.</param>
        /// <param name="isComplete">Whether or not the session is known to be complete.</param>
        /// <param name="transaction">The prepared database transaction. Cannot be null.</param>
        public TempSessionDataFile MergeTempSessionData(TempSessionDataFileManager tempFileManager, Guid clientId, Guid sessionId, Guid? fileId, string contentType, MemoryStream sourceStream, int fileSize, int startOffset, bool isComplete, RepositoryTransaction transaction)
        {
            if (tempFileManager == null)
                throw new ArgumentNullException("tempFileManager");
            if (string.IsNullOrEmpty(contentType))
                throw new ArgumentNullException("contentType");
            if (sourceStream == null)
                throw new ArgumentNullException("sourceStream");
            if (transaction == null)
                throw new ArgumentNullException("transaction");

            TempSessionDataFile tempFile = tempFileManager.Get(clientId, sessionId, fileId);
            // Locking on the temp file object serializes uploads for the same client, session and
            // file within this process. Cross-process exclusion comes only from the FileShare.None
            // open below.
            lock (tempFile)
            {
                if (tempFile.IsNew)
                {
                    //we don't have this file cached yet
                    if ((isComplete == false) && (fileSize == 0))
                        throw new ArgumentException("No initial file size was provided and the entire file isn't being uploaded in one transaction.", "fileSize");

                    tempFile.FileSize = fileSize;
                    tempFile.ContentType = contentType;
                }
                else
                {
                    //we do have it cached, make sure we're starting where it says we are.
                    if ((fileSize > 0) && (tempFile.FileSize != fileSize) && (startOffset == 0))
                    {
                        //there's been a change in the file size but we're starting from scratch anyway
                        tempFile.Reset();

                        tempFile.FileSize = fileSize;
                        tempFile.ContentType = contentType;
                    }
                }

                // A file that doesn't exist yet can only be started at offset zero. Any other
                // offset would leave a gap of missing bytes before the first chunk.
                if (tempFile.Exists == false)
                {
                    if (startOffset > 0)
                        throw new GarvatecServerException("An attempt was made to start a new temporary session file with a start offset greater than zero, which would lead to missing data.");
                }

                if (tempFile.EnsurePathExists() == false)
                    throw new GarvatecServerException(string.Format("The repository path to store the file in couldn't be used.\r\nPath: {0}", tempFile.LocalFileNamePath));

                using (FileStream tempFileStream = new FileStream(tempFile.LocalFileNamePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    //if we're told to start somewhere in the middle, position there.
                    if (startOffset > tempFileStream.Length)
                        throw new GarvatecServerException("An attempt was made to write to a temporary session file with a start offset greater than the length on disk, which would lead to missing data.");

                    if (startOffset > 0)
                        tempFileStream.Position = startOffset;

                    //wind up merging the input  stream and the file stream
                    FileSystemTools.StreamContentPump(sourceStream, tempFileStream);
                    // The file is cut at the end of the new data, so a resend from an earlier
                    // offset drops any stale bytes that followed. For example, with 500 bytes on
                    // disk, writing 100 bytes at offset 200 leaves a file of 300 bytes.
                    tempFileStream.SetLength(tempFileStream.Position);

                    //update the tracking variables for our new size.
                    tempFile.ValidBytesReceived = (int)tempFileStream.Length;
                    tempFile.UpdatedDt = DateTimeOffset.Now;
                }

                // The save happens inside the lock so the saved state matches the file as written.
                tempFile.Save(transaction.AuditUser);

                //And return our file for the caller to use.
                return tempFile;
            }
        }

        /// <summary>
        /// Read a session from the repository and deserialize it into an in-memory session file
        /// </summary>
        /// <remarks>Files are found in the repository using the standard naming algorithm.</remarks>
        /// <param name="sessionId">The session to read</param>
        /// <param name="fileId">The session file, if this is a fragmented file</param>
        /// <param name="database">The database instance to use for the reads</param>
        /// <returns>A loaded session, or Null if none of the indicated session files can be found on disk</returns>
        public Session Read(Guid sessionId, Guid? fileId, RepositoryRelationalStore database)
        {
            if (sessionId == Guid.Empty)
                throw new ArgumentNullException("sessionId");

            Session session = null;
            List<string> fileNamePaths = new List<string>();
            // The same per-session lock is used by OpenFile and by both remove methods, so a read
            // never sees a file that is halfway through being deleted by them.
            using (InterprocessLock sessionLock = GetLock(sessionId))
            {
                if (fileId != null)
                {
                    string fileNamePath = database.GetSessionFragmentFileNamePath(this, sessionId, fileId.Value);
                    if (string.IsNullOrWhiteSpace(fileNamePath) == false)
                        fileNamePaths.Add(fileNamePath);
                }
                else
                {
                    // When no file id is given, every fragment file listed for the session is
                    // read, in the order the database returns them.
                    using (DataSet fragmentFiles = database.GetSessionFragmentFiles(sessionId))
                    {
                        DataTable fragmentTable = fragmentFiles.Tables[0];
                        DataColumn fragmentIdColumn = fragmentTable.Columns["Session_Fragment_Id"];
                        DataColumn fileNamePathColumn = fragmentTable.Columns["File_Name_Path"];
                        foreach (DataRow fragmentRow in fragmentFiles.Tables[0].Rows)
                        {
                            fileNamePaths.Add((string)fragmentRow[fileNamePathColumn]);
                        }
                    }
                }

                // When there are no fragment rows, the code falls back to the single legacy
                // session file record. Any database exception is logged and ignored. When no
                // legacy file exists, this ends in the FileNotFoundException below rather than a
                // null return.
                if (fileNamePaths.Count == 0)
                {
                    //see if we have it on the server as a legacy session
                    try
                    {
                        string fileNamePath;
                        int deletedSessionCount;
                        database.Database.SessionFileGet(sessionId, out fileNamePath, out deletedSessionCount);
                        fileNamePaths.Add(fileNamePath);
                    }
                    catch (GarvatecDatabaseException garvatecException)
                    {
                        //this is expected unless the file was in the database
                        Log.Write(LogMessageSeverity.Verbose, LogWriteMode.Queued, garvatecException, "Loupe.Server.Repository.Files",
                                  "Checking to see if a legacy session stream exists for a session and recorded a DB exception", "This is to be expected if the session files don't exist.\r\nException: {0}",
                                  garvatecException.Message);
                    }
                }

                //create a temp collection so if there are multiple files, we can just merge and create one big joined session, like what's used to view a fragmented file as a whole session.
                SessionCollection sessions = new SessionCollection();

                if (fileNamePaths.Count == 0)
                {
                    throw new FileNotFoundException(string.Format("No data files are available for session '{0}'.", sessionId));
                }

                foreach (string fileNamePath in fileNamePaths)
                {
                    // Index rows whose files are missing on disk are skipped with a warning. If
                    // every file is missing, the method returns null.
                    if (File.Exists(fileNamePath) == false)
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Repository.Files", "Session fragment not found on disk but listed in index",
                                    "Session ID: {0}\r\nMissing File: '{1}'", sessionId, fileNamePath);
                        continue;
                    }

                    //read in the existing session file so we can deserialize it
                    using (FileStream sessionStream = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
                    {
                        // The whole file is loaded into memory. A file of 2 GB or more cannot fit
                        // in one array, and the length is cast to int.
                        byte[] buffer = new byte[sessionStream.Length];
                        sessionStream.Read(buffer, 0, (int)sessionStream.Length);

                        //build a stream from our buffer
                        MemoryStream memoryStream = new MemoryStream(buffer);
                        //and deserialize the session from that stream
                        session = sessions.Add(memoryStream, true); //it's up to us to close the stream when we're done with the session
                    }
                }

                //return the highest-sequence session -because that has the current end of the data.
                return session;
            }
        }

        /// <summary>
        /// Open the specified session file as a direct on-disk stream for direct reading
        /// </summary>
        /// <remarks>Use Session to do a full read as a session seeking to a specific point in the stream doesn't work with GLF files now that we COULD have indexes in a random part of the file.</remarks>
        /// <param name="sessionId">The session's id</param>
        /// <param name="fileId">The id of the session file (we can have multiple files per session, if for example they've exported twice). So this is sort of like the 'Session Revision'.</param>
        /// <param name="database">The database instance to use for the reads</param>
        /// <returns>A Stream of the on-disk file matching the provided id.  Throws a FileNotFoundException if no such file is recorded.</returns>
        public Stream OpenFile(Guid sessionId, Guid fileId, RepositoryRelationalStore database)
        {
            if (sessionId == Guid.Empty)
                throw new ArgumentNullException("sessionId");
            if (fileId == Guid.Empty)
                throw new ArgumentNullException("fileId");

            Stream outputStream;

            //Note that we don't need an additional transaction because we're just doing a read.
            using (InterprocessLock sessionLock = GetLock(sessionId))
            {
                string fileNamePath = database.GetSessionFragmentFileNamePath(this, sessionId, fileId);
                if (string.IsNullOrEmpty(fileNamePath) == false)
                {
                    // The stream is opened while the lock is held, but the caller gets it after
                    // the lock is released. FileShare.Read only stops other processes from writing
                    // to or deleting the file while the stream stays open.
                    outputStream = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024);
                }
                else
                {
                    throw new FileNotFoundException(string.Format("No file could be found on disk for the session {0} with id {1}.", sessionId, fileId));
                }
            }

            return outputStream;
        }

        /// <summary>
        /// Remove the indicated session from this server and the repository database.
        /// </summary>
        /// <param name="database">The database object to use.  Cannot be null.</param>
        /// <param name="sessionId">The id of the session to remove</param>
        /// <returns>True if the session was removed, False if the session doesn't exist</returns>
        public bool RemoveSession(RepositoryRelationalStore database, Guid sessionId)
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository.Files", "Removing Session", "Session Id: {0}\r\n", sessionId);

            using (InterprocessLock sessionLock = GetLock(sessionId))
            {
                // Fragment files are deleted before the session row, so the fragment rows can
                // still be read to get their paths. Delete errors inside RemoveFile are logged and
                // don't stop the removal.
                using (DataSet fragmentFiles = database.GetSessionFragmentFiles(sessionId))
                {
                    DataTable fragmentTable = fragmentFiles.Tables[0];
                    DataColumn fragmentIdColumn = fragmentTable.Columns["Session_Fragment_Id"];
                    DataColumn fileNamePathColumn = fragmentTable.Columns["File_Name_Path"];
                    foreach (DataRow fragmentRow in fragmentFiles.Tables[0].Rows)
                    {
                        Guid fragmentId = (Guid)fragmentRow[fragmentIdColumn];
                        string fileNamePath = (string)fragmentRow[fileNamePathColumn];
                        RemoveFile(sessionId, fragmentId, fileNamePath);
                    }
                }

                string legacyFileNamePath;
                // The database call hands back the legacy file path so that file can be deleted
                // too. The return value tells whether a session row was actually removed.
                bool rowRemoved = database.RemoveSession(sessionId, out legacyFileNamePath);

                if (string.IsNullOrEmpty(legacyFileNamePath) == false)
                {
                    RemoveFile(sessionId, null, legacyFileNamePath);
                }

                return rowRemoved;
            }
        }

        /// <summary>
        /// Remove the database record and on-disk file for the specified session .NOTE that this does not remove the session record!
        /// </summary>
        /// <param name="database">The database instance to use for the reads</param>
        /// <param name="sessionId">The id of the session</param>
        /// <param name="fileId">The id of the fragment file, if this is a fragmented session (not used for legacy sessions)</param>
        /// <param name="fileNamePath">The OS file name path of the file in question</param>
        public void RemoveSessionDataFile(RepositoryRelationalStore database, Guid sessionId, Guid? fileId, string fileNamePath)
        {
            using (InterprocessLock sessionLock = GetLock(sessionId))
            {
                // A failure to remove the record is logged, and the file delete still goes ahead,
                // so the record and the file can end up out of step.
                try
                {
                    if (fileId != null)
                    {
                        database.RemoveSessionFragmentFile(fileId.Value);
                    }
                    else //remove just the main file record for this session - don't affect the session record itself
                    {
                        database.RemoveSessionFile(sessionId);
                    }
                }
                catch (Exception deleteFileException)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, deleteFileException, "Loupe.Server.Repository.Files",
                              "Unable to Remove Session Data File Record", "While attempting to remove a session data file from the database an exception was thrown;  the record may still exist in the database.\r\nSession Id: {0}\r\nException: {1}",
                              sessionId, deleteFileException.Message);
                }

                //now delete the file itself and any supplemental files associated with it.
                try
                {
                    RemoveFile(sessionId, fileId, fileNamePath);
                }
                catch (Exception deleteFileException)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, deleteFileException, "Loupe.Server.Repository.Files",
                              "Unable to Remove Session Data File", "While attempting to remove a session data file from the repository an exception was thrown; a file may be left on disk.\r\nSession Id: {0}\r\nException: {1}",
                        sessionId, deleteFileException.Message);
                }
            }
        }

        /// <summary>
        /// The absolute path to the folder that holds all of our session files
        /// </summary>
        private string Folder
        {
            get { return m_RepositoryPath; }
        }

        private string GenerateSessionFileNamePath(Guid sessionId, Guid? fileId)
        {
            return Path.Combine(Folder, GenerateRelativeFileNamePath(sessionId, fileId));
        }

        /// <summary>
        /// The absolute path to the repository's temp folder, where we put temporary files while building sessions.
        /// </summary>
        public string TempFilePath
        {
            get { return Path.Combine(Folder, "Temp"); }
        }

        /// <summary>
        /// Generate the path of a session file relative to the repository folder.
        /// </summary>
        private string GenerateRelativeFileNamePath(Guid sessionId, Guid? fileId)
        {
            // The folder name is taken from the session id in "N" format (32 hex digits, no
            // dashes). With DirectoryLevels = 1 and DirectoryCharacters = 2, a session id starting
            // "3f9a..." is stored as "3f\<sessionId>.glf". The substring start moves by 2 per
            // level, so DirectoryCharacters must stay at 2 for levels to line up without overlap
            // or gaps.
            string hashedFileName = sessionId.ToString("N");

            StringBuilder pathBuilder = new StringBuilder(1024);

            // At least one folder level is always produced, even if DirectoryLevels is set to zero
            // or below.
            for (int i = 0; i < Math.Max(DirectoryLevels, 1); i++)
            {
                pathBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0}\\", hashedFileName.Substring(i * 2, DirectoryCharacters));
            }

            // An empty file id is treated the same as no file id, so the file gets the plain
            // session name rather than the "session~file" fragment name.
            if ((fileId != null) && (fileId.Value != Guid.Empty))
                pathBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0}~{1}.{2}", sessionId, fileId.Value, "glf");
            else
                pathBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0}.{1}", sessionId, "glf");

            return pathBuilder.ToString();
        }

        /// <summary>
        /// Get a lock for this repository.
        /// </summary>
        /// <remarks>The lock is critical because we have to ensure that no other process can be messing with one of our repository files</remarks>
        private InterprocessLock GetLock(Guid sessionId)
        {
            // The lock name is scoped to the repository path and the session id, so different
            // sessions never block each other. It waits up to LockWaitSeconds (60 seconds), and a
            // null result is treated as a timeout.
            InterprocessLock repositoryFileLock = InterprocessLockManager.Lock(this, m_RepositoryPath, "File~" + sessionId, LockWaitSeconds, true);

            if (repositoryFileLock == null)
            {
                throw new GarvatecServerException(string.Format("Unable to acquire session lock in time.\r\nThe server lock {0} could not be acquired after {1} seconds.", sessionId, LockWaitSeconds));
            }

            return repositoryFileLock;
        }

        /// <summary>
        /// Remove a single session file by file path and session id.
        /// </summary>
        /// <param name="sessionId">The sessionId</param>
        /// <param name="fragmentId">The fragment id of the session file (used only for display purposes in the logs)</param>
        /// <param name="fileNamePath">The OS path of the file to remove</param>
        private void RemoveFile(Guid sessionId, Guid? fragmentId, string fileNamePath)
        {
            if (fragmentId != null)
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository.Files", "Removing Session Fragment Data File", "Session Id: {0}\r\nFragment Id: {1}\r\nFile: {2}\r\n",
                    sessionId, fragmentId, fileNamePath);
            }
            else
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository.Files", "Removing Session Data File", "Session Id: {0}\r\nFile: {1}\r\n",
                    sessionId, fileNamePath);
            }

            // Stored paths may be absolute. Path.Combine returns the second path unchanged when it
            // is rooted, so both relative and absolute paths work here.
            string fullyQualifiedFileName = ConvertToFullyQualifiedFileName(fileNamePath);

            string sessionPath = Path.GetDirectoryName(fullyQualifiedFileName);
            DirectoryInfo sessionDirectory = new DirectoryInfo(sessionPath);
            bool deletedFiles = false;
            if (sessionDirectory.Exists)
            {
                // The match uses the full file name including its extension, plus "*", so it
                // removes the file and any companion files named after it.
                FileInfo[] sessionFiles = sessionDirectory.GetFiles(Path.GetFileName(fullyQualifiedFileName) + "*");

                foreach (FileInfo sessionFile in sessionFiles)
                {
                    try
                    {
                        sessionFile.Delete();
                        deletedFiles = true;
                    }
                    catch (Exception deleteFileException)
                    {
                        if (fragmentId != null)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, deleteFileException, "Loupe.Server.Repository.Files",
                                      "Unable to Remove Session Fragment Data File", "While attempting to remove a session fragment data file from the repository an exception was thrown; the file will be left on disk.\r\nSession Id: {0}\r\nFragment Id: {1}\r\nFile Name Path: {2}\r\nException: {3}",
                                      sessionId, fragmentId, sessionFile.FullName, deleteFileException.Message);
                        }
                        else
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, deleteFileException, "Loupe.Server.Repository.Files",
                                      "Unable to Remove Session Data File", "While attempting to remove a session data file from the repository an exception was thrown; the file will be left on disk.\r\nSession Id: {0}\r\nFile Name Path: {1}\r\nException: {2}",
                                      sessionId, sessionFile.FullName, deleteFileException.Message);
                        }
                    }
                }
            }

            //finally, if we removed any files, remove the directory if it's now empty.
            if (deletedFiles)
            {
                RemoveEmptyDirectories(sessionDirectory);
            }
        }

        // Don't leave empty directories
        private static void RemoveEmptyDirectories(DirectoryInfo baseDirectory)
        {
            baseDirectory.Refresh();

            try
            {
                // Only files are counted. A directory that holds only subdirectories counts as
                // empty, and then Delete throws because it is non-recursive. That exception is
                // caught and logged below.
                if (baseDirectory.GetFiles().Length == 0)
                {
                    //this directory is empty, scrub it.
                    DirectoryInfo parent = baseDirectory.Parent;

                    baseDirectory.Delete();

                    //if the parent is now empty (this may have been the last one) delete that as well, if it's that simple.
                    if ((parent != null) && (parent.GetFiles().Length == 0))
                        parent.Delete();
                }
            }
            catch (Exception cleanupException)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, cleanupException, "Loupe.Server.Repository.Files",
                          "Unable to Remove Session Data File Directory", "While attempting to remove a session data file directory from the repository an exception was thrown; the directory will be left on disk.\r\nPath: {0}\r\nException: {1}",
                          baseDirectory.FullName, cleanupException.Message);
            }
        }
    }
}
