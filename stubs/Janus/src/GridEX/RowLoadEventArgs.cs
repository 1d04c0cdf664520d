// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Names the row being loaded or formatted.</summary>
    public class RowLoadEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for a row.</summary>
        public RowLoadEventArgs(GridEXRow row)
        {
            Row = row;
        }

        /// <summary>Gets the row.</summary>
        public GridEXRow Row { get; private set; }
    }
}
