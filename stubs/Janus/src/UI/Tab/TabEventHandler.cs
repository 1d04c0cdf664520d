// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Tab); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>Handler of tab events.</summary>
    public delegate void TabEventHandler(object sender, TabEventArgs e);
}
