using System;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Reporting.Data.Tests
{
    /// <summary>
    /// A user repository, in a data folder of its own, holding the sessions that programs of two
    /// products wrote: Alpha's console ran twice (two errors, then one error and a crash), Beta's
    /// service once (one error).
    /// </summary>
    public sealed class ReportRepositoryFixture : IDisposable
    {
        public const string Alpha = "ReportAlpha";
        public const string AlphaConsole = "ReportAlpha.Console";
        public const string Beta = "ReportBeta";
        public const string BetaService = "ReportBeta.Service";

        private readonly string m_DataFolder;
        private readonly string m_PreviousDataFolder;

        public ReportRepositoryFixture()
        {
            // The agent and the repository both keep their files under the user's local data folder.
            m_DataFolder = Path.Combine(Path.GetTempPath(), "ReportTests" + Guid.NewGuid().ToString("N"));
            m_PreviousDataFolder = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_DataFolder);

            ProductProgram.Run(AlphaConsole, 2, SessionStatus.Normal);
            ProductProgram.Run(AlphaConsole, 1, SessionStatus.Crashed);
            ProductProgram.Run(BetaService, 1, SessionStatus.Normal);

            Repository = RepositoryManager.User;
            Repository.Initialize();
            string logs = PathManager.FindBestPath(PathType.Logs);
            using (ProgressMonitorStack monitors = new ProgressMonitorStack("Merging test sessions"))
            {
                Repository.Merge(monitors, Path.Combine(logs, Alpha));
                Repository.Merge(monitors, Path.Combine(logs, Beta));
            }
        }

        /// <summary>The repository holding the products' sessions.</summary>
        public Repository Repository { get; private set; }

        /// <summary>
        /// Fills a provider's data set from the repository, joined to it as the desktop joins one.
        /// </summary>
        public T Fill<T>(ReportDataProviderBase provider) where T : System.Data.DataSet
        {
            Repository.InitializeDataProvider(provider);
            try
            {
                return (T)provider.Fill();
            }
            finally
            {
                provider.Close();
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
                // The repository keeps its index open for the rest of the run.
            }
        }
    }
}
