// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Raised when a drop-down closes.</summary>
    public class DropDownHideEventArgs : EventArgs
    {
    }
}
