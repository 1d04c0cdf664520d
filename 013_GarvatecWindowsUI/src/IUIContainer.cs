using System.Diagnostics;
using System.ComponentModel;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Definition of a user interface container in the main tab area.  Each tab acts as a container for that tab's content.
    /// </summary>
    /// <remarks>
    /// Containers provide a common interface for different sections of the user interface, to provide consistent behaviors for 
    /// close-ability, form management, and common features and commands.
    /// </remarks>
    public interface IUIContainer : ISynchronizeInvoke
    {
        /// <summary>
        /// Display (and bring the focus to) the specified view within this container.
        /// </summary>
        /// <param name="view">The view that will be displayed and activated</param>
        void ActivateView(IUIView view);

        /// <summary>
        /// Display the specified view within this container.
        /// </summary>
        /// <param name="view">The view that we will add to this container</param>
        void DisplayView(IUIView view);

        /// <summary>
        /// Remove the specified view from this container.
        /// </summary>
        /// <param name="view">The view to close.</param>
        void CloseView(IUIView view);

        /// <summary>
        /// Queues the finilization steps when a new document is selected.
        /// </summary>
        void QueueFinalization();

        /// <summary>
        /// Display the specified status text with the given status severity.
        /// </summary>
        /// <param name="message">The text message to display to the user.</param>
        /// <param name="severity">The severity of the message.  Determines font, color, and icon.</param>
        void DisplayStatus(TraceEventType severity, string message, bool useProgress = false, int progressValue = 0, int progressMaxValue = 0);

        /// <summary>
        /// Tracks what the current settings are for the product experience improvement program for this UI.
        /// </summary>
        /// <value>Usually a UserPreferenceManager but not resolved until runtime (to avoid circular dependencies).</value>
        object UserPreferenceManager { get; }
    }
}
