// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>How fast an alert window appears.</summary>
    public enum AlertFormDisplaySpeed
    {
        /// <summary>Slowly.</summary>
        Slow,
        /// <summary>At a moderate pace.</summary>
        Moderate,
        /// <summary>Fast.</summary>
        Fast
    }
}
