// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>Data of a click on an alert window.</summary>
    public class AlertClickEventArgs : AlertFormEventArgs
    {
        /// <summary>Creates the data.</summary>
        public AlertClickEventArgs(AlertForm alertForm)
            : base(alertForm)
        {
        }
    }
}
