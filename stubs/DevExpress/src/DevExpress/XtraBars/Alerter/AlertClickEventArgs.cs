// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
