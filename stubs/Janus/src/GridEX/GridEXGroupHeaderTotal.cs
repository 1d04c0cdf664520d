// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>A total shown in group headers.</summary>
    public class GridEXGroupHeaderTotal
    {
        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the column totalled, or null for the row count.</summary>
        public GridEXColumn Column { get; set; }

        /// <summary>Gets or sets the aggregate.</summary>
        public AggregateFunction AggregateFunction { get; set; }

        /// <summary>Gets or sets how the total is formatted.</summary>
        public FormatMode TotalFormatMode { get; set; }

        /// <summary>Gets or sets the format of the total.</summary>
        public string TotalFormatString { get; set; }
    }
}
