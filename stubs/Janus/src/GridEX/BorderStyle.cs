// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Border styles of the grid.</summary>
    public enum BorderStyle
    {
        None,
        Flat,
        Sunken,
        Raised,
        Recessed
    }
}
