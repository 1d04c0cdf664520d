// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Which scroll bars show.</summary>
    public enum ScrollBars
    {
        None,
        Horizontal,
        Vertical,
        Both,
        Automatic
    }
}
