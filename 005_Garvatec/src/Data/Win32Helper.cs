using System;
using System.IO;

namespace Garvatec.Data
{
    /// <summary>
    /// File operations that report failure by their result instead of throwing.
    /// </summary>
    public static class Win32Helper
    {
        /// <summary>
        /// Opens a file and holds it with the given sharing mode.
        /// </summary>
        /// <returns>The held file, or null if it could not be opened (missing, or in use in a conflicting way).</returns>
        public static FileLock GetFileLock(string fileNamePath, FileMode mode, FileAccess access, FileShare share)
        {
            FileStream stream = OpenFileStream(fileNamePath, mode, access, share);
            return (stream == null) ? null : new FileLock(stream);
        }

        /// <summary>
        /// Opens a file.
        /// </summary>
        /// <returns>The open stream, or null if the file could not be opened.</returns>
        public static FileStream OpenFileStream(string fileNamePath, FileMode mode, FileAccess access, FileShare share)
        {
            try
            {
                return new FileStream(fileNamePath, mode, access, share);
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes a file if it exists.
        /// </summary>
        /// <returns>True if the file is gone afterwards.</returns>
        public static bool SafeDeleteFile(string fileNamePath)
        {
            try
            {
                if (File.Exists(fileNamePath))
                {
                    File.Delete(fileNamePath);
                }

                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
