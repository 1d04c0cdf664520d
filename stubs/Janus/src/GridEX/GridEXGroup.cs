// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>Groups the rows of a table by the values of a column.</summary>
    public class GridEXGroup : Component
    {
        /// <summary>Creates a group by a column, ascending.</summary>
        public GridEXGroup(GridEXColumn column)
            : this(column, SortOrder.Ascending, GroupInterval.Value)
        {
        }

        /// <summary>Creates a group by a column in a sort order.</summary>
        public GridEXGroup(GridEXColumn column, SortOrder sortOrder)
            : this(column, sortOrder, GroupInterval.Value)
        {
        }

        /// <summary>Creates a group by a column in a sort order, putting values together by an interval.</summary>
        public GridEXGroup(GridEXColumn column, SortOrder sortOrder, GroupInterval groupInterval)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }
            Column = column;
            SortOrder = sortOrder;
            GroupInterval = groupInterval;
        }

        /// <summary>Gets the column.</summary>
        public GridEXColumn Column { get; private set; }

        /// <summary>Gets the sort order.</summary>
        public SortOrder SortOrder { get; private set; }

        /// <summary>Gets the interval values are put together by.</summary>
        public GroupInterval GroupInterval { get; private set; }

        /// <summary>Gets the level of the group (0 is outermost), or -1.</summary>
        public int Index
        {
            get { return (Table == null) ? -1 : Table.Groups.IndexOf(this); }
        }

        internal GridEXTable Table { get; set; }

        /// <summary>Shows the rows under every group row of this level.</summary>
        public void Expand()
        {
            SetExpanded(true);
        }

        /// <summary>Hides the rows under every group row of this level.</summary>
        public void Collapse()
        {
            SetExpanded(false);
        }

        /// <summary>Gets the value a row's cell is grouped under.</summary>
        internal object GroupKey(object value)
        {
            if (value is DateTime)
            {
                var date = (DateTime)value;
                switch (GroupInterval)
                {
                    case GroupInterval.Day:
                        return date.Date;
                    case GroupInterval.DateWeekly:
                        return date.Date.AddDays(-(int)date.DayOfWeek);
                    case GroupInterval.Month:
                        return new DateTime(date.Year, date.Month, 1);
                    case GroupInterval.Year:
                        return new DateTime(date.Year, 1, 1);
                }
            }
            return value;
        }

        private void SetExpanded(bool expanded)
        {
            if ((Table != null) && (Table.GridEX != null))
            {
                Table.GridEX.SetGroupLevelExpanded(Index, expanded);
            }
        }
    }
}
