// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>What a click selects.</summary>
    public enum SeriesSelectionMode
    {
        /// <summary>A point.</summary>
        Point,
        /// <summary>A series.</summary>
        Series,
        /// <summary>Every point of an argument.</summary>
        Argument
    }
}
