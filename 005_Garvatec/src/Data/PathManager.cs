using System;
using System.IO;

namespace Garvatec.Data
{
    /// <summary>
    /// Finds the folders the product keeps its data in.
    /// </summary>
    public static class PathManager
    {
        /// <summary>
        /// The folder name the product uses inside the system's data folders.
        /// </summary>
        private const string ProductFolder = "Garvatec";

        private const string LogFolder = "Local Logs";
        private const string RepositoryFolder = "Repository";

        /// <summary>
        /// Finds a usable folder of the given type, creating it if needed.
        /// </summary>
        /// <param name="pathType">The kind of folder.</param>
        /// <returns>The full path of the folder, or null if no candidate can be used.</returns>
        public static string FindBestPath(PathType pathType)
        {
            return FindBestPath(pathType, null);
        }

        /// <summary>
        /// Finds a usable folder of the given type, trying the preferred path first.
        /// </summary>
        /// <param name="pathType">The kind of folder.</param>
        /// <param name="preferredPath">A folder to use if it is usable; may be null.</param>
        /// <returns>The full path of the folder, or null if no candidate can be used.</returns>
        public static string FindBestPath(PathType pathType, string preferredPath)
        {
            if ((string.IsNullOrEmpty(preferredPath) == false) && PathIsUsable(preferredPath))
            {
                return preferredPath;
            }

            foreach (string candidate in GetCandidates(pathType))
            {
                if (PathIsUsable(candidate))
                {
                    return candidate;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks that a folder exists or can be created and that files can be written in it.
        /// </summary>
        /// <param name="path">The folder to check.</param>
        /// <returns>True if the folder can be used.</returns>
        public static bool PathIsUsable(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            try
            {
                Directory.CreateDirectory(path);

                // Existing is not enough: a folder shared by all users may be read-only for this one.
                string probeFileNamePath = Path.Combine(path, Path.GetRandomFileName());
                using (new FileStream(probeFileNamePath, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
                {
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
            catch (ArgumentException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates (if needed) a folder of the product inside a system folder.
        /// </summary>
        /// <param name="folder">The system folder.</param>
        /// <param name="name">The name of the folder inside the product's folder.</param>
        /// <returns>The full path of the folder.</returns>
        public static string CreatePath(Environment.SpecialFolder folder, string name)
        {
            string path = Path.Combine(Path.Combine(Environment.GetFolderPath(folder), ProductFolder), name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The folders to try for a type, best first.
        /// </summary>
        private static string[] GetCandidates(PathType pathType)
        {
            string common = ProductPath(Environment.SpecialFolder.CommonApplicationData);
            string roaming = ProductPath(Environment.SpecialFolder.ApplicationData);
            string local = ProductPath(Environment.SpecialFolder.LocalApplicationData);

            switch (pathType)
            {
                case PathType.Local:
                case PathType.Logs:
                case PathType.DefaultLogFolder:
                case PathType.Monitor:
                    // Where the agent writes session files: one folder per product below this one.
                    return new[] { Path.Combine(local, LogFolder) };
                case PathType.User:
                case PathType.UserRepository:
                case PathType.Repository:
                case PathType.Profile:
                    return new[] { Path.Combine(local, RepositoryFolder) };
                case PathType.Global:
                    return new[] { Path.Combine(common, RepositoryFolder) };
                case PathType.ApplicationSettingsFolder:
                case PathType.ApplicationData:
                    return new[] { roaming };
                case PathType.LocalData:
                    return new[] { local };
                case PathType.CommonApplicationData:
                    return new[] { common };
                case PathType.Configuration:
                    return new[] { Path.Combine(common, "Configuration"), Path.Combine(local, "Configuration") };
                case PathType.Hub:
                    return new[] { Path.Combine(common, "Hub"), Path.Combine(local, "Hub") };
                default:
                    // A file-system repository lives where the user put it; there is no folder to find.
                    throw new ArgumentOutOfRangeException("pathType", pathType, "There is no well-known folder for this path type.");
            }
        }

        private static string ProductPath(Environment.SpecialFolder folder)
        {
            return Path.Combine(Environment.GetFolderPath(folder), ProductFolder);
        }
    }
}
