// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>How legend items flow.</summary>
    public enum LegendDirection
    {
        /// <summary>Top to bottom.</summary>
        TopToBottom,
        /// <summary>Bottom to top.</summary>
        BottomToTop,
        /// <summary>Left to right.</summary>
        LeftToRight,
        /// <summary>Right to left.</summary>
        RightToLeft
    }
}
