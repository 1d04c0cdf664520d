// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>Operators of a filter condition.</summary>
    public enum ConditionOperator
    {
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqualTo,
        LessThan,
        LessThanOrEqualTo,
        Contains,
        NotContain,
        BeginsWith,
        EndsWith,
        Between,
        NotBetween,
        In,
        NotIn,
        IsEmpty,
        NotIsEmpty,
        IsNull,
        NotIsNull
    }
}
