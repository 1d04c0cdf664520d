// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>A boolean that can also take its value from its container.</summary>
    public enum InheritableBoolean
    {
        Default,
        True,
        False
    }
}
