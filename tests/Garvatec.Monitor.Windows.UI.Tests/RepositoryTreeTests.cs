/*
 * Shows the repository tree view in a form and pumps messages so the tree gets built. It then
 * walks the nodes by their text to check the user repository's folders, the sessions listed under
 * all, crashed and by-application, and the product folder under local sessions. The expected
 * sessions are the fixture's two runs of the agent program.
 */
using System.Linq;
using System.Windows.Forms;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    [Collection(UserRepositoryCollection.Name)]
    public class RepositoryTreeTests
    {
        private readonly UserRepositoryFixture m_Fixture;

        public RepositoryTreeTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        private static TreeNode Child(TreeNode parent, string text)
        {
            // Single throws when no child, or more than one, has the text, so a missing or
            // duplicated node fails the test.
            return parent.Nodes.Cast<TreeNode>().Single(node => node.Text == text);
        }

        private static string[] Applications(TreeNode folder)
        {
            // The cast throws InvalidCastException if the node is not a folder node.
            return ((UIRepositoryFolderTreeNodeBase)folder).Sessions.Select(session => session.Application).ToArray();
        }

        [Fact]
        public void TheUserRepositoryShowsItsFoldersAndSessions()
        {
            TestContainer container = new TestContainer();
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(container))
            {
                // The tree is built when the view first shows.
                window.Controls.Add(view);
                window.Show();
                // Pumps pending window messages so the build started by showing the view runs
                // before the tree is searched.
                Application.DoEvents();
                // Passing true searches nested child controls, not only the view's direct
                // children.
                TreeView tree = (TreeView)view.Controls.Find("repositoryTreeView", true).Single();

                TreeNode repository = Child(tree.Nodes[0], "User Repository");
                Assert.Equal(new[] { "Analyze Sessions", "All Sessions", "New Sessions", "Crashed Sessions", "View by Application" },
                    repository.Nodes.Cast<TreeNode>().Select(node => node.Text));

                // Both runs of the program are in the repository; neither crashed.
                Assert.Equal(new[] { AgentProgram.Application, AgentProgram.Application }, Applications(Child(repository, "All Sessions")));
                Assert.Empty(Applications(Child(repository, "Crashed Sessions")));
                // Only the count is checked here: both sessions are grouped under the product.
                Assert.Equal(2, Applications(Child(Child(repository, "View by Application"), AgentProgram.Product)).Length);

                // The agent's log folder holds a folder for the product, which the local sessions list.
                Child(Child(tree.Nodes[0], "Local Sessions"), AgentProgram.Product);
            }
        }
    }
}
