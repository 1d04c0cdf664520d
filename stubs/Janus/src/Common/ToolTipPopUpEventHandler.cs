// Stand-in for the Janus WinForms suite (Janus.Windows.Common); not the real product.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>Handler for <see cref="JanusSuperTip.ToolTipPopUp"/>.</summary>
    public delegate void ToolTipPopUpEventHandler(object sender, ToolTipPopUpEventArgs e);
}
