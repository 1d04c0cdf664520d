// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Ways the grid shows its records.</summary>
    public enum View
    {
        TableView,
        CardView,
        SingleCard
    }
}
