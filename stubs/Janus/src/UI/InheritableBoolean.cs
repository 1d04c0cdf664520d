// Stand-in for the Janus WinForms suite (Janus.Windows.UI); not the real product.

using System.Drawing;

namespace Janus.Windows.UI
{
    /// <summary>A boolean that can also take its value from its container.</summary>
    public enum InheritableBoolean
    {
        Default,
        True,
        False
    }
}
