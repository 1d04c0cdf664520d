using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Garvatec.Analyst.Data;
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
            return parent.Nodes.Cast<TreeNode>().Single(node => node.Text == text);
        }

        [Fact]
        public void TheUserRepositoryShowsItsFoldersAndSessions()
        {
            using (TestContainer container = new TestContainer())
            using (Form window = new Form())
            using (UIRepositoryTreeView view = new UIRepositoryTreeView(container))
            {
                // The tree is built when the view first shows.
                window.Controls.Add(view);
                window.Show();
                Application.DoEvents();
                TreeView tree = (TreeView)view.Controls.Find("repositoryTreeView", true).Single();

                TreeNode repository = Child(tree.Nodes[0], "User Repository");
                Assert.Equal(new[] { "Analyze Sessions", "All Sessions", "New Sessions", "Crashed Sessions", "View by Application" },
                    repository.Nodes.Cast<TreeNode>().Select(node => node.Text));
                // The agent wrote its sessions in a folder of the product, which the local sessions list too.
                Child(Child(repository, "View by Application"), AgentProgram.Product);
                Child(Child(tree.Nodes[0], "Local Sessions"), AgentProgram.Product);

                // Choosing a folder shows its sessions: both runs of the program.
                tree.SelectedNode = Child(repository, "All Sessions");
                UIRepositoryFolderView folder = Assert.IsType<UIRepositoryFolderView>(container.LastView);
                {
                    GridControl sessions = (GridControl)folder.Controls.Find("sessionsGrid", true).Single();
                    ISessionSummary[] shown = Enumerable.Range(0, sessions.DefaultView.RowCount).Select(row => (ISessionSummary)sessions.DefaultView.GetRow(row)).ToArray();
                    Assert.True(shown.Length == 2, "ds=" + (sessions.DataSource == null ? "null" : sessions.DataSource.GetType().Name + " " + ((System.Collections.IList)sessions.DataSource).Count) + " created=" + folder.Created + " visible=" + folder.Visible);
                    Assert.All(shown, session => Assert.Equal(AgentProgram.Application, session.Application));
                }
            }
        }
    }
}
