// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>Where the legend sits horizontally.</summary>
    public enum LegendAlignmentHorizontal
    {
        /// <summary>Left, outside.</summary>
        LeftOutside,
        /// <summary>Left.</summary>
        Left,
        /// <summary>Centre.</summary>
        Center,
        /// <summary>Right.</summary>
        Right,
        /// <summary>Right, outside.</summary>
        RightOutside
    }
}
