using System.Drawing;

using Garvatec.Analyst.AddIn;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A single user interface command added by an extension for log message commands.
    /// </summary>
    public class LogMessageCommand : ExtensionCommand
    {
        /// <summary>
        /// The base receives the prefixed full name as the unique key and the bare name for the
        /// extension's own use.
        /// </summary>
        internal LogMessageCommand(LogMessageCommandExtension extension, string name, bool isUserInteractive, string label, string toolTip, string group, Icon icon)
            : base(extension.Registration.GlobalAddIn, GetFullName(extension, name), name, isUserInteractive, label, toolTip, group, icon)
        {
            Extension = extension;
        }

        /// <summary>
        /// The extension that provides this command.
        /// </summary>
        public LogMessageCommandExtension Extension { get; private set; }

        /// <summary>
        /// For internal application use.  Builds a full name for this command that is unique among all commands.
        /// </summary>
        public static string GetFullName(LogMessageCommandExtension handler, string name)
        {
            //Note that we prefix by the handler's name instead of using the type's full name because if multiple instances from the
            //  same add in type exist they still all need to be able to register the same label value.
            return handler.Name + "~" + name;
        }
    }
}
