using System.Collections.Generic;
using System;
using System.Linq;
using Janus.Windows.GridEX;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// A user-selected view configuration, when applied changes the behavior of the grid we configure.
    /// </summary>
    public class UIGridEXView
    {
        private readonly List<UIGridEXViewGroup> m_GroupByList = new List<UIGridEXViewGroup>();
        private readonly List<UIGridEXViewGroup> m_SortByList = new List<UIGridEXViewGroup>();
        private readonly List<UIGridEXColumnPreference> m_ColumnPreferences = new List<UIGridEXColumnPreference>();

        /// <summary>
        /// Create a new, empty, view.
        /// </summary>
        /// <param name="name">Name which appears in the views menu for this view</param>
        public UIGridEXView(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Create a new view based on the current configuration of a table.
        /// </summary>
        /// <param name="name">Name which appears in the views menu for this view</param>
        /// <param name="initialConfigTable">Table whose initial configuration determines the default condition of the grid</param>
        public UIGridEXView(string name, GridEXTable initialConfigTable)
        {
            this.Name = name;

            // Column order as enumerated here becomes the Position order when ConfigureGrid
            // applies the view.
            foreach (GridEXColumn curColumn in initialConfigTable.Columns)
            {
                m_ColumnPreferences.Add(new UIGridEXColumnPreference(curColumn));
            }

            // Groups keep their order, so the first entry stays the outermost group when the view
            // is applied.
            foreach (GridEXGroup curGroup in initialConfigTable.Groups)
            {
                m_GroupByList.Add(new UIGridEXViewGroup(curGroup));
            }

            foreach (GridEXSortKey curSortKey in initialConfigTable.SortKeys)
            {
                m_SortByList.Add(new UIGridEXViewGroup(curSortKey));
            }
        }

        /// <summary>
        /// The name of the view.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// A list of the descriptions of groups to apply when this view is applied.
        /// </summary>
        public List<UIGridEXViewGroup> Group
        {
            get { return m_GroupByList; }
        }

        /// <summary>
        /// A list of the descriptions of sort keys to apply when this view is applied.
        /// </summary>
        public List<UIGridEXViewGroup> Sort
        {
            get { return m_SortByList; }
        }

        /// <summary>
        /// A list of the desired column order and visibility conditions to establish when this view is applied.
        /// </summary>
        public List<UIGridEXColumnPreference> Columns
        {
            get { return m_ColumnPreferences; }
        }

        /// <summary>
        /// Whether or not the grids in this view should have groups collapsed when first built.
        /// </summary>
        public bool CollapseGroups { get; set; }

        /// <summary>
        /// Apply this view to the specified grid
        /// </summary>
        /// <param name="table">The table in the grid to be configured</param>
        public void ConfigureGrid(GridEXTable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            //find the current row and save it so we can get back to it after we fiddle around - if possible
            GridEX baseGrid = table.GridEX;
        
            Object oldDataRow = null;
            try
            {
                GridEXRow oldRow = null;
                // The data object is kept rather than the row position, because regrouping and
                // resorting change positions.
                oldRow = table.GridEX.GetRow();

                if (oldRow != null)
                {
                    // Only record rows have a data row; group headers and other row types are not
                    // restored.
                    if (oldRow.RowType == RowType.Record)
                    {
                        oldDataRow = oldRow.DataRow;
                    }
                }
            }
            catch
            {
                //Failed determining current row or converting to a data row
                //this probably means the relevant table doesn't exist any more
                //or we're pointing at a new row. Either way - just proceed
            }

            //stop bindings signalling taking place, we know what we're doing.
            if (baseGrid.BoundMode == BoundMode.Bound)
            {
                // Binding is suspended so the grid does not refresh for each group, sort and
                // column change. Each suspend here is matched by a resume below.
                baseGrid.SuspendBinding();
            }
            baseGrid.SuspendLayout();
            try
            {
                // Existing groups and sorts are cleared first, so the view replaces the grid's
                // configuration rather than adding to it.
                table.Groups.Clear();
                table.SortKeys.Clear();

                foreach (UIGridEXViewGroup curGroup in m_GroupByList)
                {
                    // Columns are looked up by key. Groups are added in list order, with the first
                    // entry outermost.
                    GridEXGroup newGroup = new GridEXGroup(table.Columns[curGroup.ColumnName], curGroup.SortOrder, curGroup.GroupInterval);
                    table.Groups.Add(newGroup);
                }

                foreach (UIGridEXViewGroup curSortKey in m_SortByList)
                {
                    table.SortKeys.Add(curSortKey.ColumnName, curSortKey.SortOrder);
                }

                // Positions are assigned 0, 1, 2… in preference order. Columns with no preference keep
                // their own positions and visibility.
                int i = 0;
                foreach (UIGridEXColumnPreference curColumn in m_ColumnPreferences)
                {
                    var newColumn = table.Columns[curColumn.ColumnName];
                    newColumn.Position = i++;
                    newColumn.Visible = curColumn.Visible;
                }

                if (CollapseGroups)
                {
                    baseGrid.CollapseGroups();
                }
            }
            finally
            {
                //turn change signalling back on now that we've finished fiddling around.
                if (baseGrid.BoundMode == BoundMode.Bound)
                {
                    table.GridEX.ResumeBinding();
                }
                // ResumeLayout(true) applies the pending layout at once.
                baseGrid.ResumeLayout(true);
            }

            //Now see if we can position on the row we were positioned over before we did this.        
            if (oldDataRow != null)
            {
                try
                {
                    GridEXRow newRow = table.GridEX.GetRow(oldDataRow);
                    if (newRow != null)
                    {
                        //got the new row - ensure it's visible
                        GridEXRow parent = newRow.Parent;
                        // Every collapsed ancestor group is expanded so the row can actually be
                        // selected and shown.
                        while (parent != null)
                        {
                            if (parent.Expanded == false)
                            {
                                parent.Expanded = true;                                
                            }
                            parent = parent.Parent;
                        }
                        // The current row is set first, then the grid scrolls to it.
                        table.GridEX.Row = newRow.Position;
                        table.GridEX.EnsureVisible(newRow.Position);
                    }
                }
                catch
                {
                    //failed getting the old row or resetting back to it - just move on.
                }
            }
        }
    }

    /// <summary>
    /// A representation of a desired grid secondary grouping configuration in a UIGridEXView
    /// </summary>
    public class UIGridEXViewGroup
    {
        /// <summary>
        /// Create a new UIGridEXViewGroup object.
        /// </summary>
        /// <param name="columnName">The name of the desired column to group by</param>
        /// <param name="sortOrder">Which direction to sort in</param>
        /// <param name="interval">The interval to use to group similar values (i.e. 'power of 10')</param>
        public UIGridEXViewGroup(string columnName, SortOrder sortOrder, GroupInterval interval)
        {
            this.ColumnName = columnName;
            this.SortOrder = sortOrder;
            this.GroupInterval = interval;
        }

        /// <summary>
        /// Create a new UIGridEXViewGroup object grouping by plain value
        /// </summary>
        /// <param name="columnName">The name of the desired column to group by</param>
        /// <param name="sortOrder">Which direction to sort in</param>
        public UIGridEXViewGroup(string columnName, SortOrder sortOrder)
        {
            this.ColumnName = columnName;
            this.SortOrder = sortOrder;
            // GroupInterval.Value groups rows by exact value.
            this.GroupInterval = GroupInterval.Value;
        }

        /// <summary>
        /// Create a UIGridEXViewGroup from an actual grid group.
        /// </summary>
        /// <param name="group">The actual grid group the configuration is derived from.</param>
        public UIGridEXViewGroup(GridEXGroup group)
        {
            this.ColumnName = @group.Column.Key;
            this.SortOrder = @group.SortOrder;
            this.GroupInterval = group.GroupInterval;
        }

        /// <summary>
        /// Create a UIGridEXViewGroup from an actual grid sort key.
        /// </summary>
        /// <param name="sortKey">The actual grid sortkey the configuration is derived from.</param>
        public UIGridEXViewGroup(GridEXSortKey sortKey)
        {
            this.ColumnName = sortKey.Column.Key;
            this.SortOrder = sortKey.SortOrder;
            // Sort keys carry no interval; Value is stored only so the property is always set.
            this.GroupInterval = GroupInterval.Value;
        }

        /// <summary>
        /// The name of the column grouping is performed on.
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// The sort order applied within the grouping
        /// </summary>
        public SortOrder SortOrder { get; private set; }

        /// <summary>
        /// The intervals used to group similar values (i.e. powers of 10) in the group
        /// </summary>
        public GroupInterval GroupInterval { get; private set; }
    }

    /// <summary>
    /// Represents a particular column within a grid and its expected configuration parameters.
    /// </summary>
    public class UIGridEXColumnPreference
    {
        /// <summary>
        /// Creates a ColumnPreference by its key name, defaults to not visible.
        /// </summary>
        /// <param name="columnName">The name of the column this preference references</param>
        public UIGridEXColumnPreference(string columnName)
        {
            // Visible is left false, so a column built from a name alone is hidden when the view
            // is applied.
            this.ColumnName = columnName;
        }

        /// <summary>
        /// Create a preference from the current column preferences of an existing column.
        /// </summary>
        /// <param name="column">The column we are creating our configuration from</param>
        public UIGridEXColumnPreference(GridEXColumn column)
        {
            this.ColumnName = column.Key;
            this.Visible = column.Visible;
        }

        /// <summary>
        /// The name of the column this preference references
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// Whether or not the column will be visible when configured
        /// </summary>
        public bool Visible { get; set; }
    }
}
