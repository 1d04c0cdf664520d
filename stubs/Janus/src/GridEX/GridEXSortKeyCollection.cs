// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>The sort keys of a table, first key first.</summary>
    public class GridEXSortKeyCollection : IEnumerable
    {
        private readonly GridEXTable m_Table;
        private readonly List<GridEXSortKey> m_Keys = new List<GridEXSortKey>();

        internal GridEXSortKeyCollection(GridEXTable table)
        {
            m_Table = table;
        }

        /// <summary>Gets the number of keys.</summary>
        public int Count
        {
            get { return m_Keys.Count; }
        }

        /// <summary>Gets a key by position.</summary>
        public GridEXSortKey this[int index]
        {
            get { return m_Keys[index]; }
        }

        /// <summary>Adds a key.</summary>
        public GridEXSortKey Add(GridEXSortKey sortKey)
        {
            m_Keys.Add(sortKey);
            m_Table.OnStructureChanged();
            return sortKey;
        }

        /// <summary>Adds a key by a column.</summary>
        public GridEXSortKey Add(GridEXColumn column, SortOrder sortOrder)
        {
            return Add(new GridEXSortKey(column, sortOrder));
        }

        /// <summary>Adds a key by the column with a key.</summary>
        public GridEXSortKey Add(string columnKey, SortOrder sortOrder)
        {
            GridEXColumn column = m_Table.Columns[columnKey];
            if (column == null)
            {
                throw new ArgumentException("No column has the key " + columnKey, "columnKey");
            }
            return Add(column, sortOrder);
        }

        /// <summary>Removes every key.</summary>
        public void Clear()
        {
            m_Keys.Clear();
            m_Table.OnStructureChanged();
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Keys.GetEnumerator();
        }
    }
}
