// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Handler of row load and format events.</summary>
    public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);
}
