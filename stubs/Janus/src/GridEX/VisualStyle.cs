// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Visual styles of the grid.</summary>
    public enum VisualStyle
    {
        Default,
        Standard,
        Office2003,
        Office2007,
        Office2010,
        VS2005,
        Windows7
    }
}
