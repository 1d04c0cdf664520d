// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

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
