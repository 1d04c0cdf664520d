/*
 * Each test gets the user repository node through SessionManagementTests.UserRepository and then
 * works on the tree's nodes. Child expands a node before searching its children, and Properties
 * opens a node's properties view and pumps messages so it loads. One test creates a search folder
 * through the new folder dialog, renames it through its properties and deletes it again. Another
 * reads the repository's own properties. The last walks the by-application group down to the
 * version node and compares its session ids with those of all sessions.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Xunit;
using static Garvatec.Monitor.Windows.UI.Tests.UserRepositoryWindowTests;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// Search folders, the properties of folders and of the repository, and the automatic folders of the user
    /// repository, through the tree's nodes. Each test leaves the repository's folders as it found them.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class SessionFoldersTests
    {
        private readonly UserRepositoryFixture m_Fixture;

        public SessionFoldersTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        private static TreeNode Child(TreeNode parent, string text)
        {
            // The groups list their values once they are expanded.
            parent.Expand();
            return parent.Nodes.Cast<TreeNode>().Single(node => node.Text == text);
        }

        /// <summary>
        /// Opens a node's properties as its menu does, showing them as the main window shows a window it is given.
        /// </summary>
        private static T Properties<T>(Garvatec.Windows.UI.UITreeNode node) where T : Form
        {
            // The cast throws if the node's properties view is not of the requested form type.
            T dialog = (T)node.OpenView("properties");
            // Show returns at once, unlike ShowDialog, so the test can fill in and click the
            // dialog itself.
            dialog.Show();
            Application.DoEvents();
            return dialog;
        }

        [Fact]
        public void ASearchFolderNeedsItsExpressionAndItsPropertiesRenameIt()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIRepositoryTreeNode repository = SessionManagementTests.UserRepository(window, view);
                // It starts true, so the assertion below passes only if the callback ran and saw
                // the button disabled.
                bool offeredWithoutExpression = true;
                RepositoryFolder folder = SessionManagementTests.Answer<NewFolderDialog, RepositoryFolder>(repository.AddFolder, dialog =>
                {
                    Find<TextBox>(dialog, "txtName").Text = "Desktop runs";
                    Find<RadioButton>(dialog, "optSearch").Checked = true;
                    // Read after choosing a search folder but before typing an expression: OK must
                    // be disabled until an expression is given.
                    offeredWithoutExpression = Find<Button>(dialog, "btnOK").Enabled;
                    // The expression selects the sessions of the agent program's application.
                    Find<TextBox>(dialog, "txtSearchExpression").Text = "Application_Name = '" + AgentProgram.Application + "'";
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                Assert.False(offeredWithoutExpression);
                Assert.Equal(RepositoryFolderType.Search, folder.FolderType);
                // IsType fails unless the node is exactly a search folder node, not a subclass.
                UIRepositorySearchFolderTreeNode node = Assert.IsType<UIRepositorySearchFolderTreeNode>(repository.NavigateToSubFolder(folder.Id));

                using (RepositoryFolderPropertiesDialog dialog = Properties<RepositoryFolderPropertiesDialog>(node))
                {
                    // The type label is built from the folder's select criteria.
                    Assert.Equal("Search folder: " + folder.SelectCriteria, Find<Label>(dialog, "lblType").Text);
                    Find<TextBox>(dialog, "txtName").Text = "Desktop sessions";
                    Find<Button>(dialog, "btnOK").PerformClick();
                }

                Assert.Equal("Desktop sessions", node.Text);
                // Deleting returns true, and the folder can no longer be found afterwards, so the
                // repository is left as it was.
                Assert.True(node.DeleteFolder());
                Assert.Null(repository.NavigateToSubFolder(folder.Id));
            }
        }

        [Fact]
        public void TheRepositorysPropertiesShowItsKindAndSessions()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIRepositoryTreeNode repository = SessionManagementTests.UserRepository(window, view);
                using (RepositoryPropertiesDialog dialog = Properties<RepositoryPropertiesDialog>(repository))
                {
                    Assert.Equal("Current user repository", Find<Label>(dialog, "lblType").Text);
                    // N0 formats with the current culture's group separators and no decimals; for
                    // example, 1234 becomes "1,234" under en-US.
                    Assert.Equal(m_Fixture.Repository.Sessions.Count.ToString("N0"), Find<Label>(dialog, "lblSessions").Text);
                    // The caption of the current user repository cannot be edited.
                    Assert.True(Find<TextBox>(dialog, "txtCaption").ReadOnly);
                }
            }
        }

        [Fact]
        public void TheAutomaticFoldersGroupByApplicationAndVersionAndShowNoEmptyGroups()
        {
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(new TestContainer()))
            {
                UIRepositoryTreeNode repository = SessionManagementTests.UserRepository(window, view);
                // The ids of all sessions are taken first so they can be compared with the version
                // folder's sessions.
                Guid[] all = SessionManagementTests.SessionIds(repository.AllSessionsNode);

                // The program's sessions carry no environment or promotion level, so neither grouping is shown.
                Assert.DoesNotContain(repository.Nodes.Cast<TreeNode>(), node => node.Text.StartsWith("View By ", StringComparison.Ordinal));

                TreeNode application = Child(Child(Child(repository, "View by Application"), AgentProgram.Product), AgentProgram.Application);
                // Child expanded only the product node; the application node must also be expanded
                // to list its version child.
                application.Expand();
                // Single requires exactly one version, so every session shares one application
                // version.
                UIRepositoryFolderTreeNodeBase version = (UIRepositoryFolderTreeNodeBase)application.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(m_Fixture.Repository.Sessions[0].ApplicationVersion.ToString(), version.Text);
                // Assert.Equal compares the arrays element by element, so the version folder must
                // list the same sessions in the same order as all sessions.
                Assert.Equal(all, SessionManagementTests.SessionIds(version));
            }
        }
    }
}
