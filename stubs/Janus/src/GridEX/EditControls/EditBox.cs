// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX.EditControls): a text box.

using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>A text box.</summary>
    public class EditBox : TextBox
    {
        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }
    }
}
