/*
 * Checks that the add-ins page lists the installed add-ins, each with its enabled state, by
 * reading the bound GlobalAddIn objects back from the page's grid.
 */
using System.Linq;
using DevExpress.XtraGrid;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI.Backstage;
using Garvatec.Tests.TestAddIn;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    [Collection(UserRepositoryCollection.Name)]
    public class AddInsPageTests
    {
        private readonly UserRepositoryFixture m_Fixture;

        public AddInsPageTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        [Fact]
        public void TheAddInsPageListsTheInstalledAddInsAndWhichAreEnabled()
        {
            using (ManageAddIns page = new ManageAddIns())
            {
                page.Initialize(UIContext.AddInManager);

                GridControl grid = (GridControl)page.Controls.Find("addInsGrid", true).Single();
                // GetRow returns the object bound to each row, so the list holds the add-ins
                // themselves, not their cell text.
                GlobalAddIn[] listed = Enumerable.Range(0, grid.DefaultView.RowCount).Select(row => (GlobalAddIn)grid.DefaultView.GetRow(row)).ToArray();
                // The names are sorted first, so the grid's own order does not matter; exactly
                // these two must be listed.
                Assert.Equal(new[] { typeof(DisabledController).FullName, typeof(TestController).FullName }, listed.Select(addIn => addIn.Name).OrderBy(name => name));
                Assert.True(listed.Single(addIn => addIn.Name == typeof(TestController).FullName).Enabled);
                Assert.False(listed.Single(addIn => addIn.Name == typeof(DisabledController).FullName).Enabled);
            }
        }
    }
}
