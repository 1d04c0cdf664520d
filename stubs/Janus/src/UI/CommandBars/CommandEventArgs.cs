// Stand-in for the Janus WinForms suite (Janus.Windows.UI.CommandBars); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>Names the command an event is about.</summary>
    public class CommandEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for a command.</summary>
        public CommandEventArgs(UICommand command)
        {
            Command = command;
        }

        /// <summary>Gets the command.</summary>
        public UICommand Command { get; private set; }
    }
}
