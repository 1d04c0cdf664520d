using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using Garvatec.AddIn.SolvaLix;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using GeminiServer;

namespace Garvatec.AddIns.Tests
{
    /// <summary>
    /// The desktop's add-in host with the two add-ins installed as the build places them (in the shared add-in folder,
    /// enabled in addInConfiguration.xml), the user's folders inside the run's own folder, and a Gemini stand-in server
    /// with its sample data on a free loopback port.
    /// </summary>
    internal sealed class AddInHost : IDisposable
    {
        public static readonly string GeminiAddIn = typeof(AddInController).FullName;
        public static readonly string SearchAddIn = typeof(Garvatec.AddIn.Search.LogMessageSearchController).FullName;

        /// <summary>
        /// One folder for the whole test run: the desktop's user repository and Mono's store of the user's keys (which
        /// protects stored credentials) are opened once per process, so the folders holding them outlive each test.
        /// </summary>
        private static readonly string s_Root = Path.Combine(Path.GetTempPath(), "GarvatecAddIns_" + Guid.NewGuid().ToString("N"));

        private readonly GeminiHttpServer m_Server;

        static AddInHost()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(s_Root, true);
        }

        public AddInHost()
        {
            Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", Path.Combine(s_Root, "Programs"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(s_Root, "Config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(s_Root, "Data"));

            string addInFolder = Path.Combine(Path.Combine(s_Root, "Programs"), "Garvatec\\Add In");
            Directory.CreateDirectory(addInFolder);
            foreach (Type controller in new[] { typeof(AddInController), typeof(Garvatec.AddIn.Search.LogMessageSearchController) })
            {
                string assembly = controller.Assembly.Location;
                File.Copy(assembly, Path.Combine(addInFolder, Path.GetFileName(assembly)), true);
            }

            GlobalAddInConfiguration[] settings =
            {
                new GlobalAddInConfiguration { TypeName = GeminiAddIn, Enabled = true },
                new GlobalAddInConfiguration { TypeName = SearchAddIn, Enabled = true }
            };
            using (StreamWriter writer = new StreamWriter(Path.Combine(PathManager.FindBestPath(PathType.ApplicationSettingsFolder), "addInConfiguration.xml")))
            {
                new XmlSerializer(typeof(GlobalAddInConfiguration[])).Serialize(writer, settings);
            }

            Store = new GeminiStore();
            SampleData.Fill(Store);
            m_Server = new GeminiHttpServer(Store, FreePort(), false);
            m_Server.Start();

            Manager = new AddInManager(GarvatecEnvironment.Analyst, RepositoryManager.User, null);
        }

        /// <summary>The desktop's add-in manager.</summary>
        public AddInManager Manager { get; private set; }

        /// <summary>The add-ins' parts for the desktop's user repository.</summary>
        public RepositoryAddInManager RepositoryAddIns
        {
            get { return Manager.GetRepositoryManager(RepositoryManager.User); }
        }

        /// <summary>The Gemini server's data.</summary>
        public GeminiStore Store { get; private set; }

        /// <summary>The Gemini server's site address.</summary>
        public string GeminiUrl
        {
            get { return m_Server.Url; }
        }

        /// <summary>
        /// Runs a new program, adds its session to the user repository as the desktop gathers sessions, and opens it
        /// as the desktop hands sessions to add-ins.
        /// </summary>
        public ISession Record()
        {
            byte[] sessionFile = ProgramSession.Record();
            using (MemoryStream stream = new MemoryStream(sessionFile))
            {
                RepositoryManager.User.AddSession(stream);
            }

            // The repository's session list is read again, as the desktop's list shows the new session.
            RepositoryManager.User.Refresh();

            Guid sessionId = new GLFReader(new MemoryStream(sessionFile)).SessionHeader.Id;
            return ((IRepository)RepositoryManager.User).LoadSession(sessionId);
        }

        /// <summary>
        /// Saves and applies the Gemini add-in's configuration, as its configuration editor does on OK.
        /// </summary>
        public void ConfigureGemini(string url, string password, bool automaticAnalysis, params Mapping[] mappings)
        {
            GlobalAddIn addIn = Manager.GetLoadedAddIn(GeminiAddIn);
            AddInConfiguration configuration = addIn.GetConfiguration();
            configuration.Load();

            CommonConfig common = new CommonConfig { Url = url };
            foreach (Mapping mapping in mappings)
            {
                common.Mappings.Add(mapping);
            }

            configuration.Common = common;
            configuration.User = new UserConfig { CredentialsType = CredentialsType.Password, EnableAutomaticAnalysis = automaticAnalysis };
            configuration.SetUserCredentials(AddInController.ServerCredentialsKey, SampleData.AdminUser, password);
            addIn.UpdateConfiguration(configuration);
        }

        /// <summary>
        /// Shows a view of an add-in in a window, as the desktop does.
        /// </summary>
        public static Form Show(Control view)
        {
            Form window = new Form();
            view.Dock = DockStyle.Fill;
            window.Controls.Add(view);
            window.Show();
            return window;
        }

        /// <summary>
        /// Runs the window messages (the views finish their work through them) until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime giveUp = DateTime.UtcNow.AddSeconds(30);
            while (condition() == false)
            {
                if (DateTime.UtcNow > giveUp)
                {
                    throw new TimeoutException("The view did not finish in time.");
                }

                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Finds a control of a view by its name.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public void Dispose()
        {
            Manager.Dispose();
            m_Server.Dispose();
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
