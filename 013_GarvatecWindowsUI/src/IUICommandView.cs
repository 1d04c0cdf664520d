namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Describes an Application view that supports UI Commands (primarily text searching, for Garvatec).
    /// </summary>
    /// <remarks>
    /// Application views are containers that are displayed in a tab within the primary user interface display.   This
    /// interface describes a view that supports a standard set of UI commands (standard UI operations shared
    /// amoung all views, such as Find and Go).
    /// </remarks>
    public interface IUICommandView : IUIView
    {
        /// <summary>
        /// The embedded Janus command manager used to support common, command-based features.
        /// </summary>
        Janus.Windows.UI.CommandBars.UICommandManager CommandManager { get; }
    }
}
