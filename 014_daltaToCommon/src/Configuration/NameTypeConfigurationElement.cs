using System;
using System.ComponentModel;
using System.Configuration;

namespace daltaTo.Common.Configuration
{
    /// <summary>
    /// A named configuration element that also stores the assembly qualified
    /// name of a type.
    /// </summary>
    public class NameTypeConfigurationElement : NamedConfigurationElement, IObjectWithNameAndType
    {
        /// <summary>
        /// The key under which we store the type name in the configuration file.
        /// </summary>
        public const string TypeKey = "type";

        /// <summary>
        /// One shared converter serves every instance; it holds no fields.
        /// </summary>
        private static readonly AssemblyQualifiedTypeNameConverter typeConverter = new AssemblyQualifiedTypeNameConverter();

        public NameTypeConfigurationElement()
        {
        }

        /// <summary>
        /// The type is stored only as its assembly-qualified name in TypeName.
        /// </summary>
        public NameTypeConfigurationElement(string name, Type type) : base(name)
        {
            Type = type;
        }

        /// <summary>
        /// Gets or sets the type of this <see cref="NameTypeConfigurationElement"/>.
        /// </summary>
        /// <value>
        /// The type of this.
        /// </value>
        public virtual Type Type
        {
            // Parsed from TypeName on every read. An empty name gives null, and an unresolvable
            // name throws ArgumentException.
            get { return (Type)typeConverter.ConvertFrom(TypeName); }
            // A null type stores null; otherwise the assembly-qualified name is stored.
            set { TypeName = typeConverter.ConvertToString(value); }
        }

        /// <summary>
        /// Gets or sets the name of the type of this <see cref="NameTypeConfigurationElement"/>.
        /// </summary>
        /// <value>
        /// The name of the type.
        /// </value>
        [ConfigurationProperty(TypeKey, IsRequired = true)]
        [Browsable(true)]
        public virtual string TypeName
        {
            get { return (string)base[TypeKey]; }
            set { base[TypeKey] = value; }
        }
    }
}
