// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Janus.Windows.GridEX
{
    /// <summary>A selected row of the grid.</summary>
    public class GridEXSelectedItem
    {
        private readonly GridEX m_Grid;

        internal GridEXSelectedItem(GridEX grid, int position)
        {
            m_Grid = grid;
            Position = position;
        }

        /// <summary>Gets the position of the row.</summary>
        public int Position { get; private set; }

        /// <summary>Gets the kind of the row.</summary>
        public RowType RowType
        {
            get { return GetRow().RowType; }
        }

        /// <summary>Gets the table of the row.</summary>
        public GridEXTable Table
        {
            get { return GetRow().Table; }
        }

        /// <summary>Gets the row.</summary>
        public GridEXRow GetRow()
        {
            return m_Grid.GetRow(Position);
        }
    }
}
