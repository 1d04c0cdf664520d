// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Whether one or many rows can be selected.</summary>
    public enum SelectionMode
    {
        SingleSelection,
        MultipleSelection,
        MultipleSelectionSameTable
    }
}
