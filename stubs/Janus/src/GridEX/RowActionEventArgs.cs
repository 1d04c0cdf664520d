// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Names the row an event is about.</summary>
    public class RowActionEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for a row.</summary>
        public RowActionEventArgs(GridEXRow row)
        {
            Row = row;
        }

        /// <summary>Gets the row.</summary>
        public GridEXRow Row { get; private set; }
    }
}
