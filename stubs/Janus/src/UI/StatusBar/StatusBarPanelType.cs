// Stand-in for the Janus WinForms suite (Janus.Windows.UI.StatusBar); not the real product.

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
    /// <summary>Kinds of status bar panels.</summary>
    public enum StatusBarPanelType
    {
        Text,
        ProgressBar,
        ControlContainer
    }
}
