// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>The groups of a table, outermost first.</summary>
    public class GridEXGroupCollection : IEnumerable
    {
        private readonly GridEXTable m_Table;
        private readonly List<GridEXGroup> m_Groups = new List<GridEXGroup>();

        internal GridEXGroupCollection(GridEXTable table)
        {
            m_Table = table;
        }

        /// <summary>Gets the number of groups.</summary>
        public int Count
        {
            get { return m_Groups.Count; }
        }

        /// <summary>Gets a group by level.</summary>
        public GridEXGroup this[int index]
        {
            get { return m_Groups[index]; }
        }

        /// <summary>Adds a group as the innermost level.</summary>
        public GridEXGroup Add(GridEXGroup group)
        {
            group.Table = m_Table;
            m_Groups.Add(group);
            m_Table.OnStructureChanged();
            return group;
        }

        /// <summary>Adds a group by a column, ascending.</summary>
        public GridEXGroup Add(GridEXColumn column)
        {
            return Add(new GridEXGroup(column));
        }

        /// <summary>Adds a group by a column in a sort order.</summary>
        public GridEXGroup Add(GridEXColumn column, SortOrder sortOrder)
        {
            return Add(new GridEXGroup(column, sortOrder));
        }

        /// <summary>Removes the group at a level.</summary>
        public void RemoveAt(int index)
        {
            m_Groups.RemoveAt(index);
            m_Table.OnStructureChanged();
        }

        /// <summary>Removes every group.</summary>
        public void Clear()
        {
            m_Groups.Clear();
            m_Table.OnStructureChanged();
        }

        /// <summary>Gets the level of a group, or -1.</summary>
        public int IndexOf(GridEXGroup group)
        {
            return m_Groups.IndexOf(group);
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Groups.GetEnumerator();
        }
    }
}
