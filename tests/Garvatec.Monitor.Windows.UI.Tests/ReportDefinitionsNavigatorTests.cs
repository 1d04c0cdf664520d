/*
 * Exercises the report definitions navigator as a user would. It checks the two reports offered,
 * then runs an agent program for a new product in an application domain of its own and merges that
 * product's log folder into the shared user repository. Reopening the product list makes the
 * merged product selectable, and showing the report yields one version row with one session and a
 * status line naming the product.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Garvatec.Data;
using Garvatec.Reporting.UI;
using Xunit;
using static Garvatec.Monitor.Windows.UI.Tests.UserRepositoryWindowTests;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// The collection shares one user repository fixture with the other UI tests, and xUnit runs
    /// the tests of one collection one after another.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class ReportDefinitionsNavigatorTests
    {
        private readonly UserRepositoryFixture m_Fixture;

        public ReportDefinitionsNavigatorTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        [Fact]
        public void TheReportingPageShowsAReportForAProductMergedAfterThePageWasBuilt()
        {
            const string Product = "UIReportsProgram";
            TestContainer container = new TestContainer();
            using (UIReportDefinitionsNavigator navigator = new UIReportDefinitionsNavigator(container))
            {
                ListBox reports = Find<ListBox>(navigator, "reportsList");
                Assert.Equal(new[] { "Product Health", "Product Errors" }, reports.Items.Cast<string>());

                // The page is built once; a product merged afterwards is offered when the list opens.
                AgentProgram.RunInDomain<AgentProgram>(Product + ".Desktop", program => program.LogAndEnd());
                using (ProgressMonitorStack monitors = new ProgressMonitorStack("Merging"))
                {
                    m_Fixture.Repository.Merge(monitors, Path.Combine(PathManager.FindBestPath(PathType.Logs), Product), null);
                }
                ComboBox product = Find<ComboBox>(navigator, "productCombo");
                // The product is still missing here, which proves the list was filled before the
                // merge.
                Assert.DoesNotContain(Product, product.Items.Cast<string>());
                // OnDropDown is protected, so it is called through reflection to raise the list's
                // DropDown event without a visible window or a user click.
                typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(product, new object[] { EventArgs.Empty });
                product.SelectedItem = Product;
                Assert.Equal(new[] { Product + ".Desktop" }, Find<ComboBox>(navigator, "applicationCombo").Items.Cast<string>());

                Find<Button>(navigator, "showButton").PerformClick();

                TabControl tables = Find<TabControl>(navigator, "reportTables");
                DataTable versions = (DataTable)((DataGridView)tables.TabPages["ApplicationVersion"].Controls[0]).DataSource;
                DataRow version = versions.Rows.Cast<DataRow>().Single();
                Assert.Equal(Product, version["ProductName"]);
                // One session, because the program ran once for this product.
                Assert.Equal(1, version["Sessions"]);
                Assert.Equal("Product Health for " + Product, container.LastStatus);
            }
        }
    }
}
