namespace Garvatec.Windows.UI
{
    /// <summary>
    /// The last page of a wizard: it carries the request out and reports the result.
    /// </summary>
    public interface IUIWizardFinishPage : IUIWizardPage
    {
        /// <summary>
        /// Whether the wizard closes by itself once the page has finished.
        /// </summary>
        bool AutoClose { get; }

        /// <summary>
        /// Carries the request out.
        /// </summary>
        AsyncTaskResultEventArgs Finish();
    }
}
