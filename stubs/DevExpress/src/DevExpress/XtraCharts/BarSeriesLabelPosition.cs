// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>Where a bar's label sits.</summary>
    public enum BarSeriesLabelPosition
    {
        /// <summary>Above the bar.</summary>
        Top,
        /// <summary>Centred in the bar.</summary>
        Center,
        /// <summary>Inside the bar's top.</summary>
        TopInside,
        /// <summary>Inside the bar's bottom.</summary>
        BottomInside
    }
}
