// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Where group totals show.</summary>
    public enum GroupTotals
    {
        Never,
        Always,
        BelowGroup
    }
}
