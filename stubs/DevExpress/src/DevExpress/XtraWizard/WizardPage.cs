// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraWizard
{
    /// <summary>An interior page of a wizard.</summary>
    public class WizardPage : BaseWizardPage
    {
        /// <summary>The description shown under the title.</summary>
        public string DescriptionText { get; set; }
    }
}
