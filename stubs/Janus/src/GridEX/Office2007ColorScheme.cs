// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Office 2007 colour schemes.</summary>
    public enum Office2007ColorScheme
    {
        Default,
        Blue,
        Black,
        Silver,
        Custom
    }
}
