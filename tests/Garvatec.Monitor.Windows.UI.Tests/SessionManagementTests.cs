/*
 * Drives the repository tree's session commands against the user repository that a test collection
 * shares: merging files and folders, removing sessions, adding and deleting folders, and marking
 * sessions read and unread. UserRepository puts the tree on a shown form and returns the "User
 * Repository" node. Answer and Pick reply to the modal dialogs a command opens, using a WinForms
 * timer that ticks inside the dialog's modal loop. SessionIds pumps pending messages and returns
 * sorted ids, so that snapshots compare element by element. Each test removes the sessions,
 * temporary files and folders it adds, so later tests see the repository unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// Managing the sessions of the user repository as the tree's commands do: merging files, user folders and
    /// marking sessions read. Each test leaves the repository as the other tests of the collection expect it.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class SessionManagementTests : UserRepositoryWindowTests
    {
        /// <summary>
        /// The fixture goes to the base class, whose m_Fixture the tests use to reach the
        /// repository directly.
        /// </summary>
        public SessionManagementTests(UserRepositoryFixture fixture)
            : base(fixture)
        {
        }

        /// <summary>
        /// Shows the tree as the main window does and gives the user repository's node.
        /// </summary>
        internal static UIRepositoryTreeNode UserRepository(Form window, UIRepositoryTreeView view)
        {
            // The tree gets a bar manager before it is shown, as the main window's ribbon gives it
            // one.
            view.BarManager = new DevExpress.XtraBars.BarManager();
            window.Controls.Add(view);
            window.Show();
            // Pumps the messages queued by showing the window before the tree's nodes are read.
            Application.DoEvents();
            TreeView tree = Find<TreeView>(view, "repositoryTreeView");
            // Single throws when no child of the root, or more than one, has this text, so a
            // missing repository node fails the test here.
            UIRepositoryTreeNode repository = (UIRepositoryTreeNode)tree.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text == "User Repository");
            repository.Expand();
            return repository;
        }

        /// <summary>
        /// Runs a command that asks through a modal dialog, handing the dialog to a reply once it shows.
        /// </summary>
        internal static TResult Answer<TDialog, TResult>(Func<TResult> command, Action<TDialog> reply) where TDialog : Form
        {
            // A WinForms timer ticks on the UI thread, so its handler still runs while the command
            // blocks in a modal loop; it polls every 50 ms until a dialog of the type is visible
            // and modal.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // With TDialog as Form, as Pick uses it, any visible modal form matches.
                    TDialog dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault(form => form.Visible && form.Modal);
                    if (dialog != null)
                    {
                        // Stopped before the reply, so the reply runs once even if clicking pumps
                        // messages while another tick comes due.
                        timer.Stop();
                        reply(dialog);
                    }
                };
                timer.Start();
                // The command blocks until the reply closes its dialog, and its result is passed
                // through. The using disposes the timer afterwards, including when the command
                // throws.
                return command();
            }
        }

        /// <summary>
        /// Pumping first lets updates queued to the window reach the folder's Sessions. Sorting
        /// makes two snapshots of the same set equal under Assert.Equal.
        /// </summary>
        internal static Guid[] SessionIds(UIRepositoryFolderTreeNodeBase folder)
        {
            Application.DoEvents();
            return folder.Sessions.Select(session => session.Id).OrderBy(id => id).ToArray();
        }

        [Fact]
        public void MergeFilesBringsInANewSessionSkippingAFileThatIsNotOneAndRemoveDeletesIt()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIRepositoryTreeNode repository = UserRepository(window, view);
                // A snapshot taken before the merge, so the new session can be found by set
                // difference.
                Guid[] before = SessionIds(repository.AllSessionsNode);

                // The program ran once more; the user merges its new file along with one that holds no session.
                AgentProgram.Run();
                // The agent writes to a folder per product under the log path, and the file
                // created last belongs to the run just made.
                string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product);
                string newFile = Directory.GetFiles(productFolder, "*.glf").OrderBy(File.GetCreationTimeUtc).Last();
                // A file with the session extension but plain text content, which the merge has to
                // skip.
                string notASession = Path.Combine(productFolder, "notes.glf");
                File.WriteAllText(notASession, "Not a session");
                try
                {
                    // The non-session file comes first, so the real file is merged only if the
                    // merge carries on past the bad one.
                    repository.ImportFiles(new[] { notASession, newFile });
                }
                finally
                {
                    // Deleted in finally so that the log folder holds only session files for later
                    // tests, even if the import throws.
                    File.Delete(notASession);
                }

                // Single also asserts that exactly one session came in, so the text file added
                // none.
                Guid added = SessionIds(repository.AllSessionsNode).Except(before).Single();

                // Declining the confirmation keeps the session; agreeing deletes it.
                Assert.False(Answer<RemoveSessionConfirmDialog, bool>(() => repository.RemoveSessions(new[] { added }),
                    dialog => Find<Button>(dialog, "btnCancel").PerformClick()));
                Assert.Contains(added, SessionIds(repository.AllSessionsNode));
                Assert.True(Answer<RemoveSessionConfirmDialog, bool>(() => repository.RemoveSessions(new[] { added }),
                    dialog => Find<Button>(dialog, "btnOK").PerformClick()));
                // Comparing with the sorted snapshot shows the repository is back as it was.
                Assert.Equal(before, SessionIds(repository.AllSessionsNode));
            }
        }

        /// <summary>
        /// Runs a merge command of the tree, picking the file or folder in the dialog it opens as a user does.
        /// </summary>
        private static void Pick(Action command, string path)
        {
            // Form as the dialog type matches the first visible modal form, whether it is a file
            // dialog or a folder browser. The true result only satisfies Answer's signature.
            Answer<Form, bool>(() =>
            {
                command();
                return true;
            }, dialog =>
            {
                // Only the folder browser holds a tree of folders. The file dialog takes the path
                // in the editable combo box.
                TreeView folders = dialog.Controls.OfType<TreeView>().SingleOrDefault();
                if (folders == null)
                {
                    // Of the dialog's combo boxes, the one with DropDown style is the editable
                    // name field.
                    dialog.Controls.OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                }
                else
                {
                    // The folder browser lists the computer's folders below its root, one level at a time.
                    TreeNode node = folders.Nodes[0].Nodes.Cast<TreeNode>().Single(item => item.Text == "My Computer");
                    node.Expand();
                    // Under My Computer, the node tagged "/" is the file system root. A path such
                    // as "/tmp/Merge1a2b" then splits into "tmp" and "Merge1a2b", and
                    // RemoveEmptyEntries drops the empty piece before the leading slash.
                    node = node.Nodes.Cast<TreeNode>().Single(item => "/".Equals(item.Tag));
                    foreach (string folder in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Each level is expanded before its children are searched.
                        node.Expand();
                        node = node.Nodes.Cast<TreeNode>().Single(item => item.Text == folder);
                    }

                    folders.SelectedNode = node;
                }

                // The file dialog confirms with Open, the folder browser with OK.
                dialog.Controls.OfType<Button>().Single(button => button.Text == "Open" || button.Text == "OK").PerformClick();
            });
        }

        [Fact]
        public void TheRibbonsMergeFilesAndMergeFolderBringInWhatTheUserPicks()
        {
            // A GUID in "N" format, 32 hex digits, gives each run its own folder name.
            string folder = Path.Combine(Path.GetTempPath(), "Merge" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIRepositoryTreeNode repository = UserRepository(window, view);
                Guid[] before = SessionIds(repository.AllSessionsNode);

                // Two more runs of the program, whose files the user keeps in a folder of their own.
                string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), AgentProgram.Product);
                string[] files = new string[2];
                for (int run = 0; run < files.Length; run++)
                {
                    AgentProgram.Run();
                    files[run] = Path.Combine(folder, "Run" + run + ".glf");
                    // Moving rather than copying leaves the log folder holding the same files as
                    // before the runs, while the user folder gets both new ones.
                    File.Move(Directory.GetFiles(productFolder, "*.glf").OrderBy(File.GetCreationTimeUtc).Last(), files[run]);
                }

                // The ribbon merges into the repository of the selected node.
                repository.TreeView.SelectedNode = repository;
                Pick(view.ImportFiles, files[0]);
                Guid first = SessionIds(repository.AllSessionsNode).Except(before).Single();
                // The folder holds both files, including the one already merged. Except yields
                // distinct ids, so exactly two added ids means the first file's session plus the
                // second's.
                Pick(view.ImportFolder, folder);
                Guid[] added = SessionIds(repository.AllSessionsNode).Except(before).ToArray();
                Assert.Equal(2, added.Length);
                Assert.Contains(first, added);

                using (ProgressMonitorStack monitors = new ProgressMonitorStack("Removing"))
                {
                    // Removed through the repository directly, which needs no confirmation dialog,
                    // to restore the shared state.
                    m_Fixture.Repository.Remove(monitors, added);
                }
            }

            // Deleted recursively with both moved files once the window is disposed.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ANewFolderNeedsANameNotTakenAndDeleteRemovesIt()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIRepositoryTreeNode repository = UserRepository(window, view);
                // AddFolder returns the folder that the dialog created once OK is pressed.
                RepositoryFolder folder = Answer<NewFolderDialog, RepositoryFolder>(repository.AddFolder, dialog =>
                {
                    Find<TextBox>(dialog, "txtName").Text = "Reviewed";
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                Assert.Equal("Reviewed", folder.Name);
                // NavigateToSubFolder finds the folder's node by id; later in the test it gives
                // null once the folder is deleted.
                UIRepositoryFolderTreeNodeBase folderNode = repository.NavigateToSubFolder(folder.Id);
                Assert.NotNull(folderNode);

                // A second folder of the same name cannot be confirmed, only cancelled.
                bool offered = true;
                Assert.Null(Answer<NewFolderDialog, RepositoryFolder>(repository.AddFolder, dialog =>
                {
                    Find<TextBox>(dialog, "txtName").Text = "Reviewed";
                    offered = Find<Button>(dialog, "btnOK").Enabled;
                    Find<Button>(dialog, "btnCancel").PerformClick();
                }));
                Assert.False(offered);

                // DeleteFolder reports success, and the repository's Folders, keyed by name, no
                // longer hold it.
                Assert.True(folderNode.DeleteFolder());
                Assert.False(m_Fixture.Repository.Folders.ContainsKey("Reviewed"));
                Assert.Null(repository.NavigateToSubFolder(folder.Id));
            }
        }

        [Fact]
        public void MarkingSessionsReadTakesThemOutOfNewSessionsAndUnreadPutsThemBack()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIRepositoryTreeNode repository = UserRepository(window, view);
                // Marking all sessions unread last leaves every session in New Sessions, as the
                // other tests of the collection expect.
                Guid[] all = SessionIds(repository.AllSessionsNode);

                Assert.True(repository.MarkSessionsRead(all));
                Assert.Empty(SessionIds(repository.NewSessionsNode));

                Assert.True(repository.MarkSessionsUnread(all));
                Assert.Equal(all, SessionIds(repository.NewSessionsNode));
            }
        }
    }
}
