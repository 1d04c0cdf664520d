/*
 * Drives desktop windows on the test's own thread and checks which thread does the work. Each step
 * pumps messages with Application.DoEvents or a WinForms timer, because that thread must run every
 * window. One test opens and closes a session window twice. Another answers the save prompt that
 * Close All raises for an unsaved package. The last blocks a mount pass inside a collection event
 * and checks that a refresh on another thread still ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// The desktop's windows and lists on Mono, whose forms take one thread: a session window opens in the main
    /// window's loop, and refreshing a list never waits for a pass that waits for the window's thread.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class DesktopThreadingTests : UserRepositoryWindowTests
    {
        public DesktopThreadingTests(UserRepositoryFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void ASessionWindowOpensOnTheWindowsThreadAndOpensAgainOnceClosed()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIRepositoryFolderTreeNodeBase folder = SessionManagementTests.UserRepository(window, view).AllSessionsNode;
                Guid sessionId = SessionManagementTests.SessionIds(folder)[0];
                // Two rounds: the second shows that a session closed in the first can be displayed
                // again.
                for (int time = 0; time < 2; time++)
                {
                    bool closed = false;
                    IUIView sessionView = folder.DisplaySession(sessionId, false);
                    sessionView.ViewClosed += (sender, e) => closed = true;
                    UISessionView shown = null;
                    // Pumps messages for up to 60 seconds until a visible session window appears,
                    // since it opens in the message loop and not inside DisplaySession.
                    for (Stopwatch waited = Stopwatch.StartNew(); (shown == null) && (waited.Elapsed.TotalSeconds < 60); Application.DoEvents())
                    {
                        shown = Application.OpenForms.OfType<UISessionView>().FirstOrDefault(form => form.Visible);
                    }

                    // InvokeRequired is false only if the window was created on this thread, the
                    // one pumping messages.
                    Assert.False(shown.InvokeRequired);
                    sessionView.Close(CloseReason.UserClosing);
                    // Lets the close run before ViewClosed and disposal are checked.
                    Application.DoEvents();
                    Assert.True(closed && shown.IsDisposed);
                }
            }
        }

        [Fact]
        public void ThePromptToSaveAPackageClosedInTheBackgroundIsShownOnTheWindowsThread()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                UIPackagesTreeNode packages = (UIPackagesTreeNode)SessionManagementTests.UserRepository(window, view).Parent.Nodes.Cast<TreeNode>().Single(node => node.Text == "Packages");
                // Makes a new, unsaved package; the Single below needs it to be the only package
                // node.
                packages.NewPackage();
                string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product);
                // Imports at most one session file from the product's log folder, which leaves the
                // package with unsaved changes.
                packages.Nodes.OfType<UIRepositoryTreeNode>().Single().ImportFiles(Directory.GetFiles(productFolder, "*.glf").Take(1).ToArray());

                // Close All closes the packages on the progress dialog's thread; the question about the unsaved one is
                // answered No once it shows.
                bool? onWindowsThread = null;
                // Ticks run on this thread while CloseAllPackages pumps messages, so they can spot
                // the prompt as soon as it opens.
                timer.Tick += (sender, e) =>
                {
                    // Finds the prompt as an open form whose type is nested in MessageBox.
                    Form prompt = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().DeclaringType == typeof(MessageBox));
                    if (prompt != null)
                    {
                        // Stopped first, so the prompt is answered only once.
                        timer.Stop();
                        onWindowsThread = !prompt.InvokeRequired;
                        // The click is queued on the prompt's own thread rather than made from
                        // inside the tick.
                        prompt.BeginInvoke((MethodInvoker)prompt.Controls.OfType<Button>().Single(button => button.Text == "No").PerformClick);
                    }
                };
                timer.Start();

                Assert.Equal(DialogResult.OK, packages.CloseAllPackages());
                // A null value fails here too, which means the prompt never appeared.
                Assert.True(onWindowsThread);
            }
        }

        [Fact]
        public void RefreshingTheLocalRepositoriesDoesNotWaitForAPassThatWaitsForTheWindowsThread()
        {
            // A product's folder appears in the agent's log folder; mounting it waits for the window's thread, as the
            // Local Sessions node's handler does, while that thread refreshes the list as the node's load does.
            string folder = Path.Combine(LocalRepository.DefaultRepositoryPath, "Threading" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ManualResetEvent mounting = new ManualResetEvent(false);
            ManualResetEvent answered = new ManualResetEvent(false);
            // Stands in for a handler that waits for the window thread: it signals that the mount
            // has reached it, then blocks for up to 30 seconds.
            EventHandler<CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository>> waitForWindow = (sender, e) =>
            {
                if ((e.Action == CollectionAction.Added) && (e.Subject.Name == folder))
                {
                    mounting.Set();
                    answered.WaitOne(30000);
                }
            };
            // Subscribed before the manager is created, so the mount that the manager starts is
            // caught.
            RepositoryManager.Repositories.CollectionChanged += waitForWindow;
            try
            {
                using (LocalRepositoryManager manager = new LocalRepositoryManager(null))
                {
                    // Makes sure the pass is blocked inside the handler before the refresh begins.
                    Assert.True(mounting.WaitOne(30000));
                    Thread refresh = new Thread(() => manager.Refresh(false, true));
                    refresh.Start();
                    // The refresh must finish within 5 seconds while the pass is still blocked, so
                    // it cannot be waiting on that pass.
                    Assert.True(refresh.Join(5000), "The refresh waited for the pass.");
                }
            }
            finally
            {
                // Released in finally, so the blocked handler ends whether the assertions pass or
                // fail; then the repository and folder are removed.
                answered.Set();
                RepositoryManager.Repositories.CollectionChanged -= waitForWindow;
                IAnalystRepository mounted;
                if (RepositoryManager.Repositories.TryGetValue(folder, out mounted))
                {
                    RepositoryManager.Repositories.Remove(mounted);
                }
                Directory.Delete(folder, true);
            }
        }
    }
}
