// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>How columns size themselves.</summary>
    public enum ColumnAutoSizeMode
    {
        None,
        DataWidth,
        AllCells,
        AllCellsAndHeader,
        DisplayedCellsAndHeader
    }
}
