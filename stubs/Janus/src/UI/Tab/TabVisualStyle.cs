// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Tab); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>Visual styles of tabs.</summary>
    public enum TabVisualStyle
    {
        Standard,
        Office2003,
        Office2007
    }
}
