// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>How values are put into groups.</summary>
    public enum GroupInterval
    {
        Value,
        Day,
        DateWeekly,
        Month,
        Year
    }
}
