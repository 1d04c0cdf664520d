// Stand-in for the Janus WinForms suite (Janus.Windows.CalendarCombo); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
    /// <summary>The drop-down calendar of a calendar combo.</summary>
    public class DropDownCalendar
    {
        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }
    }
}
