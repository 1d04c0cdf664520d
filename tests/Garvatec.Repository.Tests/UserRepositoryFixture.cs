using System;
using System.IO;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Repository.Tests
{
    /// <summary>
    /// The user repository, in a data folder of its own, after merging the log folders where programs
    /// of two products wrote their sessions: Alpha's console ran twice (the second run crashed), Beta's
    /// service once.
    /// </summary>
    public sealed class UserRepositoryFixture : IDisposable
    {
        public const string Alpha = "RepoAlpha";
        public const string AlphaConsole = "RepoAlpha.Console";
        public const string Beta = "RepoBeta";
        public const string BetaService = "RepoBeta.Service";

        private readonly string m_DataFolder;
        private readonly string m_PreviousDataFolder;

        public UserRepositoryFixture()
        {
            // The agent and the repositories both keep their files under the user's local data folder.
            m_DataFolder = Path.Combine(Path.GetTempPath(), "RepositoryTests" + Guid.NewGuid().ToString("N"));
            m_PreviousDataFolder = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_DataFolder);

            AgentProgram.Run(AlphaConsole, SessionStatus.Normal);
            AgentProgram.Run(AlphaConsole, SessionStatus.Crashed);
            AgentProgram.Run(BetaService, SessionStatus.Normal);

            LogFolder = PathManager.FindBestPath(PathType.Logs);
            Repository = RepositoryManager.User;
            // Only the products' folders: the test run's own session is in the log folder too.
            Merge(ProductFolder(Alpha));
            Merge(ProductFolder(Beta));
        }

        /// <summary>The repository the desktop shows as the user's.</summary>
        public Data.Repository Repository { get; private set; }

        /// <summary>The folder the agent writes its session files in.</summary>
        public string LogFolder { get; private set; }

        /// <summary>The folder the agent writes a product's session files in.</summary>
        public string ProductFolder(string product)
        {
            return Path.Combine(LogFolder, product);
        }

        /// <summary>The session files the programs of a product wrote.</summary>
        public string[] SessionFiles(string product)
        {
            return Directory.GetFiles(ProductFolder(product), "*.glf");
        }

        /// <summary>The ids of the product's sessions in the user repository, oldest first.</summary>
        public Guid[] SessionIds(string product)
        {
            return Repository.Sessions.Where(session => session.Product == product).OrderBy(session => session.StartDateTime).Select(session => session.Id).ToArray();
        }

        /// <summary>A path in the data folder for a file of a test.</summary>
        public string TempFile(string name)
        {
            return Path.Combine(m_DataFolder, name);
        }

        /// <summary>Merges a file or folder into the user repository, as the desktop's import does.</summary>
        public void Merge(string path, RepositoryFolder folder = null)
        {
            using (ProgressMonitorStack monitors = new ProgressMonitorStack("Merging"))
            {
                Repository.Merge(monitors, path, folder);
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_PreviousDataFolder);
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
