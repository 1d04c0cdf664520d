// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>When cell tool tips show.</summary>
    public enum CellToolTip
    {
        Disable,
        Show,
        ShowTextOnly,
        ShowForHyperlinksOnly,
        TruncatedText,
        Uncut,
        Cell,
        AddressBar,
        AdmitMoreInfo,
        DataErrorToolTip,
        UseToolTipEvent
    }
}
