using System;
using System.Drawing;
using Garvatec.Analyst.AddIn;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Holds all the data about a view for a specific extension type, used to create Loaded Extension Views.
    /// </summary>
    public class RegisteredExtensionViewType<T> : RegisteredExtensionType<T> where T : class, IDisposable
    {
        /// <summary>
        /// Create a new view type
        /// </summary>
        public RegisteredExtensionViewType(GlobalAddIn addIn, Type type, string label, string description, string toolTip, Icon icon)
            : base(addIn, type)
        {
            // Display values are fixed at registration and read-only afterwards.
            Label = label;
            Description = description;
            ToolTip = toolTip;
            Icon = icon;
        }

        /// <summary>
        /// The 16x16 icon displayed next to the regular label.
        /// </summary>
        public Icon Icon { get; private set; }

        /// <summary>
        /// The text label 
        /// </summary>
        public string Label { get; private set; }

        /// <summary>
        /// Any extended information about this command.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// The tooltip to show when you hover over the command.  When possible, should provide a summary quick reference of what the command does.
        /// </summary>
        public string ToolTip { get; private set; }
    }
}
