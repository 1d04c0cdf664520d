// Stand-in for the Janus WinForms suite (Janus.Windows.UI); not the real product.

using System.Drawing;

namespace Janus.Windows.UI
{
    /// <summary>Border styles.</summary>
    public enum BorderStyle
    {
        None,
        Flat,
        Sunken,
        Raised
    }
}
