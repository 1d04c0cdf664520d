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
    /// <summary>How a command shows.</summary>
    public enum CommandStyle
    {
        Default,
        Text,
        TextOnly,
        TextOnlyInMenus,
        Image,
        ImageOnly,
        TextImage,
        Layout
    }
}
