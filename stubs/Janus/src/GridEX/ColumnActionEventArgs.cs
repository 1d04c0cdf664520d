// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Names the column an event is about.</summary>
    public class ColumnActionEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for a column.</summary>
        public ColumnActionEventArgs(GridEXColumn column)
        {
            Column = column;
        }

        /// <summary>Gets the column.</summary>
        public GridEXColumn Column { get; private set; }
    }
}
