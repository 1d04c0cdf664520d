using System.Configuration;
using System.Xml;

namespace daltaTo.Common.Configuration
{
    /// <summary>
    /// The base class for named elements that can appear in configuration
    /// of various kinds.
    /// </summary>
    public class NamedConfigurationElement : ConfigurationElement, IObjectWithName
    {
        /// <summary>
        /// The key under which we store the element's name in the configuration file.
        /// </summary>
        public const string NameKey = "name";

        /// <summary>
        /// Create a new <see cref="NamedConfigurationElement"/>.
        /// </summary>
        public NamedConfigurationElement()
        {
        }

        /// <summary>
        /// Create a new <see cref="NamedConfigurationElement"/> with the given
        /// name.
        /// </summary>
        /// <param name="name">The name for this element.</param>
        public NamedConfigurationElement(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets or sets the name of this <see cref="NamedConfigurationElement"/>.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [ConfigurationProperty(NameKey, IsKey = true, DefaultValue = "Name", IsRequired = true)]
        public virtual string Name
        {
            // The value lives in the configuration property bag under NameKey and is written as
            // the "name" attribute. When unset, reading it returns the default, "Name".
            get { return (string)base[NameKey]; }
            set { base[NameKey] = value; }
        }

        /// <summary>
        /// Deserialize the configuration element from the XML.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        public void DeserializeElement(XmlReader reader)
        {
            // Public entry point to the protected base method. Passing false reads all properties,
            // not only the collection key.
            base.DeserializeElement(reader, false);
        }
    }
}
