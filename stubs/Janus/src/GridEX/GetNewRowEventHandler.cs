// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Handler of <see cref="GridEX.GetNewRow"/>.</summary>
    public delegate void GetNewRowEventHandler(object sender, GetNewRowEventArgs e);
}
