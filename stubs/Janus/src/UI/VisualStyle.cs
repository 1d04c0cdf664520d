// Stand-in for the Janus WinForms suite (Janus.Windows.UI); not the real product.

using System.Drawing;

namespace Janus.Windows.UI
{
    /// <summary>Visual styles of the UI controls.</summary>
    public enum VisualStyle
    {
        Default,
        Standard,
        OfficeXP,
        Office2003,
        Office2007,
        Office2010,
        VisualStudio2005,
        Windows7
    }
}
