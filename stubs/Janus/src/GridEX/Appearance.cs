// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Appearance of a row.</summary>
    public enum Appearance
    {
        Flat,
        Raised,
        Sunken
    }
}
