// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>The columns of a grid table.</summary>
    public class GridEXColumnCollection : IEnumerable
    {
        private readonly GridEXTable m_Table;
        private readonly List<GridEXColumn> m_Columns = new List<GridEXColumn>();

        internal GridEXColumnCollection(GridEXTable table)
        {
            m_Table = table;
        }

        /// <summary>Gets the number of columns.</summary>
        public int Count
        {
            get { return m_Columns.Count; }
        }

        /// <summary>Gets a column by position.</summary>
        public GridEXColumn this[int index]
        {
            get { return m_Columns[index]; }
        }

        /// <summary>Gets a column by key, or null.</summary>
        public GridEXColumn this[string key]
        {
            get { return m_Columns.Find(column => string.Equals(column.Key, key, StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>Adds a column.</summary>
        public GridEXColumn Add(GridEXColumn column)
        {
            column.Table = m_Table;
            m_Columns.Add(column);
            m_Table.OnStructureChanged();
            return column;
        }

        /// <summary>Adds a column bound to the field named by the key.</summary>
        public GridEXColumn Add(string key)
        {
            return Add(new GridEXColumn(key));
        }

        /// <summary>Adds a column with its display and edit types.</summary>
        public GridEXColumn Add(string key, ColumnType columnType, EditType editType)
        {
            var column = new GridEXColumn(key) { ColumnType = columnType, EditType = editType };
            return Add(column);
        }

        /// <summary>Adds every column of an array.</summary>
        public void AddRange(GridEXColumn[] columns)
        {
            foreach (GridEXColumn column in columns)
            {
                Add(column);
            }
        }

        /// <summary>Gets whether the column belongs to the collection.</summary>
        public bool Contains(GridEXColumn column)
        {
            return m_Columns.Contains(column);
        }

        /// <summary>Gets whether a column with the key exists.</summary>
        public bool Contains(string key)
        {
            return this[key] != null;
        }

        /// <summary>Removes a column.</summary>
        public void Remove(GridEXColumn column)
        {
            if (m_Columns.Remove(column))
            {
                column.Table = null;
                m_Table.OnStructureChanged();
            }
        }

        /// <summary>Removes every column.</summary>
        public void Clear()
        {
            m_Columns.Clear();
            m_Table.OnStructureChanged();
        }

        /// <summary>Gets the position of a column, or -1.</summary>
        public int IndexOf(GridEXColumn column)
        {
            return m_Columns.IndexOf(column);
        }

        internal void Move(GridEXColumn column, int position)
        {
            if (!m_Columns.Remove(column))
            {
                return;
            }
            position = Math.Max(0, Math.Min(position, m_Columns.Count));
            m_Columns.Insert(position, column);
            m_Table.OnStructureChanged();
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Columns.GetEnumerator();
        }
    }
}
