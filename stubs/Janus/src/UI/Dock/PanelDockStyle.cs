// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>Where a panel docks.</summary>
    public enum PanelDockStyle
    {
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }
}
