// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraWizard
{
    /// <summary>The first page of a wizard.</summary>
    public class WelcomeWizardPage : BaseWizardPage
    {
        /// <summary>The introduction text.</summary>
        public string IntroductionText { get; set; }

        /// <summary>The text telling how to go on.</summary>
        public string ProceedText { get; set; }
    }
}
