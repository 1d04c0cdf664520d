using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Tests.TestAddIn;

using Xunit;

namespace Garvatec.Tests
{
    /// <summary>
    /// The add-in host as the desktop program creates it: add-ins found in the add-in folder, enabled by addInConfiguration.xml.
    /// </summary>
    public class AddInHostTests : IDisposable
    {
        private readonly string m_Root;
        private readonly AddInManager m_Manager;

        public AddInHostTests()
        {
            m_Root = Path.Combine(Path.GetTempPath(), "GarvatecAddInHost_" + Guid.NewGuid().ToString("N"));

            // The host looks in the shared program files folder and keeps its settings in the user's
            // settings folder; both are pointed into the test's own folder.
            Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", Path.Combine(m_Root, "Programs"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_Root, "Config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(m_Root, "Data"));

            string addInFolder = Path.Combine(Path.Combine(m_Root, "Programs"), "Garvatec\\Add In");
            Directory.CreateDirectory(addInFolder);
            string addInAssembly = typeof(TestController).Assembly.Location;
            File.Copy(addInAssembly, Path.Combine(addInFolder, Path.GetFileName(addInAssembly)));

            string settingsFolder = PathManager.FindBestPath(PathType.ApplicationSettingsFolder);
            GlobalAddInConfiguration[] settings =
            {
                new GlobalAddInConfiguration { TypeName = typeof(TestController).FullName, Enabled = true },
                new GlobalAddInConfiguration { TypeName = typeof(DisabledController).FullName, Enabled = false }
            };
            using (StreamWriter writer = new StreamWriter(Path.Combine(settingsFolder, "addInConfiguration.xml")))
            {
                new XmlSerializer(typeof(GlobalAddInConfiguration[])).Serialize(writer, settings);
            }

            m_Manager = new AddInManager(GarvatecEnvironment.Analyst, null, null);
        }

        public void Dispose()
        {
            m_Manager.Dispose();
            Directory.Delete(m_Root, true);
        }

        [Fact]
        public void EnabledAddInIsLoadedAndItsCommandsReachTheCommandManagers()
        {
            Assert.Equal(new[] { typeof(DisabledController).FullName, typeof(TestController).FullName },
                m_Manager.GetAddIns().Select(addIn => addIn.Name).OrderBy(name => name));
            GlobalAddIn loaded = Assert.Single(m_Manager.GetLoadedAddIns());
            Assert.Equal(typeof(TestController).FullName, loaded.Name);
            Assert.True(loaded.IsValid);

            GlobalCommandManager globalCommands = m_Manager.GlobalCommands;
            globalCommands.UpdateCommands();
            GlobalCommand globalCommand = Assert.Single(globalCommands.Commands.Values);
            globalCommands.Process(globalCommand);

            RepositoryAddInManager repositoryAddIns = m_Manager.GetRepositoryManager(null);
            ISessionSummary[] noSessions = new ISessionSummary[0];
            repositoryAddIns.SessionCommands.UpdateCommands(noSessions);
            SessionCommand sessionCommand = Assert.Single(repositoryAddIns.SessionCommands.Commands.Values);
            repositoryAddIns.SessionCommands.Process(sessionCommand, noSessions);

            Assert.Contains("global:" + TestCommand.Name, Calls.All);
            Assert.Contains("session:" + TestSessionCommand.Name + ":0", Calls.All);
        }

        [Fact]
        public void ConfigurationAndUserCredentialsRoundTripThroughTheirFiles()
        {
            GlobalAddIn addIn = m_Manager.GetLoadedAddIn(typeof(TestController).FullName);
            AddInConfiguration configuration = addIn.GetConfiguration();
            configuration.Load();
            configuration.User = new TestUserConfig { Value = "kept" };
            configuration.SetUserCredentials("site", "someone", "secret-word");
            configuration.Save();

            AddInConfiguration reread = addIn.GetConfiguration();
            reread.Load();
            string account;
            string password;
            Assert.Equal("kept", ((TestUserConfig)reread.User).Value);
            Assert.True(reread.GetUserCredentials("site", out account, out password));
            Assert.Equal("someone", account);
            Assert.Equal("secret-word", password);
            Assert.False(reread.GetUserCredentials("other", out account, out password));

            // The credentials are stored encrypted: the password is nowhere in the file.
            string credentialsFile = Directory.GetFiles(m_Manager.ConfigurationPath, "credentials_user_*.bin", SearchOption.AllDirectories).Single();
            Assert.DoesNotContain("secret-word", Encoding.UTF8.GetString(File.ReadAllBytes(credentialsFile)));
        }
    }
}
