// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Text alignments.</summary>
    public enum TextAlignment
    {
        Empty,
        Near,
        Center,
        Far
    }
}
