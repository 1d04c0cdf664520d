// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraWizard
{
    /// <summary>Handles leaving a wizard page.</summary>
    public delegate void WizardPageValidatingEventHandler(object sender, WizardPageValidatingEventArgs e);
}
