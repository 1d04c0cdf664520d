/*
 * Drives the desktop program that RunningProgram starts once for the class, reaching its controls
 * only on the program's thread through Read, Invoke and BeginInvoke, and polling with WaitFor for
 * work the program does in the background. DeclarationOrder runs the tests in written order, and
 * they share what earlier ones leave behind: the stored tray choice, the sessions merged into the
 * user repository and the open window. A click that opens a dialog holds the program's thread
 * until the dialog closes, so such clicks start with BeginInvoke, the test closes the dialog, and
 * EndInvoke then waits for the click to return. The last test exits the program, so it must stay
 * last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Monitor.Windows.UI.Association.BOL;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Server.Client;
using Garvatec.Tests.TestAddIn;
using Xunit;

namespace Garvatec.Monitor.Windows.Viewer.Tests
{
    /// <summary>
    /// The jobs of the running program, in the order a user meets them; the last one exits.
    /// </summary>
    [TestCaseOrderer(DeclarationOrder.TypeName, DeclarationOrder.AssemblyName)]
    public class ProgramTests : IClassFixture<RunningProgram>
    {
        private readonly RunningProgram m_Program;
        private readonly MainWindow m_Window;

        /// <summary>
        /// xUnit passes the class fixture's single RunningProgram to each test instance; the window
        /// is kept because every test reaches controls through it.
        /// </summary>
        public ProgramTests(RunningProgram program)
        {
            m_Program = program;
            m_Window = program.Window;
        }

        /// <summary>
        /// Single throws unless exactly one child node has the text, so a missing or repeated label
        /// fails the test here.
        /// </summary>
        private static TreeNode Child(TreeNode parent, string text)
        {
            return parent.Nodes.Cast<TreeNode>().Single(node => node.Text == text);
        }

        /// <summary>
        /// Walks depth first, yielding each control before its descendants. The walk is lazy, so it
        /// reads Controls only when enumerated; callers enumerate it inside Read so it runs on the
        /// program's thread.
        /// </summary>
        private static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (T inner in All<T>(child))
                {
                    yield return inner;
                }
            }
        }

        private static T WaitFor<T>(Func<T> read) where T : class
        {
            return RunningProgram.WaitFor(read);
        }

        [Fact]
        public void TheStartPageIsShownWhenTheProgramOpens()
        {
            // The start view may not be visible yet, so WaitFor polls until some
            // UIStartDashboardView in the window is visible.
            UIStartDashboardView start = WaitFor(() => m_Program.Read(() => All<UIStartDashboardView>(m_Window).FirstOrDefault(view => view.Visible)));

            // FindForm is passed as the method group for Read, so the containing form is looked up
            // on the program's thread.
            Assert.Same(m_Window, m_Program.Read(start.FindForm));
        }

        [Fact]
        public void TheBackstageOpensTheAboutBox()
        {
            BackstageViewControl backstage = m_Program.Read(() => (BackstageViewControl)m_Window.Controls.Find("backstageView", true).Single());
            // The entry text begins with "About " and goes on with a name; Single requires exactly
            // one such entry.
            ToolStripItem about = backstage.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(entry => entry.Text.StartsWith("About "));

            // Not waited on: the click opens a modal dialog and does not return until that dialog
            // closes.
            IAsyncResult chosen = m_Window.BeginInvoke((MethodInvoker)about.PerformClick);
            // The dialog is found by polling the open forms from the test's thread.
            AboutDialog dialog = WaitFor(() => Application.OpenForms.OfType<AboutDialog>().FirstOrDefault());
            string[] lines = dialog.Controls.OfType<Label>().Select(label => label.Text).ToArray();
            // Closing through the dialog's own Invoke ends its modal loop, which lets the click
            // return and EndInvoke below finish.
            dialog.Invoke((MethodInvoker)dialog.Close);
            m_Window.EndInvoke(chosen);

            Assert.Contains("Version " + typeof(AboutDialog).Assembly.GetName().Version, lines);
        }

        [Fact]
        public void TheInstalledAddInsCommandIsInTheRibbonAndRuns()
        {
            RibbonControl ribbon = m_Program.Read(() => (RibbonControl)m_Window.Controls.Find("ribbon", true).Single());

            // The add-in has a page of its own, whose button runs its command.
            BarItem button = m_Program.Read(() => ribbon.Pages.Single(page => page.Text == "Test").Groups
                .SelectMany(group => group.ItemLinks).Select(link => link.Item).Single());
            Assert.Equal(TestCommand.Name, ((GlobalCommand)button.Tag).Name);

            IAsyncResult clicked = m_Window.BeginInvoke((MethodInvoker)button.PerformClick);
            // Waits until Calls.All holds "global:" plus the command's name; the button is
            // returned only as a non-null value to end WaitFor.
            WaitFor(() => Calls.All.Contains("global:" + TestCommand.Name) ? button : null);
            m_Window.EndInvoke(clicked);
        }

        [Fact]
        public void TheTraysEntriesShowTheMainWindowAndItsAboutBox()
        {
            m_Program.Read(() => m_Window.WindowState = FormWindowState.Minimized);
            // EndInvoke waits for the restore click to finish before the state is read.
            m_Window.EndInvoke(m_Program.ChooseInTray("m_DisplayForm"));
            Assert.NotEqual(FormWindowState.Minimized, m_Program.Read(() => m_Window.WindowState));

            IAsyncResult chosen = m_Program.ChooseInTray("m_AboutForm");
            AboutDialog about = WaitFor(() => Application.OpenForms.OfType<AboutDialog>().FirstOrDefault());
            // The owner is read on the dialog's thread; the About box opened from the tray must
            // belong to the main window.
            Assert.Same(m_Window, about.Invoke((Func<Form>)(() => about.Owner)));
            about.Invoke((MethodInvoker)about.Close);
            m_Window.EndInvoke(chosen);
        }

        [Fact]
        public void TheDesktopAlertsChoiceInTheTrayIsKeptForTheNextStart()
        {
            AnalystTrayManager tray = AnalystContext.Current.TrayManager;
            // The menu is a private field of the tray manager, read by reflection.
            ContextMenuStrip menu = (ContextMenuStrip)typeof(AnalystTrayManager).GetField("m_ContextMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tray);
            // A new AnalystSettings is made for each check, here and at the end, so each reads the
            // choice from its store and not from an instance the program holds.
            Assert.True(new AnalystSettings().ShowNewSessionDesktopAlert);

            // The menu shows the stored choice when it opens; the user unticks it.
            m_Program.Read(() =>
            {
                // Read takes a function, so this block returns a throwaway true.
                menu.Show(m_Window, Point.Empty);
                return true;
            });
            m_Window.EndInvoke(m_Program.ChooseInTray("m_ShowDesktopAlerts"));
            m_Program.Read(() =>
            {
                menu.Close();
                return true;
            });

            Assert.False(new AnalystSettings().ShowNewSessionDesktopAlert);
        }

        [Fact]
        public void TheProgramShowsTheUserRepositoryAndTheLocalSessions()
        {
            TreeView tree = m_Program.Read(() => (TreeView)m_Window.Controls.Find("repositoryTreeView", true).Single());

            // The user gathers the other program's sessions into the repository the window shows, which it then lists.
            using (ProgressMonitorStack monitors = new ProgressMonitorStack("Merging"))
            {
                // The merge runs on the test's thread; the tree picks up the new sessions later,
                // so the lists below are polled.
                RepositoryManager.User.Merge(monitors, Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product), null);
            }

            string[] allSessions = WaitFor(() => m_Program.Read(() =>
            {
                string[] applications = ((UIRepositoryFolderTreeNodeBase)Child(Child(tree.Nodes[0], "User Repository"), "All Sessions")).Sessions
                    .Select(session => session.Application).ToArray();
                // An empty list counts as not yet, returning null so WaitFor keeps polling.
                return (applications.Length == 0) ? null : applications;
            }));
            // The two runs give two sessions of one application, so only the distinct names are
            // compared.
            Assert.Equal(new[] { AgentProgram.Application }, allSessions.Distinct());

            // The local sessions list a folder for each product whose agent wrote to this computer, found in the background.
            WaitFor(() => m_Program.Read(() =>
                Child(tree.Nodes[0], "Local Sessions").Nodes.Cast<TreeNode>().FirstOrDefault(node => node.Text == AgentProgram.Product)));
        }

        [Fact]
        public void TheTimeZoneAndThemeChosenApplyToTheWholeProgram()
        {
            RibbonControl ribbon = m_Program.Read(() => (RibbonControl)m_Window.Controls.Find("ribbon", true).Single());
            BarEditItem timeZone = ribbon.Items.OfType<BarEditItem>().Single(item => item.Name == "barEditTimeZone");
            BarEditItem theme = ribbon.Items.OfType<BarEditItem>().Single(item => item.Name == "barEditTheme");
            // Any zone other than the local one, falling back to UTC when no other exists.
            TimeZoneInfo zone = TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(candidate => candidate.Id != TimeZoneInfo.Local.Id) ?? TimeZoneInfo.Utc;
            // The last installed skin that is not the current one; Last throws if there is none.
            string skin = SkinManager.Default.Skins.Select(container => container.SkinName).Last(name => name != UserLookAndFeel.Default.SkinName);

            // The ribbon's lists are made again with each change. The replaced ones are disposed: a list left to the
            // finalizers is disposed by them at exit, where that fails and ends the program with an error.
            ComboBox[] lists = m_Program.Read(() => ribbon.Controls.OfType<ToolStrip>()
                .SelectMany(strip => strip.Items.OfType<ToolStripComboBox>()).Select(item => item.ComboBox).ToArray());
            // Guards against the check below passing vacuously over no lists.
            Assert.NotEmpty(lists);

            // Each change ends with a refresh of the user repository's sessions in the background; the user makes the
            // next change while it runs.
            m_Program.Read(() => timeZone.EditValue = zone);
            m_Program.Read(() => theme.EditValue = skin);
            Assert.All(lists, list => Assert.True(m_Program.Read(() => list.IsDisposed)));

            UserDataPreferences preferences = RepositoryManager.UserDataPreferences;
            Assert.Same(AnalystContext.Current.UserPreferencesManager.Data, preferences);
            Assert.Equal(TimeZonePreference.ExplicitTimeZone, preferences.DisplayTimeOption);
            Assert.Equal(zone, preferences.DisplayTimeZone);
            Assert.Equal(skin, UserLookAndFeel.Default.SkinName);

            // Choosing the source time zone also clears the explicit zone, as checked below.
            m_Program.Read(() => timeZone.EditValue = TimeZonePreference.DisplaySourceTimeZone);
            Assert.Equal(TimeZonePreference.DisplaySourceTimeZone, preferences.DisplayTimeOption);
            Assert.Null(preferences.DisplayTimeZone);
        }

        [Fact]
        public void TheStatusBarShowsTheStateOfASubscriptionWhoseHubCannotBeReached()
        {
            RibbonControl ribbon = m_Program.Read(() => (RibbonControl)m_Window.Controls.Find("ribbon", true).Single());
            BarItem connection = ribbon.Items.Single(item => item.Name == "statusBarSubscriptionConnectionState");
            BarItem data = ribbon.Items.Single(item => item.Name == "statusBarSubscriptionDataState");
            // Port 0 lets the system pick a free port; stopping the listener right after leaves a
            // port on which connections are refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // A subscription the wizard made earlier, to a Hub that is gone now.
            RepositorySubscriptionEngine engine = RepositoryManager.User.SubscriptionEngine;
            RepositorySubscription subscription = engine.GetSubscription();
            subscription.HostName = "127.0.0.1";
            subscription.Port = closedPort;
            subscription.ComputerKey = Guid.NewGuid().ToString();
            subscription.Save();
            bool wentOffline = false;
            // The flag is OR-ed so a later state change cannot clear it once Offline has been
            // seen.
            engine.StateChanged += (sender, e) => wentOffline |= (e.ConnectionState == ChannelConnectionState.Offline);
            engine.RefreshSubscription();

            // The engine finds the Hub offline; the status bar shows that as Disconnected.
            WaitFor(() => wentOffline ? engine : null);
            // Both the visibility and the caption are waited for, as the status bar may update
            // after the engine's event.
            WaitFor(() => m_Program.Read(() => (connection.Visibility == BarItemVisibility.Always) && (connection.Caption == "Disconnected") ? connection : null));
            Assert.Equal("Waiting to connect to server", m_Program.Read(() => data.Caption));
            Assert.Equal(BarItemVisibility.Always, m_Program.Read(() => data.Visibility));

            // Once disconnected and refreshed, the connection item is expected to hide again.
            engine.GetSubscription().Disconnect();
            engine.RefreshSubscription();
            WaitFor(() => m_Program.Read(() => (connection.Visibility == BarItemVisibility.Never) ? connection : null));
        }

        [Fact]
        public void ASecondStartHandsItsFilesToTheFirstAndEnds()
        {
            // The user opens both session files of the other program from outside the program.
            string[] sessionFiles = Directory.GetFiles(Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product), "*.glf");
            // The two AgentProgram runs of the fixture wrote one file each.
            Assert.Equal(2, sessionFiles.Length);
            Assert.DoesNotContain(RepositoryManager.Repositories, repository => repository is Package);

            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Garvatec.Monitor.Windows.Viewer.exe");
            // Each file path is quoted so paths with spaces stay one argument each.
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Join(" ", new[] { program }.Concat(sessionFiles).Select(argument => "\"" + argument + "\"")));
            start.UseShellExecute = false;
            using (Process secondStart = Process.Start(start))
            {
                bool ended = secondStart.WaitForExit((int)RunningProgram.Patience.TotalMilliseconds);
                if (!ended)
                {
                    // A stuck second start is killed so it does not outlive the test; the
                    // assertion below then fails.
                    secondStart.Kill();
                }

                Assert.True(ended, "The second start did not end.");
                Assert.Equal(0, secondStart.ExitCode);
            }

            // The first copy merges the files into a package of its own and selects it in the tree.
            TreeView tree = m_Program.Read(() => (TreeView)m_Window.Controls.Find("repositoryTreeView", true).Single());
            // Polls until the tree's selected node is a repository node whose repository is a
            // Package.
            Package package = WaitFor(() => m_Program.Read(() =>
            {
                UIRepositoryTreeNode selected = tree.SelectedNode as UIRepositoryTreeNode;
                return (selected == null) ? null : selected.Repository as Package;
            }));

            // The package indexes the sessions of the files in the background.
            WaitFor(() =>
            {
                int sessions, logs, pages;
                long size;
                package.GetStats(out sessions, out logs, out pages, out size);
                // Done when the package counts one session per file, here 2.
                return (sessions == sessionFiles.Length) ? package : null;
            });

            // The user closes the package without saving it.
            UIPackagesTreeNode packages = m_Program.Read(() => (UIPackagesTreeNode)Child(tree.Nodes[0], "Packages"));
            // Not waited on: closing asks whether to save in a modal question.
            IAsyncResult closing = m_Window.BeginInvoke((Func<DialogResult>)packages.CloseAllPackages);
            // Pressing No closes without saving; CloseAllPackages then returns OK.
            m_Program.Answer(DialogResult.No);
            Assert.Equal(DialogResult.OK, m_Window.EndInvoke(closing));
            Assert.DoesNotContain(RepositoryManager.Repositories, repository => repository is Package);
        }

        [Fact]
        public void SwitchesAreReadAfterTheProgramPathAndFilesAreNoSwitches()
        {
            // Reading starts at index 1, so "/autoRun" at index 0 is taken as the program path.
            // "/AUTORUN:yes" gives autoRun "yes" though cased differently, "-mode=quiet" gives
            // Mode "quiet", "/bare" with no value gives True, and a path like "/home/user/app.glf"
            // is no switch.
            Arguments arguments = new Arguments(new[] { "/autoRun", "/AUTORUN:yes", "-mode=quiet", "/home/user/app.glf", "/bare", "report.glp" }, 1);

            Assert.Equal("yes", arguments["autoRun"]);
            Assert.Equal("quiet", arguments["Mode"]);
            Assert.Equal(bool.TrueString, arguments["bare"]);
            Assert.Null(arguments["home"]);
            Assert.Null(arguments["missing"]);
            // With only the program path in the array, no switch is read.
            Assert.Null(new Arguments(new[] { "/autoRun:true" }, 1)["autoRun"]);
        }

        [Fact]
        public void ExitInTheTrayEndsTheProgramAndItsSession()
        {
            // Before exit the program's own session must still be running.
            Assert.Equal(SessionStatus.Running, Log.SessionSummary.Status);
            bool iconDisposed = false;
            NotifyIcon icon = (NotifyIcon)typeof(AnalystTrayManager).GetField("m_NotifyIcon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AnalystContext.Current.TrayManager);
            icon.Disposed += (sender, e) => iconDisposed = true;

            // Not waited through the window, which is disposed as the program ends; the program
            // thread's end is awaited instead.
            m_Program.ChooseInTray("m_ExitApplication");

            Assert.True(m_Program.ProgramThread.Join(RunningProgram.Patience), "The program did not end.");
            Assert.True(m_Window.IsDisposed);
            // The tray's icon goes with the tray, not later in finalization, once the display has closed.
            Assert.True(iconDisposed);
            // A normal exit ends the agent's session as Normal.
            Assert.Equal(SessionStatus.Normal, Log.SessionSummary.Status);
        }
    }
}
