using System;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// A page of a wizard: it is given the request it works on, tells its title and instructions, and says whether
    /// its input lets the wizard go on.
    /// </summary>
    public interface IUIWizardPage
    {
        /// <summary>
        /// Raised when <see cref="IsValid"/> may have changed.
        /// </summary>
        event EventHandler IsValidChanged;

        /// <summary>
        /// The name of the page.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The title shown above the page.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// The instructions shown above the page.
        /// </summary>
        string Instructions { get; }

        /// <summary>
        /// Whether the page's input lets the wizard go on.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gives the page the request the wizard works on.
        /// </summary>
        void Initialize(object requestData);

        /// <summary>
        /// Called each time the page is shown.
        /// </summary>
        void OnEnter();
    }
}
