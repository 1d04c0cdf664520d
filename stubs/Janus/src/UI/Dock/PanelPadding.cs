// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>Space kept around panels.</summary>
    public class PanelPadding
    {
        /// <summary>Gets or sets the top space.</summary>
        public int Top { get; set; }

        /// <summary>Gets or sets the bottom space.</summary>
        public int Bottom { get; set; }

        /// <summary>Gets or sets the left space.</summary>
        public int Left { get; set; }

        /// <summary>Gets or sets the right space.</summary>
        public int Right { get; set; }
    }
}
