/*
 * Converts between Type objects and their assembly-qualified names for configuration properties.
 * ConvertTo turns a Type into its assembly-qualified name, and ConvertFrom resolves a name back
 * through Type.GetType. A null value converts to null, and so does a null or empty string.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using daltaTo.Common.Properties;

namespace daltaTo.Common.Configuration
{
    public class AssemblyQualifiedTypeNameConverter : ConfigurationConverterBase
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                var type = value as Type;
                // Any non-null value that is not a Type, such as a string, is rejected with an
                // ArgumentException instead of being converted.
                if (type == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionCanNotConvertType, typeof(Type).Name));
                }

                return type.AssemblyQualifiedName;
            }

            return null;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The direct cast throws InvalidCastException for a non-string value.
            var typeString = (string)value;
            if (!string.IsNullOrEmpty(typeString))
            {
                // Passing false makes GetType return null for an unresolvable name instead of
                // throwing, so the ArgumentException below is the only resolution failure.
                Type type = Type.GetType(typeString, false);
                if (type == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionInvalidType, typeString));
                }

                return type;
            }

            return null;
        }
    }
}
