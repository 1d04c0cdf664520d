// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Kinds of grid rows.</summary>
    public enum RowType
    {
        Record,
        GroupHeader,
        GroupRow,
        GroupFooter,
        TotalRow,
        NewRecord,
        FilterRow
    }
}
