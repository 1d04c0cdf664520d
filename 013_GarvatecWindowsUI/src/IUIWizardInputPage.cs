namespace Garvatec.Windows.UI
{
    /// <summary>
    /// A wizard page that collects input and stores it into the request when the user moves on.
    /// </summary>
    public interface IUIWizardInputPage : IUIWizardPage
    {
        /// <summary>
        /// Stores the page's input into the request; sets <paramref name="cancel"/> to stay on the page.
        /// </summary>
        void Store(ref bool cancel);
    }
}
