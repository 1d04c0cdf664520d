using System.Drawing;
namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A repository-based command that can be hooked up to toolbars or other user interface components.
    /// </summary>
    public class GlobalCommand : ExtensionCommand
    {
        /// <summary>
        /// The full name joins the extension name and the local name with "~", so commands from
        /// different extensions can share a short name.
        /// </summary>
        internal GlobalCommand(GlobalCommandExtension extension, string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon)
            : base(extension.Registration.GlobalAddIn, GetFullName(extension, name), name, isUserInteractive, label, toolTip, group, icon)
        {
            Extension = extension;
        }

        /// <summary>
        /// The IGlobalCommand associated with this view.
        /// </summary>
        public GlobalCommandExtension Extension { get; private set; }


        /// <summary>
        /// Returns the formal name of a session command.
        /// </summary>
        /// <param name="handler">The command handler.</param>
        /// <param name="name">The locally registered name.</param>
        public static string GetFullName(GlobalCommandExtension handler, string name)
        {
            // For example, an extension named "A.Cmds" with command "Export" gives
            // "A.Cmds~Export".
            return handler.Name + "~" + name;
        }
    }
}
