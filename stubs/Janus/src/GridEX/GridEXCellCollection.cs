// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Janus.Windows.GridEX
{
    /// <summary>The cells of a row, by column.</summary>
    public class GridEXCellCollection : IEnumerable
    {
        private readonly GridEXRow m_Row;
        private readonly Dictionary<GridEXColumn, GridEXCell> m_Cells = new Dictionary<GridEXColumn, GridEXCell>();

        internal GridEXCellCollection(GridEXRow row)
        {
            m_Row = row;
        }

        /// <summary>Gets the cell of a column.</summary>
        public GridEXCell this[GridEXColumn column]
        {
            get
            {
                if (column == null)
                {
                    throw new ArgumentNullException("column");
                }
                GridEXCell cell;
                if (!m_Cells.TryGetValue(column, out cell))
                {
                    cell = new GridEXCell(m_Row, column);
                    m_Cells.Add(column, cell);
                }
                return cell;
            }
        }

        /// <summary>Gets the cell of the column with the key.</summary>
        public GridEXCell this[string key]
        {
            get
            {
                GridEXColumn column = m_Row.Table.Columns[key];
                if (column == null)
                {
                    throw new ArgumentException("No column has the key " + key, "key");
                }
                return this[column];
            }
        }

        /// <summary>Gets the cell of the column at a position.</summary>
        public GridEXCell this[int index]
        {
            get { return this[m_Row.Table.Columns[index]]; }
        }

        /// <summary>Gets the number of cells (one per column).</summary>
        public int Count
        {
            get { return m_Row.Table.Columns.Count; }
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            foreach (GridEXColumn column in m_Row.Table.Columns)
            {
                yield return this[column];
            }
        }
    }
}
