// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraCharts
{
    /// <summary>Data of hot-tracking or selecting a chart element.</summary>
    public class HotTrackEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public HotTrackEventArgs(object hitObject, object additionalObject, ChartHitInfo hitInfo)
        {
            Object = hitObject;
            AdditionalObject = additionalObject;
            HitInfo = hitInfo;
        }

        /// <summary>The element (a series, a title, the diagram ...).</summary>
        public object Object { get; private set; }

        /// <summary>A further element (the point of a series).</summary>
        public object AdditionalObject { get; private set; }

        /// <summary>What lies at the point.</summary>
        public ChartHitInfo HitInfo { get; private set; }

        /// <summary>Set by a handler to refuse the hot-tracking or selection.</summary>
        public bool Cancel { get; set; }
    }
}
