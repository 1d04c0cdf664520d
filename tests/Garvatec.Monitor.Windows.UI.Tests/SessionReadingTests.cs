/*
 * Follows a session from the user repository's "All Sessions" folder into its session window and
 * that window's parts, using the repository and sessions of the shared fixture. AllSessions shows
 * the tree and returns the folder node. OpenAndClose opens a session through the folder and pumps
 * messages until the window, which runs on its own thread, reports that it closed.
 * WithSessionWindow builds a session window directly from a session the fixture reads, and
 * disposes it after the test's action. AnswerDialog replies to modal dialogs from a timer.
 * Controls are reached by name with Find and FindAll, and protected input handlers are invoked by
 * reflection in place of real mouse and key input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// Reading a session as the user reaches it: the repository folder's session list, the session window and
    /// its parts.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class SessionReadingTests : UserRepositoryWindowTests
    {
        /// <summary>
        /// The fixture goes to the base class, which exposes it as m_Fixture.
        /// </summary>
        public SessionReadingTests(UserRepositoryFixture fixture)
            : base(fixture)
        {
        }

        private static TreeNode Child(TreeNode parent, string text)
        {
            // Single fails the test when no child, or more than one, has the text.
            return parent.Nodes.Cast<TreeNode>().Single(node => node.Text == text);
        }

        /// <summary>
        /// Shows the tree as the main window does and gives the user repository's folder of all sessions.
        /// </summary>
        private static UIRepositoryFolderTreeNodeBase AllSessions(Form window, UIRepositoryTreeView view)
        {
            // The main window gives the tree its ribbon's bar manager for the context menus.
            view.BarManager = new DevExpress.XtraBars.BarManager();
            window.Controls.Add(view);
            window.Show();
            Application.DoEvents();
            TreeView tree = Find<TreeView>(view, "repositoryTreeView");
            // Two levels down from the tree's root: the repository node, then its folder of all
            // sessions.
            return (UIRepositoryFolderTreeNodeBase)Child(Child(tree.Nodes[0], "User Repository"), "All Sessions");
        }

        /// <summary>
        /// Opens a session from the folder as the grid's Open does and waits for its window, which runs on a
        /// thread of its own, to close; the window is closed once it shows.
        /// </summary>
        private static void OpenAndClose(TestContainer container, UIRepositoryFolderTreeNodeBase folder, Guid sessionId)
        {
            // Set from ViewClosed. WaitOne(100) wakes every 100 ms, so this thread keeps pumping
            // its own messages while it waits.
            ManualResetEvent closed = new ManualResetEvent(false);
            IUIView sessionView = folder.DisplaySession(sessionId, false);
            sessionView.ViewClosed += (sender, e) => closed.Set();
            Stopwatch waited = Stopwatch.StartNew();
            while (!closed.WaitOne(100))
            {
                Application.DoEvents();
                // Once shown, the window clears the busy status it began with.
                if ((sessionView.Text != "Session") && (container.LastStatus == null))
                {
                    // Close may be called on several passes until ViewClosed arrives.
                    sessionView.Close(CloseReason.UserClosing);
                }
                // Fails after 60 seconds, so a window that never closes does not hang the run.
                Assert.True(waited.Elapsed.TotalSeconds < 60, "The session window did not close.");
            }
        }

        /// <summary>
        /// Shows a session's window as the folder's Open does and hands it over.
        /// </summary>
        private void WithSessionWindow(Action<UISessionView, Session> use)
        {
            Session session = m_Fixture.ReadSession();
            using (UISessionView window = new UISessionView((IAnalystRepository)m_Fixture.Repository, session, m_Fixture.SessionAddIns(session), null))
            {
                // Showing and pumping lets the window's controls load before the action looks for
                // them.
                window.Show();
                Application.DoEvents();
                // The action runs inside the using, so the window is disposed after it, including
                // when an assertion throws.
                use(window, session);
            }
        }

        /// <summary>
        /// Runs an action that shows a modal dialog, handing the dialog to a reply once it shows.
        /// </summary>
        private static void AnswerDialog<T>(Action show, Action<T> reply) where T : Form
        {
            // Works like the modal-dialog helper in SessionManagementTests but returns nothing.
            // The finally disposes the timer even when the action throws.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible && form.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    reply(dialog);
                }
            };
            timer.Start();
            try
            {
                // Blocks in the dialog's modal loop until the reply closes it.
                show();
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void AFolderListsItsSessionsWhichOpenInTheirOwnWindow()
        {
            TestContainer container = new TestContainer();
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(container))
            {
                UIRepositoryFolderTreeNodeBase folder = AllSessions(window, view);
                // OpenView hands the view it creates to the container, which records it as
                // LastView.
                UIRepositoryFolderView folderView = (UIRepositoryFolderView)folder.OpenView(string.Empty);
                Assert.Same(folderView, container.LastView);
                // The main window shows the view in its document area, which loads it.
                window.Controls.Add(folderView);
                Application.DoEvents();

                // The filters offer all or the one value; the grid lists both runs.
                Assert.Equal(AgentProgram.Product, Find<Label>(Find<UIDBDropdownList>(folderView, "cboProduct"), "lblSingleValue").Text);
                UISessionsMasterDetail grid = Find<UISessionsMasterDetail>(folderView, "sessionsMasterDetail");
                Assert.Equal(2, grid.Sessions.Count);

                // A null status afterwards shows that the window cleared its busy status once it
                // was shown.
                OpenAndClose(container, folder, grid.Sessions[0].Id);
                Assert.Null(container.LastStatus);
            }
        }

        [Fact]
        public void ASessionWhoseFileHasGoneIsReportedInsteadOfShown()
        {
            TestContainer container = new TestContainer();
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(container))
            {
                UIRepositoryFolderTreeNodeBase folder = AllSessions(window, view);
                Guid sessionId = folder.Sessions[0].Id;
                // The repository's copy of the session's file, not the one the agent wrote in its log folder.
                string logFolder = PathManager.FindBestPath(PathType.Logs);
                // Searches every .glf file under XDG_DATA_HOME and excludes those under the
                // agent's log folder. Each remaining file is read to match the session id, and
                // Single requires exactly one repository copy.
                string file = Directory.GetFiles(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "*.glf", SearchOption.AllDirectories)
                    .Single(path => !path.StartsWith(logFolder) && IsFileOf(path, sessionId));
                // Renamed rather than deleted, so the finally can put the file back for the tests
                // that follow.
                File.Move(file, file + ".gone");
                try
                {
                    OpenAndClose(container, folder, sessionId);
                    // The folder reports the missing file through the container's status instead
                    // of showing the session.
                    Assert.Equal("No data files are available for the specified session.", container.LastStatus);
                }
                finally
                {
                    File.Move(file + ".gone", file);
                }
            }
        }

        private static bool IsFileOf(string path, Guid sessionId)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                // Reads the file into a new SessionCollection and compares the id of the session
                // it yields.
                return new SessionCollection().Add(stream, false).Id == sessionId;
            }
        }

        [Fact]
        public void FindMovesToTheMatchingMessageAndSaysWhenThereIsNone()
        {
            WithSessionWindow((window, session) =>
            {
                UILogMessages view = Find<UILogMessages>(window, "logMessages");
                GridEX grid = Find<GridEX>(view, "messagesGrid");

                // A match moves the grid's current row to it, and the row's DataRow is the
                // LogMessage.
                Assert.True(view.Find("Worker failed"));
                Assert.Equal("Worker failed", ((LogMessage)grid.GetRow().DataRow).Caption);

                // Several captions hold an "a": next moves on to a later one, previous comes back.
                Assert.True(view.Find("a"));
                // The row index is kept, so FindPrevious can be checked to return to the same row.
                int first = grid.Row;
                Assert.True(view.FindNext());
                Assert.True(grid.Row > first);
                Assert.True(view.FindPrevious());
                Assert.Equal(first, grid.Row);

                // After a failed search, next and previous have no match to move to and return
                // false too.
                Assert.False(view.Find("No message says this"));
                Assert.False(view.FindNext());
                Assert.False(view.FindPrevious());
            });
        }

        [Fact]
        public void ExportAsksForAFileAndWritesNoneWhenCanceled()
        {
            WithSessionWindow((window, session) =>
            {
                UILogMessages view = Find<UILogMessages>(window, "logMessages");
                string title = null;
                // Starting values that the call has to overwrite: the destination becomes null and
                // the result becomes Cancel.
                string destination = "unchanged";
                DialogResult result = DialogResult.None;
                AnswerDialog<Form>(() => result = view.Export(out destination), dialog =>
                {
                    title = dialog.Text;
                    // Closing the dialog without pressing a button counts as cancelling.
                    dialog.Close();
                });

                Assert.Equal("Export Log Messages to Excel", title);
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Null(destination);
            });
        }

        [Fact]
        public void TheFilterEditorAndGroupByBoxShowOnRequest()
        {
            WithSessionWindow((window, session) =>
            {
                UILogMessages view = Find<UILogMessages>(window, "logMessages");
                view.ShowFilterEditor = true;
                view.ShowGroupByBox = true;
                // The filter editor lives in the split container's first panel, so showing it
                // uncollapses that panel and hiding it collapses it again.
                Assert.False(Find<SplitContainer>(view, "messagesGridSplitContainer").Panel1Collapsed);
                Assert.True(Find<GridEX>(view, "messagesGrid").GroupByBoxVisible);

                view.ShowFilterEditor = false;
                Assert.True(Find<SplitContainer>(view, "messagesGridSplitContainer").Panel1Collapsed);
            });
        }

        [Fact]
        public void TheCategoryTreeListsTheProgramsCategories()
        {
            WithSessionWindow((window, session) =>
            {
                // A category holding errors opens by itself, listing its own categories.
                TreeNode[] nodes = window.Controls.Find("messageTreeView", true).OfType<TreeView>().SelectMany(tree => Descendants(tree.Nodes)).ToArray();
                // Single requires exactly one "UI Tests" category across all the trees.
                TreeNode category = nodes.Single(node => node.Text == "UI Tests");
                Assert.True(category.IsExpanded);
                Assert.Equal(new[] { "Program" }, category.Nodes.Cast<TreeNode>().Select(node => node.Text));
            });
        }

        private static IEnumerable<TreeNode> Descendants(TreeNodeCollection nodes)
        {
            // Walks depth first, giving each node before its children: a node A with child B
            // yields A, then B.
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Descendants(node.Nodes)));
        }

        [Fact]
        public void AMessageShowsItsDetailsBelowTheGridAndInAWindowOfItsOwn()
        {
            WithSessionWindow((window, session) =>
            {
                UILogMessages view = Find<UILogMessages>(window, "logMessages");
                // Find selects the message's row, and the detail view below the grid follows the
                // selection.
                Assert.True(view.Find("Falling back to defaults"));
                UILogMessageDetailView details = FindAll<UILogMessageDetailView>(window).Single();
                Assert.Equal("Falling back to defaults", details.LogMessage.Caption);
                Assert.StartsWith("Exception: System.InvalidOperationException", Find<UIExceptionDetail>(details, "exceptionMessage").Title);

                // A double click on the message's row opens it in a window of its own.
                ListView rows = FindAll<ListView>(Find<GridEX>(view, "messagesGrid")).Single();
                // OnDoubleClick is protected, so it is invoked by reflection to raise DoubleClick
                // without real mouse input.
                typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(rows, new object[] { EventArgs.Empty });
                Application.DoEvents();
                // The using disposes the pop-out window once it has been checked.
                using (UILogMessageView popOut = Application.OpenForms.OfType<UILogMessageView>().Single())
                {
                    Assert.Same(details.LogMessage, popOut.LogMessage);
                }
            });
        }

        [Fact]
        public void ACommentIsAddedThroughItsDialogAndNotWhenCanceled()
        {
            WithSessionWindow((window, session) =>
            {
                UILogMessageDetailView details = FindAll<UILogMessageDetailView>(window).Single();
                // The message is set on the detail view directly instead of being selected in the
                // grid.
                details.LogMessage = session.Messages.Cast<LogMessage>().First(message => message.Caption == "Worker failed");
                UIComments comments = Find<UIComments>(details, "commentsList");
                // The toolbar item is matched by its raw text, including the mnemonic's ampersand.
                ToolStripItem newComment = FindAll<ToolStrip>(comments).SelectMany(bar => bar.Items.Cast<ToolStripItem>()).Single(item => item.Text == "&New");

                AnswerDialog<UINewCommentDialog>(newComment.PerformClick, dialog =>
                {
                    Find<TextBox>(dialog, "txtCaption").Text = "Seen on the test machine";
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                // The cancelled second dialog must add nothing, so exactly one caption is left.
                AnswerDialog<UINewCommentDialog>(newComment.PerformClick, dialog => Find<Button>(dialog, "btnCancel").PerformClick());

                Assert.Equal(new[] { "Seen on the test machine" }, comments.Comments.Cast<Comment>().Select(comment => comment.Caption));
            });
        }

        [Fact]
        public void TheSessionDetailsShowItsPropertiesAssembliesThreadsAndFile()
        {
            WithSessionWindow((window, session) =>
            {
                // The user picks the session details tab beside the messages.
                FindAll<Janus.Windows.UI.Dock.UIPanelGroup>(window).Single(group => group.Name == "contentPanelGroup").SelectedPanel =
                    FindAll<Janus.Windows.UI.Dock.UIPanel>(window).Single(panel => panel.Name == "sessionDetailsPanel");
                // Pumps messages so the newly selected tab can load its details.
                Application.DoEvents();
                UISessionDetails details = FindAll<UISessionDetails>(window).Single();
                // The properties grid shows one row for each of the session summary's properties.
                Assert.Equal(session.Summary.Properties.Count, FindAll<DevExpress.XtraGrid.GridControl>(FindAll<UIProperties>(details).Single()).Single().MainView.RowCount);
                Assert.NotEqual(0, Find<GridEX>(details, "assembliesGrid").RecordCount);
                Assert.True(Find<GridEX>(details, "threadsGrid").RecordCount >= 2);

                string totalSize = null;
                // The label is read before closing, because the dialog's controls are gone once
                // the call returns.
                AnswerDialog<Internal.SessionFileSummaryDialog>(Find<Button>(details, "btnSessionFileSummary").PerformClick, dialog =>
                {
                    totalSize = Find<Label>(dialog, "lblTotalSize").Text;
                    dialog.Close();
                });
                Assert.StartsWith("Total Size: ", totalSize);
            });
        }

        [Fact]
        public void F11ShowsTheSessionFullScreen()
        {
            WithSessionWindow((window, session) =>
            {
                // The window previews its children's keys; F11 is read when the key comes up.
                typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(window, new object[] { new KeyEventArgs(Keys.F11) });
                // Pumps messages so the full-screen window opens and is listed in OpenForms.
                Application.DoEvents();

                using (UISessionFullScreenView fullScreen = Application.OpenForms.OfType<UISessionFullScreenView>().Single())
                {
                    Assert.Equal(session.Caption, fullScreen.Text);
                    // The full-screen grid shows every message of the session.
                    Assert.Equal(session.Messages.Count, Find<GridEX>(fullScreen, "messagesGrid").RecordCount);
                }
            });
        }

        [Fact]
        public void ClosingTheSessionWindowClosesItsFullScreenView()
        {
            WithSessionWindow((window, session) =>
            {
                typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(window, new object[] { new KeyEventArgs(Keys.F11) });
                Application.DoEvents();
                // Kept before the session window closes, so its disposal can be checked
                // afterwards.
                UISessionFullScreenView fullScreen = Application.OpenForms.OfType<UISessionFullScreenView>().Single();

                // Closing the session window closes and releases the full-screen view with it.
                Assert.True(window.Close(CloseReason.UserClosing));
                Assert.True(fullScreen.IsDisposed);
            });
        }
    }
}
