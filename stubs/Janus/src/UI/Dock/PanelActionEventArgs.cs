// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>Names the panel an event is about.</summary>
    public class PanelActionEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for a panel.</summary>
        public PanelActionEventArgs(UIPanelBase panel)
        {
            Panel = panel;
        }

        /// <summary>Gets the panel.</summary>
        public UIPanelBase Panel { get; private set; }
    }
}
