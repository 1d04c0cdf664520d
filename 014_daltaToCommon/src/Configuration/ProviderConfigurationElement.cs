/*
 * Specializes the polymorphic element for provider configurations. The type attribute names the
 * provider class, and the configuration class to instantiate is taken from that class's
 * ConfigurationElementTypeAttribute.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using daltaTo.Common.Properties;

namespace daltaTo.Common.Configuration
{
    public class ProviderConfigurationElement<TProvider> : PolymorphicConfigurationElement<ProviderConfiguration<TProvider>>
    {
        public override Type Type
        {
            // Once loaded, Type reports the provider type from the inner configuration rather than
            // the configuration class. This makes the written type attribute name the provider
            // again.
            get { return Element == null ? base.Type : Element.Type; }
        }

        protected override Type GetType(string typeName)
        {
            // An unresolvable name, or a provider class without the attribute, ends in
            // ConfigurationErrorsException instead of a null type.
            Type type = Type.GetType(typeName, false);
            if (type == null)
            {
                throw new ConfigurationErrorsException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionInvalidType, typeName));
            }

            Attribute customAttribute = Attribute.GetCustomAttribute(type, typeof(ConfigurationElementTypeAttribute));
            if (customAttribute == null)
            {
                throw new ConfigurationErrorsException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionNoConfigurationElementAttribute, type.Name));
            }

            return ((ConfigurationElementTypeAttribute)customAttribute).ConfigurationType;
        }
    }
}
