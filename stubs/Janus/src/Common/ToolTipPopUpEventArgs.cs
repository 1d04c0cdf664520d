// Stand-in for the Janus WinForms suite (Janus.Windows.Common); not the real product.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>Raised before a super tip pops up.</summary>
    public class ToolTipPopUpEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for the control the tip is shown for.</summary>
        public ToolTipPopUpEventArgs(Control control)
        {
            Control = control;
        }

        /// <summary>Gets the control the tip is shown for.</summary>
        public Control Control { get; private set; }
    }
}
