using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Association.BOL;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Xunit;

namespace Garvatec.Monitor.Windows.Viewer.Tests
{
    public class ProgramTests
    {
        private static readonly TimeSpan s_Patience = TimeSpan.FromSeconds(90);

        private static TreeNode Child(TreeNode parent, string text)
        {
            return parent.Nodes.Cast<TreeNode>().Single(node => node.Text == text);
        }

        [Fact]
        public void TheProgramShowsTheUserRepositoryAndEndsItsSessionOnExit()
        {
            // The agent, the user repository and the program's settings live under the user's local data folder.
            string dataFolder = Path.Combine(Path.GetTempPath(), "ViewerTests" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dataFolder, "Config"));

            // A program has logged through the agent on this computer.
            AgentProgram.Run();

            Thread programThread = new Thread(Program.Main);
            programThread.SetApartmentState(ApartmentState.STA);
            programThread.IsBackground = true;
            programThread.Start();

            // The program's thread starts the agent and with it the display, whose quit message goes to the thread
            // that opened it; this thread logs and reads forms only after that.
            WaitFor(() => (AnalystContext.Current == null) ? null : AnalystContext.Current.TrayManager);

            // The user answered the agent's consent question on an earlier start; it keeps the answer per product.
            string logs = PathManager.FindBestPath(PathType.Logs);
            string ownLogs = Path.Combine(logs, Log.SessionSummary.Product);
            Directory.CreateDirectory(ownLogs);
            File.WriteAllText(Path.Combine(ownLogs, "Consent.txt"), bool.FalseString);

            MainWindow window = WaitFor(() => Application.OpenForms.OfType<MainWindow>().FirstOrDefault(form => form.IsInitialized));
            TreeView tree = (TreeView)window.Invoke((Func<Control>)(() => window.Controls.Find("repositoryTreeView", true).Single()));

            // The user gathers the program's session into the repository the window shows, which it then lists.
            using (ProgressMonitorStack monitors = new ProgressMonitorStack("Merging"))
            {
                RepositoryManager.User.Merge(monitors, Path.Combine(logs, AgentProgram.Product), null);
            }

            string[] allSessions = WaitFor(() => (string[])window.Invoke((Func<string[]>)(() =>
            {
                string[] applications = ((UIRepositoryFolderTreeNodeBase)Child(Child(tree.Nodes[0], "User Repository"), "All Sessions")).Sessions
                    .Select(session => session.Application).ToArray();
                return (applications.Length == 0) ? null : applications;
            })));
            Assert.Equal(new[] { AgentProgram.Application }, allSessions);

            // The local sessions list a folder for each product whose agent wrote to this computer, found in the background.
            WaitFor(() => (TreeNode)window.Invoke((Func<TreeNode>)(() =>
                Child(tree.Nodes[0], "Local Sessions").Nodes.Cast<TreeNode>().FirstOrDefault(node => node.Text == AgentProgram.Product))));
            Assert.Equal(SessionStatus.Running, Log.SessionSummary.Status);

            // Exit from the tray ends the program's context; the program then ends the agent's session.
            window.Invoke((MethodInvoker)AnalystContext.Current.ExitThread);
            Assert.True(programThread.Join(s_Patience));
            Assert.Equal(SessionStatus.Normal, Log.SessionSummary.Status);

            try
            {
                Directory.Delete(dataFolder, true);
            }
            catch (IOException)
            {
                // The user repository may still hold its index open.
            }
        }

        [Fact]
        public void SwitchesAreReadAfterTheProgramPathAndFilesAreNoSwitches()
        {
            Arguments arguments = new Arguments(new[] { "/autoRun", "/AUTORUN:yes", "-mode=quiet", "/home/user/app.glf", "/bare", "report.glp" }, 1);

            Assert.Equal("yes", arguments["autoRun"]);
            Assert.Equal("quiet", arguments["Mode"]);
            Assert.Equal(bool.TrueString, arguments["bare"]);
            Assert.Null(arguments["home"]);
            Assert.Null(arguments["missing"]);
            Assert.Null(new Arguments(new[] { "/autoRun:true" }, 1)["autoRun"]);
        }

        private static T WaitFor<T>(Func<T> read) where T : class
        {
            DateTime giveUp = DateTime.UtcNow + s_Patience;
            T value;
            while ((value = read()) == null)
            {
                Assert.True(DateTime.UtcNow < giveUp, "Gave up waiting for the window.");
                Thread.Sleep(250);
            }

            return value;
        }
    }
}
