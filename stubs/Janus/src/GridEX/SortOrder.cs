// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Sort directions.</summary>
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
