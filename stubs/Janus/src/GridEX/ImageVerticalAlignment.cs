// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Vertical alignment of cell images.</summary>
    public enum ImageVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
