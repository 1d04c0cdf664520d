// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Whether the grid is bound to a data source.</summary>
    public enum BoundMode
    {
        Unbound,
        Bound
    }
}
