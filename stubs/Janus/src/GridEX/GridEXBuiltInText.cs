// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Texts the grid shows by itself.</summary>
    public enum GridEXBuiltInText
    {
        NoDataText,
        GroupByBoxInfo
    }
}
