// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Directions of a background gradient.</summary>
    public enum BackgroundGradientMode
    {
        None,
        Horizontal,
        Vertical,
        Upward,
        Downward
    }
}
