using System.Data;
using System.Linq;
using System.Windows.Forms;
using Garvatec.Reporting.UI;
using Xunit;
using static Garvatec.Monitor.Windows.UI.Tests.UserRepositoryWindowTests;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    [Collection(UserRepositoryCollection.Name)]
    public class ReportDefinitionsNavigatorTests
    {
        private readonly UserRepositoryFixture m_Fixture;

        public ReportDefinitionsNavigatorTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        [Fact]
        public void TheReportingPageShowsAReportForAProductOfTheUserRepository()
        {
            TestContainer container = new TestContainer();
            using (UIReportDefinitionsNavigator navigator = new UIReportDefinitionsNavigator(container))
            {
                ListBox reports = Find<ListBox>(navigator, "reportsList");
                Assert.Equal(new[] { "Product Health", "Product Errors" }, reports.Items.Cast<string>());

                // The choices come from the repository: its product, then that product's application.
                ComboBox product = Find<ComboBox>(navigator, "productCombo");
                Assert.Contains(AgentProgram.Product, product.Items.Cast<string>());
                product.SelectedItem = AgentProgram.Product;
                Assert.Equal(new[] { AgentProgram.Application }, Find<ComboBox>(navigator, "applicationCombo").Items.Cast<string>());

                Find<Button>(navigator, "showButton").PerformClick();

                TabControl tables = Find<TabControl>(navigator, "reportTables");
                DataTable versions = (DataTable)((DataGridView)tables.TabPages["ApplicationVersion"].Controls[0]).DataSource;
                DataRow version = versions.Rows.Cast<DataRow>().Single();
                Assert.Equal(AgentProgram.Product, version["ProductName"]);
                Assert.Equal(2, version["Sessions"]);
                Assert.Equal("Product Health for " + AgentProgram.Product, container.LastStatus);
            }
        }
    }
}
