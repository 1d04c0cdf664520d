using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.PostSharp;
using Ionic.Zip;
using Ionic.Zlib;
using Garvatec.Server.Data;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// Represents a temporary session data file that has not yet been published into the repository.
    /// </summary>
    /// <remarks>The methods that act to change the content of this file are thread-safe, but you should externally
    /// synchronize access to prevent multiple client threads, etc. from stepping on each other in an unexpected way.</remarks>
    public class TempSessionDataFile : INotifyPropertyChanged
    {
        /// <summary>
        /// Guards the fields written by the property setters and by Save so that the dirty flag and
        /// the saved snapshot stay consistent.
        /// </summary>
        private readonly object m_Lock = new object();
        
        private readonly TempSessionDataFileManager m_Manager;

        private readonly Guid m_ClientHostId;
        private readonly Guid m_SessionId;
        private readonly Guid? m_FileId;
        private readonly string m_TempDataFilePath;
        private readonly string m_MetaDataFileNamePath;
        private readonly string m_SessionDataFileNamePath;

        private string m_ContentType;
        private int m_FileSize;
        private int m_ValidBytesReceived;
        private string m_ClientIPAddress;
        private DateTimeOffset m_UpdatedDt;
        private bool m_IsDirty;
        private bool m_IsNew;
        /// <summary>
        /// Cached result of the path check; DeleteFiles clears it because it may remove the folder.
        /// </summary>
        private bool m_PathIsUsable; //don't persist this, it will get validated again if the object is reloaded.


        #region Events

        /// <summary>
        /// Notifies clients (including our parent) that this session data file has been removed from the repository
        /// </summary>
        public event EventHandler Removed;

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        /// <remarks>The manager should subscribe to this property so it is aware of new data files.</remarks>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        // This is largely an internal class
        internal TempSessionDataFile(TempSessionDataFileManager manager, string tempDataFilePath, Guid clientHostId, Guid sessionId, Guid? fileId)
        {
            m_Manager = manager;
            
            m_TempDataFilePath = tempDataFilePath; //save this path for local use and recreating if directories get deleted
            
            // Files with a file id are named "sessionId~fileId", and unmarked sessions use the
            // session id alone, so both kinds can share one folder without colliding.
            string localFileNameBase = (fileId.HasValue) ? string.Format("{0}~{1}", sessionId, fileId.Value) : sessionId.ToString();
            m_MetaDataFileNamePath = Path.Combine(tempDataFilePath, localFileNameBase + ".xml"); 
            m_SessionDataFileNamePath = Path.Combine(tempDataFilePath, localFileNameBase + ".glf");

            TempSessionTrackingData existingFileData = null;
            if(File.Exists(m_MetaDataFileNamePath))
            {
                //If a tracking file already exists, load it up and use it to gather tracking data.
                try
                {
                    using (TextReader textReader = new StreamReader(m_MetaDataFileNamePath))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(TempSessionTrackingData));
                        existingFileData = (TempSessionTrackingData)xmlSerializer.Deserialize(textReader);
                    }
                }
                catch(Exception ex)
                {
                    // A metadata file that fails to load is only logged; existingFileData stays
                    // null and the object is treated as new, using the constructor arguments.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to reload existing temporary session data file tracking data from disk", "We will ignore the existing metadata file and create a new one, which will probably cause the transfer to abort & reset.\r\nMetadata File: {0}\r\nException: {1}", m_MetaDataFileNamePath, ex.Message);
                }
            }

            if (existingFileData != null)
            {
                //reconstitute this file
                m_ContentType = existingFileData.ContentType;
                m_FileSize = existingFileData.FileSize;
                // The validated byte count is restored from the saved metadata so the upload can
                // resume where it left off.
                m_ValidBytesReceived = existingFileData.ValidBytesReceived;
                m_ClientHostId = existingFileData.ClientHostId;
                m_SessionId = existingFileData.SessionId;
                m_FileId = existingFileData.FileId;
                m_ClientIPAddress = existingFileData.ClientIPAddress;

                // An empty or missing timestamp leaves UpdatedDt at its default value.
                if (string.IsNullOrEmpty(existingFileData.UpdatedDt) == false)
                {
                    // The stored timestamp must be in the round-trip "o" format written by Save;
                    // any other text throws here, outside the try block, and aborts construction.
                    m_UpdatedDt = DateTimeOffset.ParseExact(existingFileData.UpdatedDt, "o", null);
                }
            }
            else
            {
                //This is a new session data file.
                m_IsNew = true;
                // The ids come from the arguments only when no metadata was loaded; otherwise the
                // stored ids win even if they differ from the ones passed in.
                m_ClientHostId = clientHostId;
                m_SessionId = sessionId;
                m_FileId = fileId;
            }
        }

        //Public properties

        /// <summary>
        /// The GL Sessin Id that this data belongs to
        /// </summary>
        public Guid SessionId
        {
            get { return m_SessionId; }
        }

        /// <summary>
        /// The GL Temporary File Id that this data belongs to.  If this is null it is an unmarked temp session.
        /// </summary>
        public Guid? FileId
        {
            get { return m_FileId; }
        }

        /// <summary>
        /// The IP address this file is coming from (for informational purposes only)
        /// </summary>
        public string ClientIPAddress
        {
            get { return m_ClientIPAddress; }
            set
            {
                bool valueChanged;
                lock (m_Lock)
                {
                    // The lock covers only the field update; the change event is raised outside it
                    // so handlers can't deadlock against this object.
                    valueChanged = Field<string>.SetValue(ref m_ClientIPAddress, value, ref m_IsDirty, null);
                }

                if (valueChanged)
                {
                    OnPropertyChanged("ClientIPAddress");
                }
            }
        }

        /// <summary>
        /// returns the full path to the temporary file as reported by the managing repository.
        /// </summary>
        public string LocalFileNamePath
        {
            get { return m_SessionDataFileNamePath; }
        }

        /// <summary>
        /// The Content Type of the data file
        /// </summary>
        public string ContentType
        {
            get { return m_ContentType; }
            set
            {
                bool valueChanged;
                lock (m_Lock)
                {
                    valueChanged = Field<string>.SetValue(ref m_ContentType, value, ref m_IsDirty, null);
                }

                if (valueChanged)
                {
                    OnPropertyChanged("ContentType");
                }
            }
        }
               
    
        /// <summary>
        /// The total size in bytes of the data file before being uploaded
        /// </summary>
        public int FileSize
        {
            get { return m_FileSize; }
            set
            {
                bool valueChanged;
                lock (m_Lock)
                {
                    valueChanged = Field<int>.SetValue(ref m_FileSize, value, ref m_IsDirty, null);
                }

                if (valueChanged)
                {
                    OnPropertyChanged("FileSize");
                }
            }

        }

        /// <summary>
        /// The total number of bytes that have been validated as correctly and completely received
        /// </summary>
        public int ValidBytesReceived
        {
            get
            {
                return m_ValidBytesReceived;
            }
            set
            {
                bool valueChanged;
                lock (m_Lock)
                {
                    valueChanged = Field<int>.SetValue(ref m_ValidBytesReceived, value, ref m_IsDirty, null);
                }

                if (valueChanged)
                {
                    OnPropertyChanged("ValidBytesReceived");
                }
            }
        }

        /// <summary>
        /// The DateTime of the last Update of the data file
        /// </summary>
        public DateTimeOffset UpdatedDt
        {
            get { return m_UpdatedDt; }
            set
            {
                bool valueChanged;
                lock (m_Lock)
                {
                    valueChanged = Field<DateTimeOffset>.SetValue(ref m_UpdatedDt, value, ref m_IsDirty, null);
                }

                if (valueChanged)
                {
                    OnPropertyChanged("UpdatedDt");
                }
            }
        }

        public Guid ClientHostId
        {
            get { return m_ClientHostId; }
        }


        /// <summary>
        /// Determines if this file is complete transfered
        /// </summary>
        public bool IsComplete
        {
            // Before FileSize is set both values are zero, so a file with no size yet reports as
            // complete.
            get { return (ValidBytesReceived == FileSize); }
        }
 
        /// <summary>
        /// True if the file is still compressed; false if it is a GLF
        /// </summary>
        /// <remarks>
        /// <para>
        /// True if the data file is still compressed.  This is false if the data file is a valid GLF and
        /// thus cannot be compressed.
        /// </para>
        /// <para>
        /// This will throw a <see cref="InvalidOperationException"/> is accessed before the transfer is complete.
        /// </para>
        /// </remarks>
        public bool IsCompressed
        {
            // Opening the file throws if it is not on disk, for example after Remove or Reset.
            get
            {
                //we establish properties here by examining the actual file on disk.
                if(IsComplete == false)
                {
                    throw new InvalidOperationException("It isn't possible to determine if a file is compressed until it is complete.");
                }

                bool result;
                using(FileStream fileStream = new FileStream(this.LocalFileNamePath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
                {
                    // Any complete file that is not recognized as a GLF counts as compressed,
                    // whatever it actually contains.
                    result = (GLFReader.IsGLF(fileStream) == false);
                }
                return result;
            }
        }


        /// <summary>
        /// returns true if this is a new file
        /// </summary>
        public bool IsNew
        {
            get { return m_IsNew; }
        }

        //this ToString is overridden merely to make debugging easier
        public override string ToString()
        {
            return string.Format("Client Id: {0}, Session Id: {1}, File Id: {2}", m_ClientHostId, m_SessionId, m_FileId);
        }

        /// <summary>
        /// Determines if the local file is even currently on disk (this can be false even if the file is saved to the repository)
        /// </summary>
        public bool Exists
        {
            get
            {
                return File.Exists(LocalFileNamePath);
            }
        }
        
        /// <summary>
        /// Checks that the local file path is valid, creates it if it is not, and returns true if it is accessible.  Returns false if a file system issue is preventing using the path.
        /// </summary>
        public bool EnsurePathExists()
        {
            // Only a positive result is cached; a failed check is repeated on every call so the
            // path can recover.
            if (m_PathIsUsable == true)
            {
                return m_PathIsUsable; //it was recently checked and it should be ok.
            }

            //Check to see if the directories already exist and try to create them if they don't
            m_PathIsUsable = PathManager.PathIsUsable(m_TempDataFilePath);

            if (!m_PathIsUsable)
            {
                //The path we want to use is bad - either we cannot create it due to file system permissions or its being used
                //by something else.
                Log.Write(LogMessageSeverity.Error, "Loupe.Server.Session", "Temporary session data file path is not usable, session can't be added to the repository", "Temporary File Path: '{0}'\r\nClient Id: {1}\r\nSession Id: {2}\r\nFile Id: {3}", m_TempDataFilePath, ClientHostId, SessionId, FileId);               
            }

            return m_PathIsUsable;
        }

        /// <summary>
        /// Saves a new or updated file to the repository database and file system
        /// </summary>
        /// <param name="updateUser">The user saving the file (important for auditing purposes).</param>
        public void Save(string updateUser)
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository", "Saving Temporary Session Data File", "Client Id: {0}\r\nSession Id: {1}\r\nFile Id: {2}\r\nFile Size: {3} of {4} total\r\nRepository Path: {5}\r\nUpdate User:{6}", ClientHostId, SessionId, FileId, ValidBytesReceived, FileSize, m_MetaDataFileNamePath, updateUser);

            bool metadataUpdated = false;

            //Save the metadata file first
            lock (m_Lock)
            {
                // Nothing is written when no tracked field has changed since the last save or
                // load.
                if (m_IsDirty)
                {
                    //we do the temporary backing store as xml
                    TempSessionTrackingData trackingData = new TempSessionTrackingData();
                    trackingData.ClientHostId = m_ClientHostId;
                    trackingData.ClientIPAddress = m_ClientIPAddress;
                    trackingData.ContentType = m_ContentType;
                    trackingData.FileSize = m_FileSize;
                    trackingData.SessionId = m_SessionId;
                    trackingData.FileId = m_FileId;
                    // Written with the invariant culture in the round-trip format so the
                    // constructor's ParseExact can read it back.
                    trackingData.UpdatedDt = m_UpdatedDt.ToString("o", System.Globalization.CultureInfo.InvariantCulture);
                    trackingData.ValidBytesReceived = m_ValidBytesReceived;
                    
                    // The metadata file is overwritten in full each time rather than appended.
                    using (TextWriter textWriter = new StreamWriter(m_MetaDataFileNamePath, false))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(TempSessionTrackingData));
                        xmlSerializer.Serialize(textWriter, trackingData);
                    }

                    // Both flags are cleared only after serialization succeeds; if writing throws,
                    // the object stays dirty and can be saved again.
                    m_IsDirty = false;
                    m_IsNew = false;
                    
                    metadataUpdated = true;
                }
            }

            if (metadataUpdated)
            {
                OnPropertyChanged("IsDirty");
            }
        }

        /// <summary>
        /// Removes a temporary data file from the repository
        /// </summary>
        public void Remove()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository", "Removing Temporary Session Data File",
                                    "Client Id: {0}\r\nSession Id: {1}\r\nFile Id: {2}\r\nFile Size: {3} of {4} total\r\nRepository Path: {5}\r\n",
                                    ClientHostId, SessionId, FileId, ValidBytesReceived, FileSize, m_MetaDataFileNamePath);

            DeleteFiles();

            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Temporary Session Data File removed",
                "A temporary session file was removed as requested.\r\nClient Id: {0}\r\nSession Id: {1}\r\nFile Id: {2}\r\n",
                m_ClientHostId, m_SessionId, m_FileId);

            // Clearing the dirty flag stops a later Save from writing the metadata file again
            // after it has been deleted.
            m_IsDirty = false;
            m_IsNew = false;

            OnRemoved();
        }

        /// <summary>
        /// Deletes any previously uploaded data in the repository and starts over with a clean stream, but maintains the metadata
        /// </summary>
        public void Reset()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Repository", "Resetting Temporary Session Data File",
                                    "Client Id: {0}\r\nSession Id: {1}\r\nFile Id: {2}\r\nFile Size: {3} of {4} total\r\nRepository Path: {5}\r\n",
                                    ClientHostId, SessionId, FileId, ValidBytesReceived, FileSize, m_MetaDataFileNamePath);

            DeleteFiles();

            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Temporary Session Data File reset",
                "A temporary session file was reset as requested.\r\nClient Id: {0}\r\nSession Id: {1}\r\nFile Id: {2}\r\n",
                m_ClientHostId, m_SessionId, m_FileId);

            m_ValidBytesReceived = 0;
            m_IsDirty = false;
            // Unlike Remove, this marks the object as new and raises no Removed event, so the
            // manager keeps tracking it.
            m_IsNew = true;
        }

        /// <summary>
        /// Verifies the associated data file agrees in hash value with the provided hash
        /// </summary>
        /// <param name="hash">the hash value to compute</param>
        [GFeature]
        public void VerifyHash(string hash)
        {
            string serverHash = null;

            // FileShare.None blocks other writers while hashing, so the hash matches the bytes on
            // disk at this moment.
            using (FileStream fileStream = new FileStream(this.LocalFileNamePath, FileMode.Open, FileAccess.Read, FileShare.None, 1024))
            {
                try
                {
                    using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
                    {
                        // BitConverter produces uppercase hex pairs joined by dashes, so the
                        // client hash must use the same dashed form to match; only letter case is
                        // ignored.
                        serverHash = BitConverter.ToString(sha1.ComputeHash(fileStream));
                    }
                }
                catch (Exception ex)
                {
                    //I don't want failing to calculate the hash to be fatal - just something we warn about.
                    if (Log.SilentMode == false) //It is worth warning about if it isn't inhibited though.
                    {
                        // A hashing failure leaves serverHash null, so the comparison below still
                        // fails and throws unless the supplied hash is also null.
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Publish", "Unable to calculate hash for session file due to " + ex.GetType() + " exception.", "The upload will proceed but without the hash to check the accuracy of the upload.\r\nException: {0}\r\n{1}\r\n", ex.GetType(), ex.Message);
                    }
                }
            }

            //we don't care about case
            if (string.Equals(hash, serverHash, StringComparison.InvariantCultureIgnoreCase) == false)
            {
                throw new InvalidDataException(string.Format("The server file failed hash verification.\r\nServer hash: {0}\r\nClient hash: {1}\r\n", serverHash, hash));
            }
        }

        /// <summary>
        /// Attempts to understand if a compressed session data file is recognized and it will decompress the file if it is.
        /// </summary>
        [GFeature]
        public void Decompress()
        {
            //This gets dirty as Zlib usage throws a variety of exceptions when it fails to decompile.
            bool isZip = false;

            bool isGzip = false;
            // ContentType must be set before this call; if it is null this line throws
            // NullReferenceException.
            switch (ContentType.ToLowerInvariant())
            {
                case "application/zipfile":
                    isZip = true;
                    break;
                case "application/gzip":
                    isGzip = true;
                    break;
            }

            if (!isZip && !isGzip)
            {
                return; //not a compressed content type, we don't take action.
            }

            //We need to reverse-mangle the filenames Save gave us because it isn't valid until it is decompressed.
            string tempFilename = LocalFileNamePath + ".tmp";
            string remapFilename = LocalFileNamePath + ".recover";

            try
            {
                using (
                    FileStream inputFile = new FileStream(LocalFileNamePath, FileMode.Open, FileAccess.Read,
                                                          FileShare.None, 1024))
                {
                    // we use gzip normally, so that's still the default.
                    if (isZip)
                    {
                        // This is a ZIP-compressed file.  We only support single files for now, so if that's the content, we can extract
                        // the single file inside and expect that it will be a valid GLF.  We don't support recursion deeper than that
                        // to prevent possible problems.
                        try
                        {
                            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Decompressing Session Data",
                                "The provided session data is marked as being a zip file stream, so we'll try to decompress it in the hopes that it will then be a valid data stream.\r\nDetails:\r\n{0}", this);

                            using (
                                ZipFile zipPackage = ZipFile.Read(inputFile))
                            {
                                // Exactly one entry is accepted; an empty archive or one with
                                // several files is rejected rather than guessing which entry holds
                                // the data.
                                if (zipPackage.Entries.Count != 1)
                                {
                                    // We currently only accept a single file in a zip package
                                    throw new InvalidDataException(
                                        "The provided zip file didn't have exactly one entry (the GLF File).");
                                }

                                using (
                                    FileStream outputFile = new FileStream(tempFilename, FileMode.Create,
                                                                            FileAccess.Write, FileShare.None, 1024))
                                {
                                    ZipEntry entry = zipPackage[0];
                                    entry.Extract(outputFile);
                                    outputFile.Flush();
                                }
                            }
                        }
                        catch (BadReadException ex)
                        {
                            //failed to read the zip entry for some reason
                            throw new InvalidDataException("The zip entry failed read validation.", ex);
                        }
                        catch (BadCrcException ex)
                        {
                            //failed crc validation
                            throw new InvalidDataException("The zip entry failed CRC validation.", ex);
                        }

                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Completed Decompressing Session Data",
                            "The data stream was sucessfully unzipped (although the contained data may be anything).\r\nDetails:\r\n{0}", this);
                    }
                    else if (isGzip)
                    {
                        // This is a GZIP-compressed file.  Once we've extracted it, we can just
                        // reverse-mangle the file name we have stored to get back to the original file.
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Decompressing Session Data",
                            "The provided session data is marked as being a GZip stream, so we'll try to decompress it in the hopes that it will then be a valid data stream.\r\nDetails:\r\n{0}", this);

                        using (
                            GZipStream zipStream = new GZipStream(inputFile, CompressionMode.Decompress, true))
                        {
                            using (
                                FileStream outputFile = new FileStream(tempFilename, FileMode.Create,
                                                                        FileAccess.Write, FileShare.None, 1024))
                            {
                                byte[] tempBuffer = new byte[16 * 1024];

                                int lengthRead2;
                                while ((lengthRead2 = zipStream.Read(tempBuffer, 0, tempBuffer.Length)) != 0)
                                {
                                    outputFile.Write(tempBuffer, 0, lengthRead2);
                                }

                                outputFile.Flush();
                            }
                        }

                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Completed Decompressing Session Data",
                            "The data stream was sucessfully unzipped (although the contained data may be anything).\r\nDetails:\r\n{0}", this);
                    }
                }

                // All is well - remove the original file and swap the new one in
                try
                {
                    // Just in case removing the zipfile fails we'll preserve our decompressed data, just in case.
                    File.Move(LocalFileNamePath, remapFilename);

                    File.Move(tempFilename, LocalFileNamePath);

                    // Resetting the content type stops a second Decompress call from trying to
                    // unpack the data again.
                    ContentType = "application/octet-stream";
                }
                catch
                {
                    // Just in case moving the zip file to make way for the new one failed
                    if (File.Exists(remapFilename))
                    {
                        File.Delete(LocalFileNamePath);
                        File.Move(remapFilename, LocalFileNamePath);
                    }

                    throw;
                }

                // In case we finished off without an exception - delete the originial compressed file to
                // make sure we don't leave garbage lying around.
                File.Delete(remapFilename);
            }
            catch
            {
                // Any failure while reading or extracting removes the partial output and rethrows,
                // leaving the original file untouched.
                File.Delete(tempFilename);
                throw; //re-throw the exception - we still want that to get processed
            }
        }       //Decompress

        protected virtual void OnRemoved()
        {
            // Copies the delegate to a local so a handler unsubscribing on another thread can't
            // cause a null call between the check and the invoke.
            EventHandler localRemoved = Removed;

            if (localRemoved != null)
            {
                try
                {
                    localRemoved(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    // Handler exceptions are logged and swallowed so a failing subscriber can't
                    // interrupt Remove.
                    Log.RecordException(0, ex, null, "Loupe.Server.Session", true);
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler localPropertyChange = PropertyChanged;

            if (localPropertyChange != null)
            {
                try
                {
                    localPropertyChange(this, new PropertyChangedEventArgs(propertyName));
                }
                catch (Exception ex)
                {
                    Log.RecordException(0, ex, null, "Loupe.Server.Session", true);
                }
            }
        }

        private void DeleteFiles()
        {
            string pointPath = Path.GetDirectoryName(m_SessionDataFileNamePath);

            // If the folder is already gone there is nothing to delete; m_PathIsUsable stays as it
            // was in that case.
            if (Directory.Exists(pointPath) == false)
            {
                return;                
            }

            if(File.Exists(m_SessionDataFileNamePath))
            {
                try
                {
                    File.Delete(m_SessionDataFileNamePath);
                }
                catch(Exception ex)
                {
                    // A failed delete is logged as a warning and the method goes on, so Remove and
                    // Reset never throw from cleanup.
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to Remove Temporary Session Data File", "While attempting to remove a temporary data tracking file from the repository an exception was thrown; the file will be left on disk.\r\nClient Id: {0}\r\nSession Id: {1}\r\nFile Id: {2}\r\nFile Name Path: {3}\r\nException: {4}", m_ClientHostId, m_SessionId, m_FileId, m_MetaDataFileNamePath, ex.Message);
                }
            }

            try
            {
                // No existence check is needed here, because File.Delete on a missing file does
                // not throw.
                File.Delete(m_MetaDataFileNamePath);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to Remove Temporary Session Tracking File", "While attempting to remove a temporary session tracking file from the repository an exception was thrown; the file will be left on disk.\r\nClient Id: {0}\r\nSession Id: {1}\r\nFile Id: {2}\r\nFile Name Path: {3}\r\nException: {4}", m_ClientHostId, m_SessionId, m_FileId, m_MetaDataFileNamePath, ex.Message);
            }            

            //Now remove the containing directory as well, if it is empty and make sure we clear our path-is-verified flag.
            try
            {
                DirectoryInfo pointDirectory = new DirectoryInfo(pointPath);
                // Only the folder holding this file is removed, and only if no other session's
                // files remain in it.
                if (pointDirectory.GetFiles().Length == 0)
                {
                    //we don't need to cascade this deletion, it should be empty by definition - would have thrown otherwise.
                    DirectoryInfo siteDirectory = pointDirectory.Parent;

                    if (pointDirectory.Exists)
                    {
                        pointDirectory.Delete(true);
                    }

                    //discard any exising directory info for the point directory before we try to use the parent info
                    pointDirectory = null;

                    if (siteDirectory != null && siteDirectory.Exists)
                    {
                        //clear out what we know first - the call above has invalidated the reference.
                        siteDirectory.Refresh();
                        if (siteDirectory.GetDirectories().Length == 0 && siteDirectory.GetFiles().Length == 0)
                        {
                            // Delete without recursion throws if anything appeared meanwhile; the
                            // catch below logs it and leaves the folder in place.
                            siteDirectory.Delete();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to Remove Temporary Session Data File Working Directory", "While attempting to remove a temporary session data file working directory from the repository an exception was thrown; the directory will be left on disk.\r\nClient Id: {0}\r\nSession Id: {1}\r\nFile Id: {2}\r\nPath: {3}\r\nException: {4}", m_ClientHostId, m_SessionId, m_FileId, pointPath, ex.Message);
            }

            // The folder may have been removed, so the next EnsurePathExists must check it again
            // and recreate it.
            m_PathIsUsable = false; //force a refresh on next save.
        }
    }
}
