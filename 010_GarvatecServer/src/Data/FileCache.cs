using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Server.Web;
using Garvatec.Monitor;
using Ionic.Zip;
using Ionic.Zlib;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// A simple cache of files, gzipped on demand as needed for downloads.
    /// </summary>
    [DebuggerDisplay("{TempDirectory} Compression: {ContentCompression}")]
    public class FileCache
    {
        private readonly object m_Lock = new object();
        private readonly string m_TempDirectory;
        private readonly ContentCompression m_Compression;
        private readonly Dictionary<string, CacheTrackingItem> m_CachedFiles = new Dictionary<string, CacheTrackingItem>(StringComparer.OrdinalIgnoreCase);
        private readonly DisposableList<CacheTrackingItem> m_ExpiredFiles = new DisposableList<CacheTrackingItem>();
        
        private long m_MaxCachedBytes;
        private int m_MinAgeSeconds;
        private int m_MaxAgeSeconds;


        /// <summary>
        /// Construct a new FileCache to use for the rest of this server's life.
        /// </summary>
        /// <param name="workingDirectory">The working directory to use to cache files in</param>
        /// <param name="compression">The compression to perform on files</param>
        /// <param name="maxSizeMB">Maximum cache size to maintain (in MB)</param>
        /// <param name="minAgeSeconds">Minimum age to permit caching. Less than this causes direct compression.</param>
        /// <param name="maxAgeSeconds">Maximum time to keep cached entries</param>
        public FileCache(string workingDirectory, ContentCompression compression, int maxSizeMB, int minAgeSeconds, int maxAgeSeconds)
        {
            m_TempDirectory = workingDirectory;
            m_Compression = compression;
            
            // Multiplying by a long keeps large sizes from overflowing int: 3000 MB gives
            // 3,145,728,000 bytes, above int.MaxValue. Zero or less turns the size limit off in
            // Prune.
            m_MaxCachedBytes = maxSizeMB * 1024L * 1024;
            m_MinAgeSeconds = minAgeSeconds;
            m_MaxAgeSeconds = maxAgeSeconds;
            
            // Files already in the directory are not tracked by this instance, so the whole
            // directory is wiped at startup; a failed delete is only logged.
            ClearCacheFiles();
        }
        
        /// <summary>
        /// The directory we're using to cache file replacements.
        /// </summary>
        internal string TempDirectory
        {
            get
            {
                return m_TempDirectory;
            }
        }
        
        /// <summary>
        /// Gets whether we're configured to compress content in addition to caching.
        /// </summary>
        /// <value>The content compression method or ContentCompression.None if there is none.</value>
        public ContentCompression ContentCompression
        {
            get
            {
                return m_Compression;
            }
        }

        /// <summary>
        /// Gets the file name and path for the previously cached file
        /// </summary>
        public string this[string sourceFileNamePath]
        {
            get
            {
                CacheTrackingItem item;

                lock (m_Lock)
                {
                    if (m_CachedFiles.TryGetValue(sourceFileNamePath, out item))
                    {
                        // A source whose timestamp or length changed is expired and rebuilt. The
                        // old file stays on disk until Prune finds it unused.
                        if (!item.IsCurrent)
                        {
                            ExpireCachedFile(item);
                            item = null;
                        }
                    }

                    if (item == null)
                    {
                        // Building the copy reads and compresses the whole source while holding
                        // the lock, so other lookups wait. If the source can't be read the
                        // constructor throws and nothing is added.
                        item = new CacheTrackingItem(sourceFileNamePath, m_TempDirectory, m_Compression);

                        //and track this new item!
                        m_CachedFiles.Add(sourceFileNamePath, item);

                    }

                    // Refreshing the access time here is what keeps a file out of age and size
                    // pruning.
                    item.UpdateAccess();
                }

                return item.CacheFileNamePath;
            }
            // The assigned value is never used. Setting only expires any current entry, so the
            // next get builds a new one.
            set
            {
                //We don't support explicitly setting cache keys, that's just foolish. 
                // If for some reason we try this, we expire the old value so we'll 
                // at least not break things. New values will be lined up next time 
                // the key value is requested.
                CacheTrackingItem item;
                lock (m_Lock)
                {
                    if (m_CachedFiles.TryGetValue(sourceFileNamePath, out item))
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Server.File Cache", "Clearing existing cached file due to request",
                            "Cache Key: {0}\r\nFile: {1}New Value: {2} (ignored)", sourceFileNamePath, item.CacheFileNamePath, value);
                        ExpireCachedFile(sourceFileNamePath);
                    }
                }
            }
        }

        private void ExpireCachedFile(string sourceFileNamePath)
        {
            CacheTrackingItem item;
            
            lock (m_Lock)
            {
                if (m_CachedFiles.TryGetValue(sourceFileNamePath, out item))
                {
                    ExpireCachedFile(item);
                }
            }
        }

        /// <summary>
        /// Expiring never deletes the file, since a download may still hold it open; Prune deletes
        /// expired files once InUse is false. The lock is reentrant, so callers already holding it
        /// can call this.
        /// </summary>
        private void ExpireCachedFile(CacheTrackingItem cacheItem)
        {
            lock (m_Lock)
            {
                m_ExpiredFiles.List.Add(cacheItem);
                m_CachedFiles.Remove(cacheItem.SourceFileNamePath);
            }
        }

        /// <summary>
        /// Clears the entire file cache.
        /// </summary>
        public void Clear()
        {
            lock (m_Lock)
            {
                // Cached files become expired rather than deleted; the disk space is freed by
                // later Prune calls.
                m_ExpiredFiles.List.AddRange(m_CachedFiles.Values);
                m_CachedFiles.Clear();
            }
        }

        /// <summary>
        /// Clears the files files based on their age and size
        /// </summary>
        public void Prune()
        {
            lock (m_Lock)
            {
                List<CacheTrackingItem> zapList = new List<CacheTrackingItem>();
                // Ordered by CompareTo: least recently accessed first, larger first on equal
                // times. Keys never collide because each item has its own GUID file path, so Add
                // won't throw on a duplicate.
                SortedList<CacheTrackingItem, CacheTrackingItem> OrderedList = new SortedList<CacheTrackingItem, CacheTrackingItem>();
                long runningBytes = 0;

                //Figure out what we DEFINITELY should zap and remember/total the rest.
                DateTimeOffset? maxAgeDt = m_MaxAgeSeconds > 0 ? DateTimeOffset.Now.Subtract(new TimeSpan(0, 0, m_MaxAgeSeconds)) : (DateTimeOffset?) null;
                DateTimeOffset? minAgeDt = m_MinAgeSeconds > 0 ? DateTimeOffset.Now.Subtract(new TimeSpan(0, 0, m_MinAgeSeconds)) : (DateTimeOffset?) null;
                foreach (CacheTrackingItem item in m_CachedFiles.Values)
                {
                    if (maxAgeDt != null && item.LastAccess < maxAgeDt) //file too old, should get removed
                    {
                        if (minAgeDt == null || item.LastAccess < minAgeDt)
                        {
                            zapList.Add(item);  //not too young - remove it.
                            continue;
                        }
                    }

                    //We won't clean this one up now, but we'll count it against our size check.
                    OrderedList.Add(item, item);
                    runningBytes += item.Length;
                }

                //Next, make sure we're under the size limits
                if (m_MaxCachedBytes > 0 && runningBytes > m_MaxCachedBytes)
                {
                    // Walks oldest first. The first entry inside the minimum age means all the
                    // rest are newer too, so pruning stops there even if still over the limit.
                    // Example: 130 MB kept against a 100 MB limit removes oldest entries until 100
                    // MB or less remains.
                    foreach (CacheTrackingItem item in OrderedList.Values)
                    {
                        if (minAgeDt != null && item.LastAccess >= minAgeDt)
                        {
                            Log.Write(LogMessageSeverity.Information, "Loupe.Server.File Cache", "Unable to prune to size constraint due to minimum age",
                                "We can only get the cache down to {0:N0} bytes instead of our target of {1:N0} with the current age cutoff of {2}",
                                runningBytes, m_MaxCachedBytes, minAgeDt);
                            break;
                        }

                        zapList.Add(item);
                        runningBytes -= item.Length;

                        if (runningBytes <= m_MaxCachedBytes)
                            break;  //phew! under size now.
                    }
                }

                //Now we zap out whatever made this list.
                foreach (CacheTrackingItem eachItem in zapList)
                {
                    // Expiring removes from m_CachedFiles, which can't be changed while it is
                    // being enumerated, hence the separate list.
                    ExpireCachedFile(eachItem);
                }

                //And we clear out the expired files (note we can't reuse the zap list for this since we can TOTALLY have other files expired already)
                zapList.Clear();
                // This list also holds entries expired earlier by the indexer, the setter or
                // Clear, not only the ones just added.
                foreach (CacheTrackingItem item in m_ExpiredFiles.List)
                {
                    //Any files expired from the cache for ANY reason can go if they're no longer in use.
                    if (!item.InUse)
                        zapList.Add(item);
                }

                //Finally, clear the items in the zap list out.
                foreach (CacheTrackingItem eachItem in zapList)
                {
                    // Removal happens here rather than in the loop above because a List can't be
                    // changed while it is enumerated.
                    m_ExpiredFiles.List.Remove(eachItem);
                    // Deletes the cache file. A failed delete is logged and the entry is dropped
                    // anyway, leaving that file untracked.
                    eachItem.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears the working directory and replaces it.
        /// </summary>
        private void ClearCacheFiles()
        {
            DirectoryInfo dir = new DirectoryInfo(m_TempDirectory);
            if (dir.Exists)
            {
                try
                {
                    dir.Delete(true);
                }
                catch (Exception ex)
                {
                    //if we can't clear the directory, someone else might be using it. That's ok.
                    Monitor.Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.File Cache", "Unable to completely clear existing file cache",
                        "We will continue to use the cache, but there may be some unexpected files in it.\r\nException: {0}",
                        ex.Message);
                }
            }

            // Still needed when the delete failed or the directory never existed; CreateDirectory
            // does nothing if the directory is already there.
            Directory.CreateDirectory(m_TempDirectory);
        }

        /// <summary>
        /// Tracks access to files we cache.
        /// </summary>
        [DebuggerDisplay("{SourceFileNamePath} Last Access: {LastAccess}")]
        private class CacheTrackingItem : IDisposable, IComparable<CacheTrackingItem>, IComparable
        {
            /// <summary>
            /// Each item owns one cache file, built in the constructor and deleted by Dispose.
            /// </summary>
            private readonly ContentCompression m_Compression;
            private readonly string m_SourceFileNamePath;
            private readonly string m_CacheFileNamePath;
            private readonly long m_Length;

            private DateTimeOffset m_LastAccessDt;

            private readonly DateTimeOffset m_OriginalChangeDt;
            private readonly long m_OriginalLength;

            public CacheTrackingItem(string sourceFileNamePath, string workingDirectory, ContentCompression compression)
            {
                m_Compression = compression;
                m_SourceFileNamePath = sourceFileNamePath;

                //setup filename suffix for content we're compressing.
                string extension;
                switch (compression)
                {
                    case ContentCompression.None:
                        extension = "cache";
                        break;
                    case ContentCompression.GZip:
                        extension = "cache.gz";
                        break;
                    case ContentCompression.ZipFile:
                        extension = "cache.zip";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("compression");
                }

                // A fresh GUID per item lets a rebuilt copy sit beside an expired one for the same
                // source that is still being downloaded.
                string cacheFileName = string.Format("{0}.{1}", Guid.NewGuid(), extension);
                m_CacheFileNamePath = Path.Combine(workingDirectory, cacheFileName);

                switch (compression)
                {
                    case ContentCompression.None:
                        File.Copy(m_SourceFileNamePath, m_CacheFileNamePath);
                        break;
                    case ContentCompression.GZip:
                        //GZip up the file!
                        using (FileStream output = new FileStream(m_CacheFileNamePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                        {
                            // The compressor leaves output open, so output can still be flushed
                            // after the gzip trailer is written on dispose.
                            using (GZipStream compresser = new GZipStream(output, CompressionMode.Compress, true))
                            {
                                using (Stream input = File.OpenRead(sourceFileNamePath))
                                {
                                    byte[] buffer = new byte[16 * 1024];
                                    int read;
                                    while ((read = input.Read(buffer, 0, buffer.Length)) != 0)
                                    {
                                        compresser.Write(buffer, 0, read);
                                    }
                                    compresser.Flush();
                                }
                            }

                            output.Flush();
                        }
                        break;
                    case ContentCompression.ZipFile:
                        using (ZipFile zip = new ZipFile(m_CacheFileNamePath))
                        {
                            using (Stream input = File.OpenRead(sourceFileNamePath))
                            {
                                // The entry takes only the source's file name, without its
                                // directory.
                                zip.AddEntry(Path.GetFileName(sourceFileNamePath), input);
                                zip.Save();
                            }
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("compression");
                }

                // Length is the size of the cache file on disk, after any compression; that is
                // what the size limit counts.
                FileInfo cacheInfo = new FileInfo(m_CacheFileNamePath);
                m_Length = cacheInfo.Length;
                FileInfo sourceInfo = new FileInfo(m_SourceFileNamePath);
                // Timestamp and length are taken after copying; IsCurrent compares the source
                // against these two values.
                m_OriginalChangeDt = sourceInfo.LastWriteTimeUtc;
                m_OriginalLength = sourceInfo.Length;

                m_LastAccessDt = DateTimeOffset.Now;
            }

            public ContentCompression Compression
            {
                get
                {
                    return m_Compression;
                }
            }

            public string SourceFileNamePath
            {
                get
                {
                    return m_SourceFileNamePath;
                }
            }

            public DateTimeOffset LastAccess
            {
                get
                {
                    return m_LastAccessDt;
                }
            }

            public string CacheFileNamePath
            {
                get
                {
                    return m_CacheFileNamePath;
                }
            }

            public long Length
            {
                get
                {
                    return m_Length;
                }
            }

            public bool IsCurrent
            {
                get
                {
                    // Any error reading the source, such as it having been deleted, counts as
                    // stale so the next lookup tries to rebuild.
                    try
                    {
                        FileInfo info = new FileInfo(m_SourceFileNamePath);

                        if (info.LastWriteTimeUtc != m_OriginalChangeDt)
                            return false;

                        if (info.Length != m_OriginalLength)
                            return false;

                        return true;
                    }
                    catch (Exception ex)
                    {
                        GC.KeepAlive(ex);
                        return false;
                    }
                }
            }

            /// <summary>
            /// Check to see if this cached file is in use.
            /// </summary>
            /// <remarks>
            /// That will be the case if we have it in a fileshare, for example.
            /// </remarks>
            public bool InUse
            {
                get
                {
                    // Opening with no sharing succeeds only if no one else has the file open. No
                    // lock obtained means the file is in use.
                    bool inUse = true;

                    using (FileLock borrowedLock = Win32Helper.GetFileLock(m_CacheFileNamePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None))
                    {
                        if (borrowedLock != null)
                            inUse = false;
                    }

                    return inUse;
                }
            }

            public void UpdateAccess()
            {
                m_LastAccessDt = DateTimeOffset.Now;
            }

            public void Dispose()
            {
                if (File.Exists(m_CacheFileNamePath))
                {
                    try
                    {
                        File.Delete(m_CacheFileNamePath);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.File Cache", "Unable to delete a file from the cache",
                            "Source File: {0}\r\nCache File: {1}\r\nException: {2}", m_SourceFileNamePath, m_CacheFileNamePath, ex.Message);
                    }
                }

                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// A null other sorts first. Equal times put larger files first, so size pruning frees
            /// more space per entry; the path decides only when both match.
            /// </summary>
            public int CompareTo(CacheTrackingItem other)
            {
                if (ReferenceEquals(other, null))
                    return 1;

                // sorted by time, then length, then path!
                int memberDifference = LastAccess.CompareTo(other.LastAccess);

                if (memberDifference == 0) //times the same
                    memberDifference = other.Length.CompareTo(Length); //sort larger ones first for pruning

                if (memberDifference == 0) //if by some unusual chance, the sizes are the same too
                    memberDifference = CacheFileNamePath.CompareTo(other.CacheFileNamePath); // sort them by path

                return memberDifference;
            }

            public int CompareTo(object obj)
            {
                return CompareTo(obj as CacheTrackingItem);
            }
        }
    }
}
