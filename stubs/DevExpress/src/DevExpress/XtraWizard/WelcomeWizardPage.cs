// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraWizard
{
    /// <summary>The first page of a wizard.</summary>
    public class WelcomeWizardPage : BaseWizardPage
    {
    }
}
