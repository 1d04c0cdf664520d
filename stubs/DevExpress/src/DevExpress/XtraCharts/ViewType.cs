// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The kind of view a series is drawn with.</summary>
    public enum ViewType
    {
        /// <summary>Side-by-side bars.</summary>
        Bar,
        /// <summary>Stacked bars.</summary>
        StackedBar,
        /// <summary>Full-stacked bars.</summary>
        FullStackedBar,
        /// <summary>A pie.</summary>
        Pie,
        /// <summary>Points.</summary>
        Point,
        /// <summary>A line.</summary>
        Line,
        /// <summary>A stepped line.</summary>
        StepLine,
        /// <summary>A spline.</summary>
        Spline,
        /// <summary>Stacked lines.</summary>
        StackedLine,
        /// <summary>Full-stacked lines.</summary>
        FullStackedLine,
        /// <summary>An area.</summary>
        Area,
        /// <summary>A stepped area.</summary>
        StepArea,
        /// <summary>A spline area.</summary>
        SplineArea,
        /// <summary>Stacked areas.</summary>
        StackedArea,
        /// <summary>Full-stacked areas.</summary>
        FullStackedArea
    }
}
