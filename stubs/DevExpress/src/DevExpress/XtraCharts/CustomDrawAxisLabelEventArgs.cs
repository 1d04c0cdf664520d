// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraCharts
{
    /// <summary>Data of drawing an axis label.</summary>
    public class CustomDrawAxisLabelEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public CustomDrawAxisLabelEventArgs(AxisLabelItemBase item)
        {
            Item = item;
        }

        /// <summary>The label.</summary>
        public AxisLabelItemBase Item { get; private set; }
    }
}
