// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>The group header totals of a table.</summary>
    public class GridEXGroupHeaderTotalCollection : IEnumerable
    {
        private readonly List<GridEXGroupHeaderTotal> m_Totals = new List<GridEXGroupHeaderTotal>();

        /// <summary>Gets the number of totals.</summary>
        public int Count
        {
            get { return m_Totals.Count; }
        }

        /// <summary>Adds a total.</summary>
        public void Add(GridEXGroupHeaderTotal total)
        {
            m_Totals.Add(total);
        }

        /// <summary>Removes a total.</summary>
        public void Remove(GridEXGroupHeaderTotal total)
        {
            m_Totals.Remove(total);
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Totals.GetEnumerator();
        }
    }
}
