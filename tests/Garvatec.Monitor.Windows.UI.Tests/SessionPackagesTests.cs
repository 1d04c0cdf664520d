using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// Packages as the tree's Packages node makes, opens and closes them. Each test closes the packages it opened.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class SessionPackagesTests
    {
        private static UIPackagesTreeNode Packages(Form window, UIRepositoryTreeView view)
        {
            TreeNode start = SessionManagementTests.UserRepository(window, view).Parent;
            return (UIPackagesTreeNode)start.Nodes.Cast<TreeNode>().Single(node => node.Text == "Packages");
        }

        private static UIRepositoryTreeNode[] Shown(UIPackagesTreeNode packages)
        {
            // A package added or removed on the progress dialog's thread reaches the tree through the window's queue.
            Application.DoEvents();
            return packages.Nodes.OfType<UIRepositoryTreeNode>().ToArray();
        }

        /// <summary>
        /// Runs a command that asks through a message box, which it may show on a thread of its own, and presses the
        /// button of the answer on the box's thread.
        /// </summary>
        private static T Reply<T>(Func<T> command, DialogResult answer)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    Button button = Application.OpenForms.Cast<Form>().Where(form => form.GetType().DeclaringType == typeof(MessageBox))
                        .SelectMany(form => form.Controls.OfType<Button>()).FirstOrDefault(item => item.Text == answer.ToString());
                    if (button != null)
                    {
                        timer.Stop();
                        button.BeginInvoke((MethodInvoker)button.PerformClick);
                    }
                };
                timer.Start();
                return command();
            }
        }

        /// <summary>
        /// Runs a command that asks where to save, giving the path in the dialog once it shows.
        /// </summary>
        private static void SaveTo(Action command, string path)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.Controls.OfType<Button>().Any(button => button.Text == "Save"));
                    if (dialog != null)
                    {
                        timer.Stop();
                        dialog.Controls.OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                        dialog.Controls.OfType<Button>().Single(button => button.Text == "Save").PerformClick();
                    }
                };
                timer.Start();
                command();
            }
        }

        [Fact]
        public void ANewPackageIsShownAndCloseAllAsksToSaveItFirst()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIPackagesTreeNode packages = Packages(window, view);
                packages.NewPackage();
                UIRepositoryTreeNode created = Shown(packages).Single();
                Assert.Equal("New Package", created.Text);

                // A session file merged into it through its node.
                string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product);
                created.ImportFiles(Directory.GetFiles(productFolder, "*.glf").Take(1).ToArray());
                Assert.Single(SessionManagementTests.SessionIds(created.AllSessionsNode));

                // The new package is unsaved: cancelling the question keeps it open, declining to save closes it.
                Assert.Equal(DialogResult.Cancel, Reply(packages.CloseAllPackages, DialogResult.Cancel));
                Assert.Same(created, Shown(packages).Single());
                Assert.Equal(DialogResult.OK, Reply(packages.CloseAllPackages, DialogResult.No));
                Assert.Empty(Shown(packages));
                Assert.DoesNotContain(created.Repository, RepositoryManager.Repositories);
            }
        }

        [Fact]
        public void FilesDroppedOnTheWindowOpenAsANewPackageWithoutAFileThatHoldsNoSession()
        {
            string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product);
            string notASession = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".glf");
            File.WriteAllText(notASession, "Not a session");
            string[] dropped = Directory.GetFiles(productFolder, "*.glf").Take(2).Concat(new[] { notASession }).ToArray();

            TestContainer container = new TestContainer();
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(container))
            {
                // The main window hands the dropped files to its tree.
                UIPackagesTreeNode packages = Packages(window, view);
                view.OpenFiles(dropped);
                File.Delete(notASession);

                UIRepositoryTreeNode merged = Shown(packages).Single();
                Assert.Same(merged, merged.TreeView.SelectedNode);
                Assert.Equal(2, SessionManagementTests.SessionIds(merged.AllSessionsNode).Length);
                Assert.IsType<UIRepositoryFolderView>(container.LastView);

                // Save All asks where to save the new package; saved, it closes without asking.
                string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".glp");
                SaveTo(view.SaveAll, saved);
                Assert.Equal(DialogResult.OK, packages.CloseAllPackages());
                Assert.True(Package.IsPackage(saved));
                File.Delete(saved);
            }
        }

        [Fact]
        public void APackageFileOpensWithItsSessionsAndADamagedOneDoesNot()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Packages" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // A package saved with the program's sessions, and a file by a package's name that is no package.
                string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product);
                string saved = Path.Combine(folder, "Saved.glp");
                using (ProgressMonitorStack monitors = new ProgressMonitorStack("Package"))
                using (Package package = new Package())
                {
                    package.MergeFolder(monitors, productFolder);
                    package.Save(monitors, saved);
                }

                string damaged = Path.Combine(folder, "Damaged.glp");
                File.WriteAllBytes(damaged, File.ReadAllBytes(saved).Take(100).ToArray());

                TestContainer container = new TestContainer();
                using (Form window = new Form())
                using (UIRepositoryTreeView view = new UIRepositoryTreeView(container))
                {
                    UIPackagesTreeNode packages = Packages(window, view);
                    packages.OpenPackage(saved);
                    UIRepositoryTreeNode opened = Shown(packages).Single();
                    Assert.Equal("Saved", opened.Text);
                    int sessions = Directory.GetFiles(productFolder, "*.glf").Length;
                    Assert.Equal(sessions, SessionManagementTests.SessionIds(opened.AllSessionsNode).Length);

                    // Its page counts the sessions it opened with by timeframe; the user picks one of them.
                    Control page = (Control)container.LastView;
                    GridControl timeframes = UserRepositoryWindowTests.Find<GridControl>(page, "sessionsSummaryGrid");
                    Assert.Equal(sessions, ((SessionsByTimeframeCollection)timeframes.DataSource).Single(timeframe => timeframe.Label == "All").Sessions);
                    ((GridView)UserRepositoryWindowTests.Find<GridControl>(page, "sessionsGrid").MainView).SelectRow(0);

                    // Opening it again shows the same package; the damaged file adds nothing.
                    packages.OpenPackage(saved);
                    packages.OpenPackage(damaged);
                    Assert.Same(opened, Shown(packages).Single());

                    // The ribbon's Save As asks for a new file for the selected package.
                    string copy = Path.Combine(folder, "Copy.glp");
                    opened.TreeView.SelectedNode = opened;
                    SaveTo(view.SaveAs, copy);
                    Assert.True(Package.IsPackage(copy));

                    // The ribbon's Close closes the selected package.
                    view.ClosePackage();
                    Assert.Empty(Shown(packages));
                    Assert.DoesNotContain(opened.Repository, RepositoryManager.Repositories);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
