using System.IO;

using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The folder the agent writes session files to on this computer, and reading those files.
    /// </summary>
    public static class LocalRepository
    {
        /// <summary>
        /// The root folder of the session files written on this computer; each folder below it is a local repository.
        /// </summary>
        public static string DefaultRepositoryPath
        {
            get { return PathManager.FindBestPath(PathType.Local); }
        }

        /// <summary>
        /// Reads the header of a session file.
        /// </summary>
        /// <param name="fileNamePath">The full path of the session file.</param>
        /// <returns>The header, or null if the file is not a session file.</returns>
        public static SessionHeader LoadSessionHeader(string fileNamePath)
        {
            // Shared for writing because the agent may still be appending to the file.
            using (FileStream stream = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (GLFReader reader = new GLFReader(stream))
            {
                return reader.IsSessionStream ? reader.SessionHeader : null;
            }
        }
    }
}
