// Stand-in for the Janus WinForms suite (Janus.Windows.EditControls); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
    /// <summary>A radio button.</summary>
    public class UIRadioButton : RadioButton
    {
        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }
    }
}
