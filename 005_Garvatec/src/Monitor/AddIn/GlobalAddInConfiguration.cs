using System.Xml.Serialization;
using System.Diagnostics;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Provides the configuration instance for the global user interface extensions.
    /// Controls whether the add-in is enabled or not.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    [XmlType("addInConfiguration")]
    public class GlobalAddInConfiguration
    {
        /// <summary>
        /// The AssemblyQualifiedName of the type that should be instantiated.  Upon deserialization this will be ignored and the appropriate instance created.
        /// </summary>
        [XmlAttribute("type")]
        public string TypeName { get; set; }

        /// <summary>
        /// True if this add-in is enabled in the current context.  False if the add-in is disabled.
        /// </summary>
        /// <remarks>
        /// The add-in framework itself will control whether add-ins are enabled or not.  This setting
        /// may be responsible to overriding the default for a given add-in.
        /// </remarks>
        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }
    }
}
