using System.Diagnostics;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Delegates are used to define a function.  An instance of the delegate can point (and call) any function that matches the
    /// delegate signature.
    /// </summary>
    /// <param name="severity">The severity of the message.  Determines font, color, and icon.</param>
    /// <param name="message">The text displayed to the user.</param>
    /// <param name="useProgress">Show a progress bar along side the status string.  Helpful if something takes a while.</param>
    /// <param name="progressValue">Current progress amount, related to the maximum progress value.  Default is zero.</param>
    /// <param name="progressMaxValue">Maximum progress value.   Default is zero.</param>
    public delegate void DisplayStatusInvoker(TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue);
}
