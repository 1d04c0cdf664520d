// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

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
