// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>Where the legend sits vertically.</summary>
    public enum LegendAlignmentVertical
    {
        /// <summary>Top, outside.</summary>
        TopOutside,
        /// <summary>Top.</summary>
        Top,
        /// <summary>Centre.</summary>
        Center,
        /// <summary>Bottom.</summary>
        Bottom,
        /// <summary>Bottom, outside.</summary>
        BottomOutside
    }
}
