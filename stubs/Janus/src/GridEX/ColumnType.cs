// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>How a column shows its value.</summary>
    public enum ColumnType
    {
        Text,
        CheckBox,
        Boolean,
        Image,
        ImageAndText,
        Link
    }
}
