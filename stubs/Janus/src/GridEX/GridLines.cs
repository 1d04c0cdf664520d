// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Which grid lines are drawn.</summary>
    public enum GridLines
    {
        None,
        Horizontal,
        Vertical,
        Both
    }
}
