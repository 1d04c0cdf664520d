// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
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
