using System.Drawing;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// Lets an add-in command put its menu entries into the host and update them before they are shown.
    /// </summary>
    public interface IUserInterfaceContext
    {
        /// <summary>
        /// Adds a command to the host's menus.
        /// </summary>
        /// <param name="name">The name passed back to Process when the command is chosen.</param>
        /// <param name="isUserInteractive">True if the command asks the user something before it runs.</param>
        /// <param name="label">The menu text.</param>
        /// <param name="toolTip">The tool tip.</param>
        void RegisterCommand(string name, bool isUserInteractive, string label, string toolTip);

        /// <summary>
        /// Adds a command to the host's menus within a group and with an icon.
        /// </summary>
        void RegisterCommand(string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon);

        /// <summary>
        /// Enables or disables a registered command.
        /// </summary>
        void UpdateCommand(string name, bool isEnabled);

        /// <summary>
        /// Changes the text and state of a registered command.
        /// </summary>
        void UpdateCommand(string name, string label, string toolTip, bool isEnabled);
    }
}
