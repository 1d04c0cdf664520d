using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.Xml;
using daltaTo.Common.Properties;

namespace daltaTo.Common.Configuration
{
    /// <summary>
    /// Picks the element class for each entry from its "type" attribute. TCustomElementData is the
    /// fallback when the named type cannot be loaded.
    /// </summary>
    public class NameTypeConfigurationElementCollection<T, TCustomElementData> : PolymorphicConfigurationElementCollection<T>
        where T : NameTypeConfigurationElement, new()
        where TCustomElementData : T, new()
    {
        private const string TypeAttribute = "type";

        /// <summary>
        /// Look for the TypeAttribute in the XML, and if found use it to pick an appropriate element type,
        /// otherwise use TCustomElementData to find the configuration data. 
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        protected override Type RetrieveConfigurationElementType(XmlReader reader)
        {
            Type result = null;
            // An element with no attributes returns null without moving the reader.
            if (reader.AttributeCount > 0)
            {
                for (var moreAttributes = reader.MoveToFirstAttribute(); moreAttributes; moreAttributes = reader.MoveToNextAttribute())
                {
                    // Only an attribute named exactly "type" counts; the comparison is
                    // case-sensitive.
                    if (TypeAttribute.Equals(reader.Name))
                    {
                        //Here the provider name is being used as a type name.
                        //Here we need to find out the configuration type for specified provider.
                        Type type = Type.GetType(reader.Value, false);
                        // An unloadable type is not an error here; the entry falls back to
                        // TCustomElementData.
                        if (type == null)
                        {
                            result = typeof(TCustomElementData);
                            break;
                        }

                        // A loadable type must carry ConfigurationElementTypeAttribute naming its
                        // configuration class, or loading fails.
                        Attribute customAttribute = Attribute.GetCustomAttribute(type, typeof(ConfigurationElementTypeAttribute));
                        if (customAttribute == null)
                        {
                            throw new ConfigurationErrorsException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionNoConfigurationElementAttribute, type.Name));
                        }

                        result = ((ConfigurationElementTypeAttribute)customAttribute).ConfigurationType;
                        break;
                    }
                }

                // Reached when attributes exist but none is named "type", or when the attribute's
                // configuration type could not be resolved.
                if (result == null)
                {
                    throw new ConfigurationErrorsException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionNoTypeAttribute, reader.Name));
                }

                // Moves the reader from the attribute back to the element so the chosen element
                // can read it from the start.
                reader.MoveToElement();
            }

            return result;
        }
    }
}
