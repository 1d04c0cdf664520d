/*
 * Marks a class with the configuration element type that describes it. The type is kept as an
 * assembly-qualified name and resolved again each time ConfigurationType is read.
 */
using System;
using System.Configuration;
using daltaTo.Common.Properties;

namespace daltaTo.Common.Configuration
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ConfigurationElementTypeAttribute : Attribute
    {
        private readonly string typeName;

        public ConfigurationElementTypeAttribute()
        {
            typeName = null;
        }

        /// <summary>
        /// A null Type becomes a null name, which the string constructor then rejects with
        /// ArgumentException.
        /// </summary>
        public ConfigurationElementTypeAttribute(Type configurationType) : this(configurationType == null ? null : configurationType.AssemblyQualifiedName)
        {
        }

        public ConfigurationElementTypeAttribute(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                throw new ArgumentException(Resources.ExceptionStringNullOrEmpty, "typeName");

            this.typeName = typeName;
        }

        public Type ConfigurationType
        {
            // With the null name left by the parameterless constructor, Type.GetType throws
            // ArgumentNullException. With an unknown name it returns null.
            get { return Type.GetType(TypeName); }
        }

        public string TypeName
        {
            get { return typeName; }
        }
    }
}
