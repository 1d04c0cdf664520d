/*
 * Drives UIGridEX over small in-memory lists and checks what it displays through its rows. The
 * tests cover user and mandatory filters, saved views and a baseline layout, and the right-click
 * filter menu. They also cover filtering a hierarchical grid, selection, mapping a row back to its
 * record, and option flags. Form-based tests show a real form so that hit-testing by pixel
 * position works.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Janus.Windows.GridEX;
using Xunit;

namespace Garvatec.Windows.UI.Tests
{
    public class UIGridEXTests
    {
        public class Message
        {
            public string Caption { get; set; }
            public int Severity { get; set; }
        }

        /// <summary>
        /// Gives the hierarchical test a parent record whose Messages list binds to a child table.
        /// </summary>
        public class Folder
        {
            public string Caption { get; set; }
            public BindingList<Message> Messages { get; set; }
        }

        /// <summary>
        /// Exposes the protected OnMouseUp so a right-button release can be simulated without real
        /// mouse input.
        /// </summary>
        private class ClickableGrid : UIGridEX
        {
            public void RightClick(int x, int y)
            {
                OnMouseUp(new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
            }
        }

        /// <summary>
        /// Each call returns a fresh list. Its order (disk full 1, started 4, disk slow 2) is the
        /// unsorted baseline that later assertions compare against.
        /// </summary>
        private static BindingList<Message> Messages()
        {
            return new BindingList<Message>
            {
                new Message { Caption = "disk full", Severity = 1 },
                new Message { Caption = "started", Severity = 4 },
                new Message { Caption = "disk slow", Severity = 2 }
            };
        }

        /// <summary>
        /// Reads the rows as currently displayed, so the result reflects any filter and sort in
        /// effect.
        /// </summary>
        private static string[] Captions(UIGridEX grid)
        {
            return grid.GetRows().Select(row => row.Cells["Caption"].Text).ToArray();
        }

        [Fact]
        public void UserFilterShowsOnlyMatchingRowsAndTintsTheGrid()
        {
            using (var grid = new UIGridEX())
            {
                grid.DataSource = Messages();
                int filterChanges = 0;
                grid.FilterChanged += (sender, e) => filterChanges++;

                // BeginsWith "disk" keeps the first and third records and drops "started".
                grid.UserFilter = new GridEXFilterCondition(grid.RootTable.Columns["Caption"], ConditionOperator.BeginsWith, "disk");

                Assert.True(grid.IsFiltered);
                Assert.Equal(new[] { "disk full", "disk slow" }, Captions(grid));
                // A filtered grid is expected to switch its back color to BackgroundColorFiltered.
                Assert.Equal(grid.BackgroundColorFiltered, grid.BackColor);
                // Setting one filter should raise FilterChanged exactly once.
                Assert.Equal(1, filterChanges);

                grid.UserFilter = null;
                Assert.False(grid.IsFiltered);
                Assert.Equal(3, grid.RecordCount);
            }
        }

        [Fact]
        public void MandatoryAndUserFiltersAreAndedAndInvertingTheUserFilterKeepsTheMandatoryOne()
        {
            using (var grid = new UIGridEX())
            {
                grid.DataSource = Messages();
                GridEXColumn severity = grid.RootTable.Columns["Severity"];

                // Severity <= 2 keeps "disk full" (1) and "disk slow" (2). ANDed with Contains
                // "full", only "disk full" remains.
                grid.MandatoryFilter = new GridEXFilterCondition(severity, ConditionOperator.LessThanOrEqualTo, 2);
                grid.UserFilter = new GridEXFilterCondition(grid.RootTable.Columns["Caption"], ConditionOperator.Contains, "full");
                Assert.Equal(new[] { "disk full" }, Captions(grid));

                GridEXFilterCondition inverted = grid.UserFilter;
                inverted.Negation = true;
                // With negation the user filter becomes "does not contain full". ANDed with the
                // mandatory filter this leaves "disk slow"; "started" stays excluded by its
                // severity of 4.
                grid.UserFilter = inverted;
                Assert.Equal(new[] { "disk slow" }, Captions(grid));
            }
        }

        [Fact]
        public void ViewSortsTheRowsAndResetRestoresTheBaseline()
        {
            using (var grid = new UIGridEX())
            {
                grid.DataSource = Messages();
                // The baseline is captured before any view is applied, so SetView(null) can return
                // to it.
                grid.SetBaselineLayout();
                var bySeverity = new UIGridEXView("by severity");
                // Descending severity orders 4, 2, 1, which is started, disk slow, disk full.
                bySeverity.Sort.Add(new UIGridEXViewGroup("Severity", Janus.Windows.GridEX.SortOrder.Descending));
                bySeverity.Columns.Add(new UIGridEXColumnPreference("Caption") { Visible = true });
                bySeverity.Columns.Add(new UIGridEXColumnPreference("Severity") { Visible = true });
                grid.Views.Add(bySeverity.Name, bySeverity);

                grid.SetView("by severity");
                Assert.Equal(new[] { "started", "disk slow", "disk full" }, Captions(grid));

                grid.SetView(null);
                Assert.Equal(new[] { "disk full", "started", "disk slow" }, Captions(grid));
            }
        }

        [Fact]
        public void AViewNamingAMissingColumnLeavesTheGridFollowingItsData()
        {
            using (var grid = new UIGridEX())
            {
                BindingList<Message> messages = Messages();
                grid.DataSource = messages;
                var old = new UIGridEXView("old");
                // Message has no Source property, so this view names a column the grid cannot
                // find.
                old.Columns.Add(new UIGridEXColumnPreference("Source") { Visible = true });
                grid.Views.Add(old.Name, old);

                // Whatever SetView throws is swallowed; the check is only that the grid still
                // tracks its data source afterwards.
                Record.Exception(() => grid.SetView("old"));
                messages.Add(new Message { Caption = "stopped", Severity = 3 });

                Assert.Equal(4, grid.RecordCount);
            }
        }

        [Fact]
        public void RightClickOnACellOffersToFilterByItsValue()
        {
            using (var form = new Form { Width = 400, Height = 300 })
            using (var grid = new ClickableGrid { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                // The grid gets a BarManager before the right click; the menu it raises is a
                // DevExpress PopupMenu.
                grid.BarManager = new BarManager();
                grid.DataSource = Messages();
                // Showing the form lays the grid out, so RowPositionFromPoint returns real row
                // positions.
                form.Show();
                PopupMenu menu = null;
                grid.ContextMenuDisplay += (sender, e) => menu = e.ContextMenu;

                // Scans y from 0 to 199 at x = 10 for the first pixel on row position 1, the
                // second row, "started". First throws if no such pixel exists.
                int y = Enumerable.Range(0, 200).First(point => grid.RowPositionFromPoint(10, point) == 1);
                grid.RightClick(10, y);
                BarItem justThis = menu.ItemLinks.Cast<BarItemLink>().Select(link => link.Item)
                                       .First(item => item.Caption == "Show where Caption = started");
                justThis.PerformClick();
                // Closes the popup so it does not outlive the form.
                menu.HidePopup();

                Assert.True(grid.IsFiltered);
                Assert.Equal(new[] { "started" }, Captions(grid));
            }
        }

        [Fact]
        public void UserFilterSetAfterARightClickOnAChildRowFiltersTheTopRows()
        {
            using (var form = new Form { Width = 400, Height = 300 })
            using (var grid = new ClickableGrid { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                grid.BarManager = new BarManager();
                grid.Hierarchical = true;
                // The child table binds to each Folder's Messages list.
                grid.RootTable.ChildTables.Add(new GridEXTable { DataMember = "Messages" });
                grid.DataSource = new BindingList<Folder>
                {
                    new Folder { Caption = "web", Messages = Messages() },
                    new Folder { Caption = "batch", Messages = Messages() }
                };
                // Expanding makes child rows visible, so row position 1 becomes the first message
                // under "web" rather than a folder.
                grid.ExpandRecords();
                form.Show();

                int y = Enumerable.Range(0, 200).First(point => grid.RowPositionFromPoint(10, point) == 1);
                grid.RightClick(10, y);
                // The filter targets the root table's Caption column even though the last
                // right-click was on a child row.
                grid.UserFilter = new GridEXFilterCondition(grid.RootTable.Columns["Caption"], ConditionOperator.Equal, "batch");

                Assert.Equal(new[] { "batch" }, grid.GetDataRows().Select(row => row.Cells["Caption"].Text).ToArray());
            }
        }

        [Fact]
        public void SelectAllSelectsEveryRowAndObjectFromRowReturnsTheRecord()
        {
            using (var grid = new UIGridEX())
            {
                BindingList<Message> messages = Messages();
                grid.DataSource = messages;
                // Multiple selection is required for SelectAll to select more than one row.
                grid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;

                grid.SelectAll();

                Assert.Equal(3, grid.SelectedItems.Count);
                // GetRow(1) is the "started" row. Assert.Same checks that the very record in the
                // list comes back.
                Assert.Same(messages[1], grid.ObjectFromRow<Message>(grid.GetRow(1)));
                // Asking for a type the record is not yields null rather than an exception.
                Assert.Null(grid.ObjectFromRow<string>(grid.GetRow(1)));
            }
        }

        [Fact]
        public void OptionsWithoutAFlagAreRejected()
        {
            using (var grid = new UIGridEX())
            {
                grid.SetOption(UIGridEXCommand.Find, true);
                Assert.True(grid.GetOption(UIGridEXCommand.Find));
                // None carries no flag, so reading it is expected to throw
                // ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.GetOption(UIGridEXCommand.None));
            }
        }
    }
}
