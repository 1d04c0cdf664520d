// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>What a caption double-click does.</summary>
    public enum CaptionDoubleClickAction
    {
        None,
        HideActivePanel,
        MaximizeRestore
    }
}
