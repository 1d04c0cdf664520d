// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>Data of an event about an alert window.</summary>
    public class AlertFormEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public AlertFormEventArgs(AlertForm alertForm)
        {
            AlertForm = alertForm;
        }

        /// <summary>The alert window.</summary>
        public AlertForm AlertForm { get; private set; }
    }
}
