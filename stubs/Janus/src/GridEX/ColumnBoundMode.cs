// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Whether a column is bound to a field of the data source.</summary>
    public enum ColumnBoundMode
    {
        Bound,
        Unbound
    }
}
