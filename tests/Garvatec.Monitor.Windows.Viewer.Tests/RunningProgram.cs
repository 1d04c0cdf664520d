using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Tests.TestAddIn;
using Xunit;

namespace Garvatec.Monitor.Windows.Viewer.Tests
{
    /// <summary>
    /// The desktop program, started once through its own Main on a thread of its own with its data in a new folder,
    /// and ended when the tests that share it are done; the program's context, agent session and single instance
    /// claim are one per process.
    /// </summary>
    public sealed class RunningProgram : IDisposable
    {
        /// <summary>
        /// How long a test waits for the program.
        /// </summary>
        public static readonly TimeSpan Patience = TimeSpan.FromSeconds(90);

        private readonly string m_DataFolder;
        private readonly Thread m_ProgramThread;
        private readonly MainWindow m_Window;

        /// <summary>
        /// Starts the program and waits for its main window.
        /// </summary>
        public RunningProgram()
        {
            // The agent, the user repository and the program's settings live under the user's local data folder.
            m_DataFolder = Path.Combine(Path.GetTempPath(), "ViewerTests" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_DataFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_DataFolder, "Config"));

            // The user declined to register on an earlier start, so the program does not ask again.
            File.WriteAllText(Path.Combine(PathManager.CreatePath(Environment.SpecialFolder.LocalApplicationData, "Analyst"), "Registration.xml"),
                "<userRegistration xmlns=\"http://www.vendor.example\"><optedOut>true</optedOut></userRegistration>");

            // An add-in offering a global command is installed in the shared add-in folder and enabled.
            Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", Path.Combine(m_DataFolder, "Programs"));
            string addInFolder = Path.Combine(Path.Combine(m_DataFolder, "Programs"), "Garvatec\\Add In");
            Directory.CreateDirectory(addInFolder);
            string addIn = typeof(TestController).Assembly.Location;
            File.Copy(addIn, Path.Combine(addInFolder, Path.GetFileName(addIn)));
            using (StreamWriter writer = new StreamWriter(Path.Combine(PathManager.FindBestPath(PathType.ApplicationSettingsFolder), "addInConfiguration.xml")))
            {
                new XmlSerializer(typeof(GlobalAddInConfiguration[])).Serialize(writer,
                    new[] { new GlobalAddInConfiguration { TypeName = typeof(TestController).FullName, Enabled = true } });
            }

            // A program has logged through the agent on this computer, in two sessions.
            AgentProgram.Run();
            AgentProgram.Run();

            m_ProgramThread = new Thread(Program.Main);
            m_ProgramThread.SetApartmentState(ApartmentState.STA);
            m_ProgramThread.IsBackground = true;
            m_ProgramThread.Start();

            // The program's thread starts the agent and with it the display, whose quit message goes to the thread
            // that opened it; this thread logs and reads forms only after that.
            WaitFor(() => (AnalystContext.Current == null) ? null : AnalystContext.Current.TrayManager);

            // The user answered the agent's consent question on an earlier start; it keeps the answer per product.
            string ownLogs = Path.Combine(PathManager.FindBestPath(PathType.Logs), Log.SessionSummary.Product);
            Directory.CreateDirectory(ownLogs);
            File.WriteAllText(Path.Combine(ownLogs, "Consent.txt"), bool.FalseString);

            m_Window = WaitFor(() => Application.OpenForms.OfType<MainWindow>().FirstOrDefault(form => form.IsInitialized));
        }

        /// <summary>
        /// The program's main window.
        /// </summary>
        public MainWindow Window
        {
            get { return m_Window; }
        }

        /// <summary>
        /// The thread the program runs on; it ends when the program does.
        /// </summary>
        public Thread ProgramThread
        {
            get { return m_ProgramThread; }
        }

        /// <summary>
        /// Runs a read on the program's thread and returns its value.
        /// </summary>
        public T Read<T>(Func<T> read)
        {
            return (T)m_Window.Invoke(read);
        }

        /// <summary>
        /// Chooses an entry of the tray's menu on the program's thread without waiting, as an entry that opens a
        /// dialog holds the thread until the dialog closes.
        /// </summary>
        public IAsyncResult ChooseInTray(string entry)
        {
            AnalystTrayManager tray = AnalystContext.Current.TrayManager;
            ToolStripItem item = (ToolStripItem)typeof(AnalystTrayManager).GetField(entry, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tray);
            return m_Window.BeginInvoke((MethodInvoker)item.PerformClick);
        }

        /// <summary>
        /// Waits for the program to ask the user a question and presses the button of the answer.
        /// </summary>
        public void Answer(DialogResult answer)
        {
            Button button = WaitFor(() => Application.OpenForms.Cast<Form>().SelectMany(form => form.Controls.OfType<Button>())
                .FirstOrDefault(candidate => candidate.Text.Replace("&", string.Empty) == answer.ToString()));
            button.Invoke((MethodInvoker)button.PerformClick);
        }

        /// <summary>
        /// Waits until a read gives a value.
        /// </summary>
        public static T WaitFor<T>(Func<T> read) where T : class
        {
            DateTime giveUp = DateTime.UtcNow + Patience;
            T value;
            while ((value = read()) == null)
            {
                Assert.True(DateTime.UtcNow < giveUp, "Gave up waiting for the program.");
                Thread.Sleep(250);
            }

            return value;
        }

        /// <summary>
        /// Ends the program if a test left it running, then removes its data.
        /// </summary>
        public void Dispose()
        {
            if (m_ProgramThread.IsAlive && !m_Window.IsDisposed)
            {
                m_Window.BeginInvoke((MethodInvoker)AnalystContext.Current.ExitThread);
            }

            m_ProgramThread.Join(Patience);

            try
            {
                Directory.Delete(m_DataFolder, true);
            }
            catch (IOException)
            {
                // The user repository may still hold its index open.
            }
        }
    }
}
