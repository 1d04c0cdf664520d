// Stand-in for the Janus WinForms suite (Janus.Windows.UI); not the real product.

using System.Drawing;

namespace Janus.Windows.UI
{
    /// <summary>Directions of a background gradient.</summary>
    public enum BackgroundGradientMode
    {
        None,
        Horizontal,
        Vertical,
        ForwardDiagonal,
        BackwardDiagonal,
        DiagonalForward
    }
}
