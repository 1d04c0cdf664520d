// Stand-in for the Janus WinForms suite (Janus.Windows.Common); not the real product.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>Visual styles shared by the suite's controls.</summary>
    public enum VisualStyle
    {
        Standard,
        Office2003,
        Office2007,
        Office2010,
        Windows7
    }
}
