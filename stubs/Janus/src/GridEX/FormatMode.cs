// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>How totals are formatted.</summary>
    public enum FormatMode
    {
        UseStringFormat,
        UseIFormattable
    }
}
