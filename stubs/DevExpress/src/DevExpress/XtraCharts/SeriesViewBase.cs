// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>How a series is drawn.</summary>
    public abstract class SeriesViewBase
    {
        /// <summary>The series' colour.</summary>
        public Color Color { get; set; }

        /// <summary>The kind of view.</summary>
        public abstract ViewType ViewType { get; }

        /// <summary>The name of the view's kind, as saved layouts store it.</summary>
        public string TypeNameSerializable { get { return GetType().Name; } }

        /// <summary>Creates the view of a kind.</summary>
        internal static SeriesViewBase Create(ViewType viewType)
        {
            switch (viewType)
            {
                case ViewType.Bar:
                    return new SideBySideBarSeriesView();
                case ViewType.StackedBar:
                case ViewType.FullStackedBar:
                    return new StackedBarSeriesView(viewType);
                case ViewType.Pie:
                    return new PieSeriesView();
                case ViewType.Area:
                case ViewType.StepArea:
                case ViewType.SplineArea:
                case ViewType.StackedArea:
                case ViewType.FullStackedArea:
                    return new AreaSeriesView(viewType);
                default:
                    return new LineSeriesView(viewType);
            }
        }
    }
}
