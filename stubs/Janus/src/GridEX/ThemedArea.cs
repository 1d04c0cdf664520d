// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Areas drawn with the operating system theme.</summary>
    public enum ThemedArea
    {
        None,
        All
    }
}
