using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Analyst.AddIn;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;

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
            foreach (string product in new[] { Alpha, Beta })
            {
                foreach (string path in Directory.GetFiles(Path.Combine(logs, product), "*.glf"))
                {
                    // Each file goes in as a stream read from its start; the repository closes it.
                    Repository.AddSession(File.OpenRead(path));
                }
            }

            // The errors by category and class come from the analysis of the sessions, which the
            // desktop runs in the background; the fixture waits until it has analyzed them all.
            AddInManager addInManager = new AddInManager(GarvatecEnvironment.Analyst, Repository, null);
            Repository.AnalysisEngine = new SessionAnalysisEngine(Repository, addInManager.GetRepositoryManager(Repository));
            Repository.AnalysisEngine.Start();
            Guid[] sessionIds = Repository.GetSessions().Tables[0].Rows.Cast<DataRow>().Select(row => (Guid)row["Session_Id"]).ToArray();
            Guid[] waiting;
            DateTime giveUp = DateTime.Now.AddSeconds(30);
            while (Repository.EnsureSessionsAnalyzed(sessionIds, out waiting) == false && DateTime.Now < giveUp)
            {
                Thread.Sleep(100);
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
