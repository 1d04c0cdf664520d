// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraWizard
{
    /// <summary>Handles a move to another wizard page.</summary>
    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);
}
