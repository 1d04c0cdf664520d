/*
 * Checks that the add-ins page's Disable and Enable buttons change what loads on the next start.
 * The page is driven through its grid and buttons as a user would drive it. The result is read
 * back by a second AddInManager built over the shared fixture repository. The add-in is disabled
 * first and then enabled, so the repository ends with it enabled, which AddInsPageTests expects.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Garvatec.Analyst.AddIn;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI.Backstage;
using Garvatec.Tests.TestAddIn;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    [Collection(UserRepositoryCollection.Name)]
    public class AddInEnablingTests
    {
        private readonly UserRepositoryFixture m_Fixture;

        public AddInEnablingTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        /// <summary>
        /// Picks the add-in's row in the editor and presses one of its buttons, as the user does on the page.
        /// </summary>
        private static void Press(Control page, string addInName, string buttonName)
        {
            // Searches all nested controls; Single fails unless exactly one grid has this name.
            GridControl grid = (GridControl)page.Controls.Find("addInsGrid", true).Single();
            GridView view = (GridView)grid.DefaultView;
            // Focusing the row is what makes the button act on this add-in; Single fails if no
            // row, or more than one, carries the name.
            view.FocusedRowHandle = Enumerable.Range(0, view.RowCount).Single(row => ((GlobalAddIn)view.GetRow(row)).Name == addInName);
            ((Button)page.Controls.Find(buttonName, true).Single()).PerformClick();
        }

        /// <summary>
        /// The add-ins the program loads when it next starts, with the settings the page saved.
        /// </summary>
        private string[] LoadedOnNextStart()
        {
            // A fresh manager reads the saved settings from the repository, as a new run would,
            // rather than the state the page's own manager holds.
            using (AddInManager nextStart = new AddInManager(GarvatecEnvironment.Analyst, m_Fixture.Repository, null))
            {
                return nextStart.GetLoadedAddIns().Select(addIn => addIn.Name).ToArray();
            }
        }

        [Fact]
        public void AnAddInDisabledOrEnabledOnThePageIsSkippedOrLoadedOnTheNextStart()
        {
            string name = typeof(TestController).FullName;
            using (Form window = new Form())
            using (ManageAddIns page = new ManageAddIns())
            {
                page.Initialize(UIContext.AddInManager);
                window.Controls.Add(page);
                // The window must be shown because Button.PerformClick raises Click only when the
                // button can be selected, which needs it visible.
                window.Show();

                Press(page, name, "btnDisableAddIn");
                Assert.DoesNotContain(name, LoadedOnNextStart());

                Press(page, name, "btnEnableAddIn");
                Assert.Contains(name, LoadedOnNextStart());
            }
        }
    }
}
