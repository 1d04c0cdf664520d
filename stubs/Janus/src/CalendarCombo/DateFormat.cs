// Stand-in for the Janus WinForms suite (Janus.Windows.CalendarCombo); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
    /// <summary>How the date is shown.</summary>
    public enum DateFormat
    {
        Short,
        Long,
        ShortDateShortTime
    }
}
