using System;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Xunit;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// The desktop's user repository, in a data folder of its own.
    /// </summary>
    public sealed class DesktopUserRepository : IDisposable
    {
        private readonly string m_DataFolder = Path.Combine(Path.GetTempPath(), "HubClientTests" + Guid.NewGuid().ToString("N"));

        public DesktopUserRepository()
        {
            // This domain's agent keeps the log folder it starts with, where the other tests look for its session.
            Log.Write(LogMessageSeverity.Verbose, "Garvatec.HubClient.Tests", "Opening the user repository", null);

            string previousDataFolder = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_DataFolder);
            try
            {
                Repository = RepositoryManager.User;
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataFolder);
            }
        }

        /// <summary>The repository the desktop subscribes to the Hub.</summary>
        public Repository Repository { get; private set; }

        public void Dispose()
        {
            try
            {
                Directory.Delete(m_DataFolder, true);
            }
            catch (IOException)
            {
                // The user repository keeps its index open for the rest of the run.
            }
        }
    }
}
