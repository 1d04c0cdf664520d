using System;
using System.Xml;

namespace daltaTo.Common.Configuration
{
    /// <summary>
    /// A collection of named elements whose entries may each be of a different element class; a
    /// derived collection picks the class of each entry from its XML.
    /// </summary>
    public abstract class PolymorphicConfigurationElementCollection<T> : NamedElementCollection<T>
        where T : NamedConfigurationElement, new()
    {
        /// <summary>
        /// Reads the element class of the entry the reader stands on.
        /// </summary>
        /// <param name="reader">The reader, on the entry's element.</param>
        /// <returns>The class to read the entry into, derived from <typeparamref name="T"/>.</returns>
        protected abstract Type RetrieveConfigurationElementType(XmlReader reader);

        /// <summary>
        /// Reads an added entry into the class the derived collection picks, instead of into
        /// <typeparamref name="T"/>; other unknown elements are left to the base collection.
        /// </summary>
        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            if (elementName != AddElementName)
            {
                return base.OnDeserializeUnrecognizedElement(elementName, reader);
            }

            var elementType = RetrieveConfigurationElementType(reader) ?? typeof(T);
            var element = (T)Activator.CreateInstance(elementType);
            element.DeserializeElement(reader);
            Add(element);
            return true;
        }
    }
}
