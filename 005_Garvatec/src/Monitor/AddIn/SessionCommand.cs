using System.Diagnostics;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// An individual command registered by an add in
    /// </summary>
    [DebuggerDisplay("Name = {Name}")]
    public class SessionCommand : ExtensionCommand
    {
        /// <summary>
        /// The base class receives the full name "handler~name" as the key and the short name
        /// separately; for example handler "Export" and name "Zip" give "Export~Zip".
        /// </summary>
        internal SessionCommand(SessionCommandExtension extension, string name, bool isUserInteractive, string label, string toolTip, string @group, System.Drawing.Icon icon)
            : base(extension.Registration.GlobalAddIn, GetFullName(extension, name), name, isUserInteractive, label, toolTip, group, icon)
        {
            Extension = extension;
        }

        /// <summary>
        /// The command handler that owns this command
        /// </summary>
        public SessionCommandExtension Extension
        {
            get;
            private set;
        }

        /// <summary>
        /// The fully qualified name of the command based on the command handler name and the command name
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetFullName(SessionCommandExtension handler, string name)
        {
            // Prefixing with the handler name keeps equal command names from different extensions
            // apart in the shared command table.
            return handler.Name + "~" + name;
        }
    }
}
