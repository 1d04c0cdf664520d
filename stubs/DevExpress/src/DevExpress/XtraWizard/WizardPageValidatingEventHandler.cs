// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraWizard
{
    /// <summary>Handles leaving a wizard page.</summary>
    public delegate void WizardPageValidatingEventHandler(object sender, WizardPageValidatingEventArgs e);
}
