// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraWizard
{
    /// <summary>The last page of a wizard.</summary>
    public class CompletionWizardPage : BaseWizardPage
    {
        /// <summary>The text telling how to finish.</summary>
        public string FinishText { get; set; }

        /// <summary>The text telling the wizard has finished.</summary>
        public string ProceedText { get; set; }
    }
}
