// Stand-in for the Janus WinForms suite (Janus.Windows.CalendarCombo); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
    /// <summary>Visual styles of the calendar combo.</summary>
    public enum VisualStyle
    {
        Standard,
        Office2003,
        Office2007,
        Office2010,
        VS2005,
        Windows7
    }
}
