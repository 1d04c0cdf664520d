// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraWizard
{
    /// <summary>An interior page of a wizard.</summary>
    public class WizardPage : BaseWizardPage
    {
        /// <summary>The description shown under the title.</summary>
        public string DescriptionText { get; set; }
    }
}
