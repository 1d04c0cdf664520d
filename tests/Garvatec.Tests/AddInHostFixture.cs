using System;
using System.IO;
using System.Xml.Serialization;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Tests.TestAddIn;

namespace Garvatec.Tests
{
    /// <summary>
    /// A computer as the desktop program finds it: the test add-in installed in the shared add-in folder and enabled
    /// (its disabled sibling not), a user repository, and a session this process logged, added to that repository.
    /// </summary>
    public sealed class AddInHostFixture : IDisposable
    {
        public AddInHostFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "GarvatecAddInHost_" + Guid.NewGuid().ToString("N"));

            // The user's folders and the shared program files folder are pointed into the test's own folder.
            Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", Path.Combine(Root, "Programs"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "Config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "Data"));

            string addInFolder = Path.Combine(Path.Combine(Root, "Programs"), "Garvatec\\Add In");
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

            // Two warnings that report the same thing and one error, logged by this process.
            Log.Write(LogMessageSeverity.Warning, LogWriteMode.WaitForCommit, null, "Test", "Disk nearly full", "{0} MB left", 5);
            Log.Write(LogMessageSeverity.Warning, LogWriteMode.WaitForCommit, null, "Test", "Disk nearly full", "{0} MB left", 4);
            Log.Write(LogMessageSeverity.Error, LogWriteMode.WaitForCommit, new InvalidOperationException("No space"), "Test", "Save failed", "The file was not saved.");

            string sessionFile = Directory.GetFiles(LocalRepository.DefaultRepositoryPath, "*.glf", SearchOption.AllDirectories)[0];
            SessionId = LocalRepository.LoadSessionHeader(sessionFile).Id;
            using (FileStream stream = new FileStream(sessionFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                RepositoryManager.User.AddSession(stream);
            }
        }

        /// <summary>
        /// The test's own folder.
        /// </summary>
        public string Root { get; private set; }

        /// <summary>
        /// The session this process logged.
        /// </summary>
        public Guid SessionId { get; private set; }

        public void Dispose()
        {
            // The user repository and this process's session file stay open until the process ends; on the
            // systems the tests run on open files can be removed.
            Directory.Delete(Root, true);
        }
    }
}
