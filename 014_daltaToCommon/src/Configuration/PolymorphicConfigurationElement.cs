/*
 * Wraps a configuration element whose concrete type is chosen by a "type" attribute in the XML
 * instead of being fixed by T. On reading, Deserialize takes that attribute into the type field
 * and creates an instance of the resolved type. It then lets that instance read the rest of the
 * XML. On writing, the type attribute goes out first and the inner element's own content follows.
 * The protected SerializeElement and DeserializeElement of ConfigurationElement are reached on the
 * inner element through reflection. The isModified flag makes the wrapper report an assigned
 * element that the base class does not track.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace daltaTo.Common.Configuration
{
    public abstract class PolymorphicConfigurationElement<T> : ConfigurationElement where T : ConfigurationElement
    {
        private const string TypeAttribute = "type";
        private static readonly AssemblyQualifiedTypeNameConverter typeConverter = new AssemblyQualifiedTypeNameConverter();

        private Type type;
        private T element;
        private bool isModified;

        /// <summary>
        /// Gets or sets the configuration element.
        /// </summary>
        /// <value>
        /// The element.
        /// </value>
        public T Element
        {
            get { return element; }

            set
            {
                element = value;
                // Marks the wrapper as changed so IsModified reports the new element on save,
                // since the base class tracks no property for it.
                isModified = true;
            }
        }

        /// <summary>
        /// Gets the type. This will be the type of the element or TElement of the collection.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public virtual Type Type
        {
            get
            {
                // When an element is present its runtime type wins. Otherwise the type read from
                // the XML is used, and if none was read, typeof(T) is cached in the field.
                return element == null ? type ?? (type = typeof(T)) : element.GetType();
            }
        }

        /// <summary>
        /// Gets the name of the element type.
        /// </summary>
        /// <value>
        /// The name of the element type.
        /// </value>
        protected virtual string ElementTypeName
        {
            get { return typeConverter.ConvertToString(Type); }
        }

        public virtual void Deserialize(XmlReader reader)
        {
            // Order matters here. The type must be set before CreateElement instantiates Type, and
            // the element must exist before DoDeserializeElement hands it the reader. A null from
            // GetType makes Type fall back to T.
            type = GetType(reader);
            element = CreateElement();
            DoDeserializeElement(reader);
        }

        protected override bool IsModified()
        {
            return isModified || base.IsModified();
        }

        protected virtual T CreateElement()
        {
            // The as cast yields null when Type does not derive from T. Activator throws when Type
            // is abstract or has no public parameterless constructor.
            return Activator.CreateInstance(Type) as T;
        }

        protected override void Unmerge(ConfigurationElement sourceElement, ConfigurationElement parentElement, ConfigurationSaveMode saveMode)
        {
            base.Unmerge(sourceElement, parentElement, saveMode);
            var element = sourceElement as PolymorphicConfigurationElement<T>;
            if (element != null)
            {
                // Copies the source's inner element so the unmerged result keeps the polymorphic
                // content and is marked as modified.
                Element = element.element;
            }
        }

        protected virtual Type GetType(XmlReader reader)
        {
            Type result = null;
            if (reader.AttributeCount > 0)
            {
                // Only the first attribute is examined, so the type attribute is recognised only
                // when it comes first on the element.
                reader.MoveToFirstAttribute();
                if (reader.Name == TypeAttribute)
                {
                    result = GetType(reader.Value);
                }
            }

            if (result == null)
            {
                // When no type was read, the reader is moved back from the attribute to the
                // element node. When a type was found, the reader stays on the type attribute.
                reader.MoveToElement();
            }

            return result;
        }

        protected virtual Type GetType(string typeName)
        {
            return (Type)typeConverter.ConvertFromString(typeName);
        }

        protected override bool SerializeElement(XmlWriter writer, bool serializeCollectionKey)
        {
            // ElementTypeName is the assembly-qualified name of Type, so the written attribute
            // lets GetType rebuild the same element type on the next read.
            if (!string.IsNullOrEmpty(ElementTypeName))
            {
                writer.WriteAttributeString(TypeAttribute, ElementTypeName);
            }

            DoSerializeElement(writer);
            return true;
        }

        protected virtual void DoSerializeElement(XmlWriter writer)
        {
            var parameters = new object[] { writer, false };
            // C# allows protected access only through an instance of the current class's type. The
            // inner element is a T, so the non-public method is looked up on ConfigurationElement
            // and invoked with serializeCollectionKey false.
            MethodInfo method = typeof(ConfigurationElement).GetMethod("SerializeElement", BindingFlags.Instance | BindingFlags.NonPublic);
            method.Invoke(Element, parameters);
        }

        protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
        {
            Deserialize(reader);
        }

        protected virtual void DoDeserializeElement(XmlReader reader)
        {
            var parameters = new object[] { reader, false };
            MethodInfo method = typeof(ConfigurationElement).GetMethod("DeserializeElement", BindingFlags.Instance | BindingFlags.NonPublic);
            method.Invoke(Element, parameters);
        }
    }
}
