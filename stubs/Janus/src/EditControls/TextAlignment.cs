// Stand-in for the Janus WinForms suite (Janus.Windows.EditControls); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
    /// <summary>Text alignments.</summary>
    public enum TextAlignment
    {
        Near,
        Center,
        Far
    }
}
