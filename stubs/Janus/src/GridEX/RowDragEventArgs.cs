// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Raised when rows are dragged.</summary>
    public class RowDragEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for the dragged row.</summary>
        public RowDragEventArgs(GridEXRow row)
        {
            Row = row;
        }

        /// <summary>Gets the dragged row.</summary>
        public GridEXRow Row { get; private set; }
    }
}
