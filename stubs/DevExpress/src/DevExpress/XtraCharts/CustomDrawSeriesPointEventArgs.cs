// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraCharts
{
    /// <summary>Data of drawing a series point.</summary>
    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public CustomDrawSeriesPointEventArgs(Series series, string labelText, string legendText)
        {
            Series = series;
            LabelText = labelText;
            LegendText = legendText;
        }

        /// <summary>The series.</summary>
        public Series Series { get; private set; }

        /// <summary>The point's label; a handler may change it.</summary>
        public string LabelText { get; set; }

        /// <summary>The legend text; a handler may change it.</summary>
        public string LegendText { get; set; }
    }
}
