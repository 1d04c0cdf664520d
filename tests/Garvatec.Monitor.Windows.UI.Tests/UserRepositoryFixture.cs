using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Tests.TestAddIn;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// The user repository, in a data folder of its own, after merging the log folder where the test program
    /// wrote the sessions of its two runs; the test add-in is installed and the desktop's add-in manager set.
    /// </summary>
    public sealed class UserRepositoryFixture : IDisposable
    {
        private readonly string m_DataFolder;
        private readonly string m_PreviousDataFolder;
        private readonly byte[] m_FirstSession;

        public UserRepositoryFixture()
        {
            // The agent and the repositories keep their files under the user's local data folder, the add-in
            // settings under the user's configuration folder and the add-ins in the shared program files folder.
            m_DataFolder = Path.Combine(Path.GetTempPath(), "MonitorUITests" + Guid.NewGuid().ToString("N"));
            m_PreviousDataFolder = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_DataFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_DataFolder, "Config"));
            Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", Path.Combine(m_DataFolder, "Programs"));
            InstallTestAddIn();

            AgentProgram.Run();
            AgentProgram.Run();

            string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product);
            m_FirstSession = File.ReadAllBytes(Directory.GetFiles(productFolder, "*.glf").OrderBy(File.GetCreationTimeUtc).First());

            Repository = RepositoryManager.User;
            using (ProgressMonitorStack monitors = new ProgressMonitorStack("Merging"))
            {
                Repository.Merge(monitors, productFolder, null);
            }

            // The desktop gives its screens the add-in manager of the program before it shows them.
            UIContext.SetAddInManager(new AddInManager(GarvatecEnvironment.Analyst, Repository, null));
        }

        /// <summary>
        /// Installs the test add-in as a third party would and enables its controller, not its disabled sibling.
        /// </summary>
        private void InstallTestAddIn()
        {
            string addInFolder = Path.Combine(Path.Combine(m_DataFolder, "Programs"), "Garvatec\\Add In");
            Directory.CreateDirectory(addInFolder);
            string addInAssembly = typeof(TestController).Assembly.Location;
            File.Copy(addInAssembly, Path.Combine(addInFolder, Path.GetFileName(addInAssembly)));
            GlobalAddInConfiguration[] settings =
            {
                new GlobalAddInConfiguration { TypeName = typeof(TestController).FullName, Enabled = true },
                new GlobalAddInConfiguration { TypeName = typeof(DisabledController).FullName, Enabled = false }
            };
            string settingsFile = Path.Combine(PathManager.FindBestPath(PathType.ApplicationSettingsFolder), "addInConfiguration.xml");
            using (StreamWriter writer = new StreamWriter(settingsFile))
            {
                new XmlSerializer(typeof(GlobalAddInConfiguration[])).Serialize(writer, settings);
            }
        }

        /// <summary>The repository the desktop shows as the user's.</summary>
        public Repository Repository { get; private set; }

        /// <summary>
        /// Reads one of the program's sessions from its file.
        /// </summary>
        public Session ReadSession()
        {
            // The session keeps no hold on the stream once read.
            return new SessionCollection().Add(new MemoryStream(m_FirstSession), false);
        }

        /// <summary>
        /// The add-ins of a session of the repository, as the desktop gives them to the session's window.
        /// </summary>
        public SessionAddInManager SessionAddIns(Session session)
        {
            return new SessionAddInManager(UIContext.AddInManager.GetRepositoryManager(Repository), session, null);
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

    /// <summary>
    /// The tests sharing the user repository, which is one per process.
    /// </summary>
    [CollectionDefinition(Name)]
    public class UserRepositoryCollection : ICollectionFixture<UserRepositoryFixture>
    {
        public const string Name = "User repository";
    }
}
