// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraWizard
{
    /// <summary>Handles a move to another wizard page.</summary>
    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);
}
