// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>How a cell is edited.</summary>
    public enum EditType
    {
        NoEdit,
        TextBox,
        CheckBox,
        Combo,
        DropDownList
    }
}
