// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Aggregates a column can show.</summary>
    public enum AggregateFunction
    {
        None,
        Count,
        Sum,
        Average,
        Min,
        Max,
        StdDeviation,
        StDev,
        ValueCount,
        NonNullCount
    }
}
