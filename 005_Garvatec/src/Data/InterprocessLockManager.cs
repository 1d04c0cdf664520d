using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Garvatec.Data
{
    /// <summary>
    /// Hands out named locks that hold across threads and processes, backed by a lock file in the locked folder.
    /// </summary>
    /// <remarks>A thread already holding a lock gets it again at once; the lock is released when every holder has disposed it.</remarks>
    public static class InterprocessLockManager
    {
        private const string LockFileExtension = ".lock";
        private const int RetryMilliseconds = 50;

        private static readonly object g_Lock = new object();
        private static readonly Dictionary<string, LockState> g_Locks = new Dictionary<string, LockState>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Takes a named lock in a folder, keeping the lock file afterwards.
        /// </summary>
        /// <param name="requester">The object asking for the lock.</param>
        /// <param name="indexPath">The folder the lock belongs to.</param>
        /// <param name="lockName">The name of the lock within the folder.</param>
        /// <param name="timeout">How many seconds to wait for the lock; 0 tries once.</param>
        /// <returns>The lock, or null if it could not be had in time.</returns>
        public static InterprocessLock Lock(object requester, string indexPath, string lockName, int timeout)
        {
            return Lock(requester, indexPath, lockName, timeout, false);
        }

        /// <summary>
        /// Takes a named lock in a folder.
        /// </summary>
        /// <param name="requester">The object asking for the lock.</param>
        /// <param name="indexPath">The folder the lock belongs to.</param>
        /// <param name="lockName">The name of the lock within the folder.</param>
        /// <param name="timeout">How many seconds to wait for the lock; 0 tries once.</param>
        /// <param name="deleteOnClose">True to remove the lock file when the lock is released.</param>
        /// <returns>The lock, or null if it could not be had in time.</returns>
        public static InterprocessLock Lock(object requester, string indexPath, string lockName, int timeout, bool deleteOnClose)
        {
            if (requester == null)
            {
                throw new ArgumentNullException("requester");
            }

            if (string.IsNullOrEmpty(indexPath))
            {
                throw new ArgumentNullException("indexPath");
            }

            if (string.IsNullOrEmpty(lockName))
            {
                throw new ArgumentNullException("lockName");
            }

            string lockFileNamePath = Path.Combine(Path.GetFullPath(indexPath), SanitizeName(lockName) + LockFileExtension);
            DateTime deadline = DateTime.UtcNow.AddSeconds(Math.Max(timeout, 0));
            Thread currentThread = Thread.CurrentThread;

            while (true)
            {
                lock (g_Lock)
                {
                    LockState state;
                    if (g_Locks.TryGetValue(lockFileNamePath, out state))
                    {
                        if (state.Owner == currentThread)
                        {
                            state.Count++;
                            return new InterprocessLock(state);
                        }
                    }
                    else
                    {
                        // Only one thread of this process at a time holds the file, so the process's
                        // own file lock is never taken twice.
                        FileStream lockFile = TryLockFile(indexPath, lockFileNamePath);
                        if (lockFile != null)
                        {
                            state = new LockState(lockFileNamePath, lockFile, currentThread, deleteOnClose);
                            g_Locks.Add(lockFileNamePath, state);
                            return new InterprocessLock(state);
                        }
                    }
                }

                if (DateTime.UtcNow >= deadline)
                {
                    return null;
                }

                Thread.Sleep(RetryMilliseconds);
            }
        }

        /// <summary>
        /// Releases one hold on a lock, giving the lock up after the last one.
        /// </summary>
        internal static void Release(LockState state)
        {
            lock (g_Lock)
            {
                state.Count--;
                if (state.Count > 0)
                {
                    return;
                }

                g_Locks.Remove(state.FileNamePath);

                if (state.DeleteOnClose)
                {
                    // Deleted while still locked, so no other process can take the lock on a file that is going away.
                    try
                    {
                        File.Delete(state.FileNamePath);
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }

                state.File.Dispose();
            }
        }

        /// <summary>
        /// Opens and locks the lock file, or returns null if another process holds it.
        /// </summary>
        private static FileStream TryLockFile(string indexPath, string lockFileNamePath)
        {
            FileStream lockFile = null;
            try
            {
                Directory.CreateDirectory(indexPath);
                lockFile = new FileStream(lockFileNamePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
                lockFile.Lock(0, 1);

                // A holder that deleted the file on release may have done so between our open and our lock.
                if (File.Exists(lockFileNamePath) == false)
                {
                    lockFile.Dispose();
                    return null;
                }

                return lockFile;
            }
            catch (IOException)
            {
                if (lockFile != null)
                {
                    lockFile.Dispose();
                }

                return null;
            }
            catch (UnauthorizedAccessException)
            {
                if (lockFile != null)
                {
                    lockFile.Dispose();
                }

                return null;
            }
        }

        /// <summary>
        /// Makes a lock name usable as a file name.
        /// </summary>
        private static string SanitizeName(string lockName)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            char[] name = lockName.ToCharArray();
            for (int index = 0; index < name.Length; index++)
            {
                if ((Array.IndexOf(invalid, name[index]) >= 0) || (name[index] == '\\') || (name[index] == ':'))
                {
                    name[index] = '_';
                }
            }

            return new string(name);
        }

        /// <summary>
        /// One lock held by this process.
        /// </summary>
        internal sealed class LockState
        {
            internal LockState(string fileNamePath, FileStream file, Thread owner, bool deleteOnClose)
            {
                FileNamePath = fileNamePath;
                File = file;
                Owner = owner;
                DeleteOnClose = deleteOnClose;
                Count = 1;
            }

            internal string FileNamePath { get; private set; }

            internal FileStream File { get; private set; }

            internal Thread Owner { get; private set; }

            internal bool DeleteOnClose { get; private set; }

            internal int Count { get; set; }
        }
    }
}
