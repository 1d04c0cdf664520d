// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>A row event that can be cancelled.</summary>
    public class RowActionCancelEventArgs : RowActionEventArgs
    {
        /// <summary>Creates the arguments for a row.</summary>
        public RowActionCancelEventArgs(GridEXRow row)
            : base(row)
        {
        }

        /// <summary>Gets or sets whether the action is cancelled.</summary>
        public bool Cancel { get; set; }
    }
}
