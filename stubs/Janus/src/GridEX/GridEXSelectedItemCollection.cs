// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Janus.Windows.GridEX
{
    /// <summary>The selected rows of the grid.</summary>
    public class GridEXSelectedItemCollection : IEnumerable
    {
        private readonly GridEX m_Grid;
        private readonly List<int> m_Positions = new List<int>();

        internal GridEXSelectedItemCollection(GridEX grid)
        {
            m_Grid = grid;
        }

        /// <summary>Gets the number of selected rows.</summary>
        public int Count
        {
            get { return m_Positions.Count; }
        }

        /// <summary>Gets a selected row.</summary>
        public GridEXSelectedItem this[int index]
        {
            get { return new GridEXSelectedItem(m_Grid, m_Positions[index]); }
        }

        /// <summary>Adds the row at a position to the selection.</summary>
        public void Add(int position)
        {
            if ((position < 0) || (position >= m_Grid.RowCount) || m_Positions.Contains(position))
            {
                return;
            }
            if (m_Grid.SelectionMode == SelectionMode.SingleSelection)
            {
                m_Positions.Clear();
            }
            m_Positions.Add(position);
            m_Grid.SelectionUpdated();
        }

        /// <summary>Empties the selection.</summary>
        public void Clear()
        {
            if (m_Positions.Count == 0)
            {
                return;
            }
            m_Positions.Clear();
            m_Grid.SelectionUpdated();
        }

        internal bool ContainsPosition(int position)
        {
            return m_Positions.Contains(position);
        }

        internal void Reset(IEnumerable<int> positions)
        {
            m_Positions.Clear();
            m_Positions.AddRange(positions);
        }

        internal IEnumerable<int> Positions
        {
            get { return m_Positions; }
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Positions.ToList().Select(position => new GridEXSelectedItem(m_Grid, position)).GetEnumerator();
        }
    }
}
