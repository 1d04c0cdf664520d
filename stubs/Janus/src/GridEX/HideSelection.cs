// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>How the selection shows when the grid has no focus.</summary>
    public enum HideSelection
    {
        Highlight,
        HighlightInactive,
        ItemActivated
    }
}
