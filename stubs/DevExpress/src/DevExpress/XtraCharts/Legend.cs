// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>The legend of a chart.</summary>
    public class Legend
    {
        /// <summary>Where it sits horizontally.</summary>
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; } = LegendAlignmentHorizontal.RightOutside;

        /// <summary>Where it sits vertically.</summary>
        public LegendAlignmentVertical AlignmentVertical { get; set; }

        /// <summary>How its items flow.</summary>
        public LegendDirection Direction { get; set; }

        /// <summary>The font.</summary>
        public Font Font { get; set; }

        /// <summary>The largest share of the chart's width it may take.</summary>
        public double MaxHorizontalPercentage { get; set; } = 100;

        /// <summary>Whether it is shown.</summary>
        public bool Visible { get; set; } = true;
    }
}
