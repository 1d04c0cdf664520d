// Stand-in for the Janus WinForms suite (Janus.Windows.UI); not the real product.

using System.Drawing;

namespace Janus.Windows.UI
{
    /// <summary>Office 2007 colour schemes.</summary>
    public enum Office2007ColorScheme
    {
        Default,
        Blue,
        Black,
        Silver,
        DarkGray,
        Custom
    }
}
