// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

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
