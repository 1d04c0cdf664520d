// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>Child tables of a table.</summary>
    public class GridEXTableCollection : IEnumerable
    {
        private readonly List<GridEXTable> m_Tables = new List<GridEXTable>();

        /// <summary>Gets the number of tables.</summary>
        public int Count
        {
            get { return m_Tables.Count; }
        }

        /// <summary>Gets a table by position.</summary>
        public GridEXTable this[int index]
        {
            get { return m_Tables[index]; }
        }

        /// <summary>Gets a table by key, or null.</summary>
        public GridEXTable this[string key]
        {
            get { return m_Tables.Find(table => table.Key == key); }
        }

        /// <summary>Adds a table.</summary>
        public GridEXTable Add(GridEXTable table)
        {
            m_Tables.Add(table);
            return table;
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Tables.GetEnumerator();
        }
    }
}
