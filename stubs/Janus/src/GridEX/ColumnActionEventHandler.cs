// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Handler of column events.</summary>
    public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);
}
