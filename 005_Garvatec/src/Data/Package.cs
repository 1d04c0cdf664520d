using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Ionic.Zip;

namespace Garvatec.Data
{
    /// <summary>
    /// A repository in a locally-accessible Garvatec Package file.
    /// </summary>
    public class Package : RepositoryBase
    {
        /// <summary>
        /// Create a repository that will be a package file.
        /// </summary>
        public Package()
            : base(Guid.NewGuid().ToString(), false)
        {
            this.Caption = "New Package";
        }

        /// <summary>
        /// Create a repository of packaged sessions from the specified path
        /// </summary>
        public Package(string fileNamePath)
            : base(fileNamePath, false)
        {
            if (string.IsNullOrEmpty(fileNamePath))
            {
                throw new ArgumentNullException("fileNamePath", "Unable to create package from file because no file was specified.");
            }

            if (!File.Exists(fileNamePath))
            {
                throw new FileNotFoundException("No existing package could be found with the provided file name", fileNamePath);
            }

            m_Archive = new ZipFile(fileNamePath);
            m_FileNamePath = fileNamePath;
            this.Caption = Path.GetFileNameWithoutExtension(m_FileNamePath);
            // The sessions are not read until initialization; opening only keeps the zip archive
            // and the path.
            this.IsDirty = false; //by definition, just opening doesn't make it dirty.
        }

        #region Public Static Classes

        /// <summary>
        /// Check if the specified file path is a package.  Returns true if so, false otherwise.
        /// </summary>
        /// <param name="fileNamePath"></param>
        /// <returns></returns>
        public static bool IsPackage(string fileNamePath)
        {
            return ZipFile.IsZipFile(fileNamePath);
        }

        /// <summary>
        /// Creates an in-memory Package from the loaded GLF file.
        /// </summary>  
        /// <returns>A Package, or Null if the file isn't valid.</returns>
        /// <param name="fileNamePath">The path to the file to open.</param>
        public static Package LoadFileAsPackage(string fileNamePath)
        {
            Package package = null;
            try
            {
                //we're supposed to be able to support opening a GLF file as a package. So if the file name declares a GLF we create a new package and merge this file into it.
                if (string.IsNullOrEmpty(fileNamePath) == false && File.Exists(fileNamePath))
                {
                    if (IsPackage(fileNamePath))
                    {
                        package = new Package(fileNamePath);
                    }
                    else if (GLFReader.IsGLF(fileNamePath))
                    {
                        package = new Package();

                        //we'll do in in a monitor stack so it happens below the covers. We don't care about the sessions.
                        using (ProgressMonitorStack monitors = new ProgressMonitorStack("LoadFileAsPackage Operation"))
                        using (ProgressMonitor monitor = monitors.NewMonitor(null, "Merging GLF File", 0))
                        {
                            package.MergeFile(monitors, fileNamePath);

                            int sessionCount;
                            int totalSize;
                            int folderCount;
                            long totalFolderSize;

                            package.GetStats(out sessionCount, out totalSize, out folderCount, out totalFolderSize);
                            // A file that read as GLF but yields no sessions gives null, the same
                            // result as an invalid file.
                            if (sessionCount <= 0)
                            {
                                //there's nothing in this package, so don't send it back, even if we opened the file.
                                package.Dispose();
                                package = null;
                            }
                        }
                    } //else we'll just through and send null back.
                }
            }
            catch
            {
                // Any failure while opening or merging returns null, after disposing the partly
                // built package.
                if (package != null)
                {
                    package.Dispose(); //clean up after ourselves.
                }
                package = null;
            }

            return package;
        }
        #endregion Public Static Classes

        /// <summary>
        /// The file name and path of this package on disk.
        /// </summary>
        public string FileNamePath { get { return m_FileNamePath; } }

        /// <summary>
        /// Saves this package in place.
        /// </summary>
        public void Save(ProgressMonitorStack progressMonitors)
        {
            if (string.IsNullOrEmpty(m_FileNamePath))
            {
                throw new FileNotFoundException("Unable to save the current package because no path has been set to save to.");
            }

            Save(progressMonitors, m_FileNamePath);
        }
 
        /// <summary>
        /// Saves the current package to disk at the fileNamePath.
        /// </summary>
        public void Save(ProgressMonitorStack progressMonitors, string fileNamePath)
        {
            if (string.IsNullOrEmpty(fileNamePath))
            {
                throw new ArgumentNullException("fileNamePath", "Unable to save the current package because no path has been set to save to.");
            }

            using (Internal.RepositoryMetric repositoryMetric = new Internal.RepositoryMetric(this, "Save", Log.SilentMode == false, "Saving package to '{0}'\r\nPackage Temporary Path: '{1}'", "Finished saving package to '{0}'\r\nPackage Temporary Path: '{1}'", new object[] { fileNamePath, this.Index.DatabasePath }))
            {
                FileSystemTools.EnsurePathExists(fileNamePath);
                lock (this.SessionWriterLock)
                {
                    this.EnsureInitialized();
                    const int currentSavePhases = 3;
                    // The phase count is the index, the disk write and one phase per staged
                    // session, plus one more. With 2 staged sessions it is 3 + 2 = 5, while the
                    // updates below reach only 4.
                    int savePhasesRemaining = currentSavePhases + m_TempSessionCache.Count;
                    int savePhase = 1;

                    // Add the saving progress monitor
                    using (ProgressMonitor savingMonitor = progressMonitors.NewMonitor(this, "Saving Package", savePhasesRemaining))
                    {
                        // A new package has no archive yet, so any file already at the target path
                        // is deleted before an empty archive is created there.
                        if (m_Archive == null)
                        {
                            File.Delete(fileNamePath);
                            m_Archive = new ZipFile(fileNamePath);
                        }

                        // Update the index
                        savingMonitor.Update("Saving Package Index", savePhase++);
                        // The index is written from a copy, so the archive entry does not depend
                        // on the live index file that stays open in the temporary working
                        // directory.
                        m_Archive.UpdateEntry("Index.vdb4", Index.Copy());

                        // A package opened with only the older index format gets that entry
                        // dropped once the new index entry has been written, so the saved file
                        // holds exactly one index.
                        if (m_LegacyIndexPresent)
                        {
                            m_Archive.RemoveEntry("Index.vdb3");
                            m_LegacyIndexPresent = false;
                        }

                        // And place all temporary staged files into the zip archive
                        int recent = 1;
                        Dictionary<Guid, string> unsavedSessions = new Dictionary<Guid, string>();
                        foreach (KeyValuePair<Guid, string> entry in m_TempSessionCache)
                        {
                            Guid sessionId = entry.Key;
                            string cacheFile = entry.Value;

                            savingMonitor.Update(string.Format(CultureInfo.CurrentCulture, "Saving New Session {0} of {1} into Package", recent++, m_TempSessionCache.Count), savePhase++);

                            // A staged file that cannot be opened is logged and skipped; the save
                            // still goes ahead without that session.
                            Stream dataStream = Win32Helper.OpenFileStream(cacheFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                            if (dataStream == null)
                            {
                                unsavedSessions[sessionId] = cacheFile;
                                if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Warning, "Loupe.Repository.Package", "New session in package could not be opened from cache", "The session {0} could not be opened from its cache location and can not be added to the archive to be saved.", sessionId);
                                }
                            }
                            else
                            {
                                dataStream.Position = 0; //go back to the beginning of the stream.
                                m_Archive.UpdateEntry(GenerateSessionFileName(sessionId), dataStream);
                            }
                        }

                        // And finally write the package file
                        savingMonitor.Update("Saving Package File to Disk", savePhase++);
                        // The archive is saved, disposed and reopened so that later loads read the
                        // entries from the file just written rather than from the staged streams.
                        m_Archive.Save(fileNamePath);
                        m_Archive.Dispose();
                        m_Archive = new ZipFile(fileNamePath);
                        this.IsDirty = unsavedSessions.Count > 0;

                        // Clear away all of our temp files
                        foreach(KeyValuePair<Guid, string> fileToDelete in m_TempSessionCache)
                        {
                            if (unsavedSessions.ContainsKey(fileToDelete.Key))
                            {
                                continue;
                            }
                            try
                            {
                                File.Delete(fileToDelete.Value);
                            }
                            catch
                            {}
                        }
                        // After clearing, every saved session is served from the archive; sessions
                        // that could not be saved stay staged for the next save.
                        m_TempSessionCache.Clear();
                        foreach (KeyValuePair<Guid, string> unsaved in unsavedSessions)
                        {
                            m_TempSessionCache[unsaved.Key] = unsaved.Value;
                        }
                        m_FileNamePath = fileNamePath; // Update the path in case it changed.
                    }
                    // Waiters on the session writer lock are woken once the package and its cache
                    // are consistent again.
                    System.Threading.Monitor.PulseAll(this.SessionWriterLock);
                }
            }
        }
        /// <summary>
        /// Overridden to ensure the temporary working directory is deleted when the gallery is disposed.
        /// </summary>
        /// <param name="releaseManaged"></param>
        protected override void Dispose(bool releaseManaged)
        {
            base.Dispose(releaseManaged);
            // The flag makes repeated Dispose calls harmless; the archive and the working
            // directory are released only once.
            if (m_Disposed == false)
            {
                m_Disposed = true;
                if (releaseManaged == true)
                {
                    if (m_Archive != null)
                    {
                        m_Archive.Dispose();
                        m_Archive = null;
                    }

                    //delete our working directory.
                    if (string.IsNullOrEmpty(m_TemporaryWorkingDirectory) == false)
                    {
                        if (Directory.Exists(m_TemporaryWorkingDirectory))
                        {
                            try
                            {
                                Directory.Delete(m_TemporaryWorkingDirectory, true);
                            }
                            catch (Exception ex)
                            {
                                if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Package", "Unable to Delete Package Temporary Directory", "Unable to delete the temporary working directory '{0}'. This means we'll use more disk space than we should but otherwise should not impact the application.", m_TemporaryWorkingDirectory);
                                }
                            }
                        }
                        else if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Warning, "Loupe.Repository.Package", "Package Temporary Directory already deleted", "The temporary working directory '{0}' does not exist when trying to dispose of it.  This is unexpected, but not generally a problem unless the detection is in error.", m_TemporaryWorkingDirectory);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Provides the index content of the package, and that Index path, when last initialized.
        /// </summary>
        /// <param name="indexPath">The location of the index file.</param>
        protected override void OnInitialize(out string indexPath)
        {
            // The index path is also used as the working directory. The index is extracted into
            // it, and staged session copies are created inside it, so deleting the directory on
            // dispose removes both.
            indexPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            m_TemporaryWorkingDirectory = indexPath;
            Directory.CreateDirectory(m_TemporaryWorkingDirectory);

            if (m_Archive == null)
            {
                //then it must be a new package.
                if (Log.SilentMode == false)
                {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Package", "Creating new package.");
                }
            }
            else //open the existing package.
            {
                if (Log.SilentMode == false)
                {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Package", "Loading package file", "File name: {0}", m_FileNamePath);
                }

                //first load up the index.
                ZipEntry entry = m_Archive["Index.vdb4"];

                // The current index format is preferred. The older format is used only when the
                // current one is absent, and it is flagged so that the next save can replace it.
                if (entry != null)
                {
                    entry.Extract(indexPath);
                }
                else
                {
                    entry = m_Archive["Index.vdb3"];
                    if (entry != null)
                    {
                        if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Package", "Package uses legacy database file, will be upgraded.");
                        }
                        
                        entry.Extract(indexPath);
                        m_LegacyIndexPresent = true;
                    }
                    else
                    {
                        // With neither index entry present, the archive may still hold sessions
                        // without an index. That check waits for OnInitialized, because adding
                        // sessions needs an initialized index.
                        m_CheckForSimplePackage = true; //check for simple package files once we're initialized; this is a subset of a package with no index.
                    }
                }
            }
        }

        /// <summary>
        /// Checks for simple package files and imports them as needed. (we can get here due to corrupted or out of date package files)
        /// </summary>
        protected override void OnInitialized(string indexPath)
        {
            base.OnInitialized(indexPath);

            if (m_CheckForSimplePackage)
            {
                //see if this package contains a 'simple package' - which can happen if the index is deleted or corrupted.
                if (Log.SilentMode == false)
                {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Package", "Checking if this is a simple package we need to upgrade");
                }

                bool didUpgrade = false;

                using (SimplePackage simplePackage = new SimplePackage(m_FileNamePath))
                {
                    IList<SessionHeader> sessionList = simplePackage.GetSessions();
                    if (sessionList.Count > 0)
                    {
                        //we need to move them over - first get rid of our reference to and lock on the zip file.
                        m_Archive.Dispose();
                        m_Archive = null;

                        if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Package", "File is a simple package with one or more session fragments", "Sessions Found: {0}\r\nWe will attempt to import these back into the package to get them fully registered with the index.", sessionList.Count);
                        }
                
                        foreach (SessionHeader header in sessionList)
                        {
                            try
                            {
                                // Sessions are imported one at a time; one that fails is logged
                                // and lost, and the rest are still imported.
                                AddSession(simplePackage.GetSession(header.Id));
                            }
                            catch (Exception ex)
                            {
                                if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Package", "Unable to import session from simple package", "While moviong the session from the simple package area to the normal package content an exception was thrown.  The session will likely be lost.\r\nException: {0}", ex.Message);
                                }
                            }
                        }

                        // Now dump the simple package out
                        simplePackage.Clear();
                        using (ProgressMonitorStack monitors = new ProgressMonitorStack("Saving Package"))
                        {
                            simplePackage.Save(monitors);
                        }
                        didUpgrade = true;
                    }
                }

                // After the upgrade the archive is reopened and saved at once, so the index
                // written into the file refers to the imported sessions.
                if (didUpgrade)
                {
                    //re-open the package and trigger a save so the index contains references to the sessions we just added.
                    m_Archive = new ZipFile(m_FileNamePath);

                    using (ProgressMonitorStack monitors = new ProgressMonitorStack("Saving Package"))
                    {
                        Save(monitors);
                    }
                }
            }
        }

        /// <summary>
        /// Perform the content-type specialized merge operation to merge the specified file into this repository collection.
        /// </summary>
        /// <param name="fileNamePath"></param>
        /// <param name="destinationFolder"></param>
        protected override void OnMergeFile(string fileNamePath, RepositoryFolder destinationFolder)
        {
            bool isReal = false;
            if (Log.SilentMode == false)
            {
                Log.Write(LogMessageSeverity.Information, "Loupe.Repository.Package", "Merging file into this package.", "Package file: {0}\r\nMerging file: {1}", m_FileNamePath, fileNamePath);
            }
            using (FileStream fileStream = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (GLFReader glfReader = new GLFReader(fileStream))
                {
                    if (glfReader.IsSessionStream) //it's a session
                    {
                        if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Package", "File is session file, attempting to load");
                        }

                        Guid sessionId = glfReader.SessionHeader.Id;
                        SessionHeader sessionHeader = glfReader.SessionHeader;

                        DateTimeOffset currentEndTime;
                        // A session that is already known is replaced only when the incoming copy
                        // ends later. An equal or earlier end time leaves the existing entry
                        // untouched.
                        if (this.SessionEndTime(sessionId, out currentEndTime)) //then we already know about it
                        {
                            if (sessionHeader.EndDateTime > currentEndTime) 
                            {
                                //then we want to integrate this version - it represents finished contents.
                                string tempFileName = Path.Combine(m_TemporaryWorkingDirectory, Path.GetRandomFileName());
                                File.Copy(fileNamePath, tempFileName);

                                //replace it in the cache, removing the file if it still exists.
                                string existingSessionFile;
                                // Only the staged file from an earlier unsaved merge is removed
                                // here; a copy already inside the archive is overwritten when the
                                // next save updates that entry.
                                if (m_TempSessionCache.TryGetValue(sessionId, out existingSessionFile) == true)
                                {
                                    try
                                    {
                                        File.Delete(existingSessionFile);
                                    }
                                    catch
                                    {}
                                }
                                m_TempSessionCache[sessionId] = tempFileName;

                                //and update our index, which also gets saved in the package.
                                this.Index.UpdateSessionFromHeader(sessionHeader);

                                this.IsDirty = true;
                            }
                            else //it's already there.
                            {
                                if (Log.SilentMode == false)
                                {
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Package", "File already exists in package, skipping.");
                                }
                            }
                        }
                        else //it's totally new - and we've got it open.
                        {
                            string tempFileName = Path.Combine(m_TemporaryWorkingDirectory, Path.GetRandomFileName());
                            File.Copy(fileNamePath, tempFileName);
                            m_TempSessionCache[sessionId] = tempFileName;

                            this.Index.AddOrUpdateSession(sessionHeader);
                            this.IsDirty = true;
                        }

                        // The folder link is added only once per folder and session, but any named
                        // folder marks the package dirty, even when the session was skipped.
                        if (destinationFolder != null)
                        {
                            if (this.Index.FolderSessionExists(destinationFolder.Id, sessionId) == false)
                            {
                                this.Index.AddFolderSession(Guid.NewGuid(), destinationFolder.Id, sessionId);
                            }
                            this.IsDirty = true;
                        }
                    }
                    else
                    {
                        // The flag defers the package merge until the file stream and reader are
                        // closed, so the same file can be opened again as a zip archive.
                        isReal = true;
                    }
                }
            }
            if (isReal)
            {
                if (Log.SilentMode == false)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Package", "File is not session file, will attempt to open as package.", "File: {0}", fileNamePath);
                }
                if (IsPackage(fileNamePath))
                {
                    Package mergePackage = new Package(fileNamePath);
                    // The merged package is registered only for the copy and is always
                    // unregistered afterwards, even if the copy throws.
                    RepositoryManager.Repositories.Add(mergePackage);
                    try
                    {
                        RepositoryCopyLink sourceLink = mergePackage.CreateCopyLink();
                        CopyLink(null, sourceLink, destinationFolder);
                    }
                    finally
                    {
                        RepositoryManager.Repositories.Remove(mergePackage);
                    }
                }                
            }
        }

        /// <summary>
        /// Perform the content-type specialized merge operation to merge the live in-process session into this repository collection.
        /// </summary>
        /// <param name="sourceSession"></param>
        protected override void OnSessionMerge(Session sourceSession)
        {
            //This case actually comes down to a file merge, we just get the file first by serializing the in-memory session out to a temp file.
            string tempFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // CreateNew fails rather than overwrite if the random name already exists.
            FileStream tempFileStream = new FileStream(tempFileName, FileMode.CreateNew, FileAccess.Write);

            try
            {
                sourceSession.Write(tempFileStream);
                tempFileStream.Flush();
                // The stream is closed before the merge because OnMergeFile opens the same file
                // again by name.
                tempFileStream.Close();

                OnMergeFile(tempFileName, null);
            }
            finally
            {
                tempFileStream.Dispose();
                if (File.Exists(tempFileName))
                {
                    try
                    {
                        File.Delete(tempFileName);
                    }
                    catch
                    {
                        //don't worry if we got the session and didn't complete - we're failing already, don't make it worse.
                    }
                }
            }
        }

        /// <summary>
        /// Perform the content-type specialized merge operation to merge the provided stream data into this repository collection.
        /// </summary>
        /// <remarks>The SessionStreamStore implements its own optimized merge logic for streams which avoids copy operations, but other
        /// repository types fall back to handling this stream request by using either their OnMergeFile or OnSessionMerge logic</remarks>
        /// <param name="sourceStream"></param>
        protected override void OnSessionMerge(Stream sourceStream)
        {
            using (GLFReader glfReader = new GLFReader(sourceStream))
            {
                if (glfReader.IsSessionStream == false)
                {
                    throw new GarvatecException("The data stream provided is not a valid session data stream.");
                }

                if (Log.SilentMode == false)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Package", "Stream is session file, attempting to load");
                }

                Guid sessionId = glfReader.SessionHeader.Id;
                SessionHeader sessionHeader = glfReader.SessionHeader;

                DateTimeOffset currentEndTime;  //reflects when these were last merged, if they were
                // A session counts as known only when it exists and has an end time. Otherwise the
                // stream is staged as a new session.
                if (this.SessionExists(sessionId) && this.SessionEndTime(sessionId, out currentEndTime)) //then we already know about it
                {
                    if (sessionHeader.EndDateTime > currentEndTime)
                    {
                        //then we want to integrate this version - it represents finished contents.
                        if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Package", "Replacing older version of the same session with new contents");
                        }

                        //write it out as a temporary file
                        string tempFileName = Path.Combine(m_TemporaryWorkingDirectory, Path.GetRandomFileName());
                        using (FileStream fileStream = new FileStream(tempFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                        {
                            // The stream is copied from the reader's current position. The flag
                            // passed to the copy is not explained by this code.
                            FileSystemTools.StreamContentCopy(sourceStream, fileStream, true);
                        }

                        //replace it if it already existed in the cache, removing the old temp file.
                        string existingSessionFile;
                        if (m_TempSessionCache.TryGetValue(sessionId, out existingSessionFile) == true)
                        {
                            try
                            {
                                File.Delete(existingSessionFile);
                            }
                            catch
                            {}
                        }
                        m_TempSessionCache[sessionId] = tempFileName;

                        //and update our index, which also gets saved in the package.
                        this.Index.UpdateSessionFromHeader(sessionHeader);

                        this.IsDirty = true;
                    }
                    else //it's already there.
                    {
                        if (Log.SilentMode == false)
                        {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Package", "File already exists in package, skipping.");
                        }
                    }
                }
                else //it's totally new - and we've got it open.
                {
                    //write it out as a temporary file
                    string tempFileName = Path.Combine(m_TemporaryWorkingDirectory, Path.GetRandomFileName());
                    using (FileStream fileStream = new FileStream(tempFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                    {
                        FileSystemTools.StreamContentCopy(sourceStream, fileStream, true);
                    }
                    m_TempSessionCache[sessionId] = tempFileName;

                    this.Index.AddOrUpdateSession(sessionHeader);
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Perform the content-type specialized load operation on the provided repository data.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fragmentId"></param>
        protected override Session OnSessionLoad(Guid sessionId, Guid? fragmentId)
        {
            //first, we need our file. Maybe it's in the cache of new sessions?
            FileStream tempSessionFile;
            string tempSessionFileName;
            // An unsaved staged copy takes priority over any older entry in the archive, so a
            // reload shows the latest merged version.
            if (m_TempSessionCache.TryGetValue(sessionId, out tempSessionFileName))
            {
                //we'll just put this in the cache again, since we're a cache and will reload it.
                tempSessionFile = new FileStream(tempSessionFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            else
            {
                //then we've got to get it from that zip file.
                string archivedSessionName = GenerateSessionFileName(sessionId);
                // The archive entry is used without a null check, so a session that is neither
                // staged nor archived fails when it is extracted.
                ZipEntry sessionFileEntry = m_Archive[archivedSessionName];

                //and copy it out to our working directory.
                tempSessionFile = FileSystemTools.GetTempFileStream();
                // The extracted data goes to a separate temporary stream so the archive entry
                // itself is never handed out.
                sessionFileEntry.Extract(tempSessionFile);
                tempSessionFile.Position = 0;
                // We don't wait until it's upgraded or scoured or de-encrypted or anything because we are a read-only cache; we want to keep this
                // exactly as it is until something asks for an updated version
            }

            //now use our session collection to open it.
            SessionCollection sessionCollection = new SessionCollection();
            Session mainSession = sessionCollection.Add(tempSessionFile, true);

            return mainSession;
        }

        /// <summary>
        /// Perform the content-type specialized load operation on the provided repository data.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        protected override Stream OnSessionStreamLoad(Guid sessionId)
        {
            Stream tempSessionFileStream;
            string tempSessionFileName;

            if (m_TempSessionCache.TryGetValue(sessionId, out tempSessionFileName))
            {
                // The staged file is opened with ReadWrite sharing. It can come back null, and
                // that null is logged and returned to the caller.
                tempSessionFileStream = Win32Helper.OpenFileStream(tempSessionFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                if (tempSessionFileStream == null && Log.SilentMode == false)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Repository.Package", "Unsaved Session in package could not be accessed", "When loading a session stream for a recently-added session ({0}) in package \"{1}\"The temporary file for the session could not be opened.\r\n", sessionId, this.Name);
                }
            }
            else
            {
                //then we've got to get it from that zip file.
                tempSessionFileStream = FileSystemTools.GetTempFileStream();

                string archivedSessionName = GenerateSessionFileName(sessionId);
                ZipEntry sessionFileEntry = m_Archive[archivedSessionName];
                sessionFileEntry.Extract(tempSessionFileStream);
                // We don't wait until it's upgraded or scoured or de-encrypted or anything because we are a read-only cache; we want to keep this
                // exactly as it is until something asks for an updated version
            }

            return tempSessionFileStream;
        }

        /// <summary>
        /// Perform the content-type specialized load operation on the provided repository data.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fileId"></param>
        /// <returns></returns>
        protected override Stream OnSessionFileStreamLoad(Guid sessionId, Guid fileId)
        {
            throw new NotImplementedException("Packages to not support file streams");
        }

        /// <summary>
        /// Perform the content-type specialized remove operation on the provided session within this repository.
        /// </summary>
        /// <param name="sessionId"></param>
        protected override bool OnSessionRemove(Guid sessionId)
        {
            string archivedSessionName = GenerateSessionFileName(sessionId);
            
            // The session is removed from the index, the archive and the staging cache, whatever
            // the index result. Only a removal from the index marks the package dirty.
            bool result = this.Index.SessionRemove(sessionId);

            //make sure we are still around, and have an archive.
            if (m_Archive != null)
            {
                m_Archive.RemoveEntry(archivedSessionName);
            }

            string tempSessionFileName;
            if (m_TempSessionCache.TryGetValue(sessionId, out tempSessionFileName))
            {
                m_TempSessionCache.Remove(sessionId);
                try
                {
                    File.Delete(tempSessionFileName);
                }
                catch
                {}
            }

            if (result == true)
            {
                this.IsDirty = true;
            }

            return result;
        }

        private static string GenerateSessionFileName(Guid sessionId)
        {
            // The archive entry name is the session id followed by the "glp" extension. The
            // invariant culture keeps the name the same on every machine.
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", sessionId, "glp");
        }
        private ZipFile m_Archive;
        private bool m_LegacyIndexPresent;
        private string m_FileNamePath;
        private string m_TemporaryWorkingDirectory;
        private volatile bool m_Disposed;
        private bool m_CheckForSimplePackage;
        private readonly Dictionary<Guid, string> m_TempSessionCache = new Dictionary<Guid, string>();
    }
}
