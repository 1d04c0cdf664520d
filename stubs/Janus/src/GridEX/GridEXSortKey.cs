// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>Sorts the rows of a table by a column.</summary>
    public class GridEXSortKey
    {
        /// <summary>Creates a sort key.</summary>
        public GridEXSortKey(GridEXColumn column, SortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        /// <summary>Gets the column.</summary>
        public GridEXColumn Column { get; private set; }

        /// <summary>Gets the direction.</summary>
        public SortOrder SortOrder { get; private set; }
    }
}
