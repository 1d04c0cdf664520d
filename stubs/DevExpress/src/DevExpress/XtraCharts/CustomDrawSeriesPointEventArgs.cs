// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System;

namespace DevExpress.XtraCharts
{
    /// <summary>Data of drawing a series point.</summary>
    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public CustomDrawSeriesPointEventArgs(Series series, SeriesPoint seriesPoint, string labelText, string legendText)
        {
            Series = series;
            SeriesPoint = seriesPoint;
            LabelText = labelText;
            LegendText = legendText;
        }

        /// <summary>The series.</summary>
        public Series Series { get; private set; }

        /// <summary>The point.</summary>
        public SeriesPoint SeriesPoint { get; private set; }

        /// <summary>The point's label; a handler may change it.</summary>
        public string LabelText { get; set; }

        /// <summary>The legend text; a handler may change it.</summary>
        public string LegendText { get; set; }
    }
}
