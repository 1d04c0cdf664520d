/*
 * Lets a configuration section be read and written through IXmlSerializable. Reading hands the
 * reader to DeserializeSection, and writing emits the output of SerializeSection as raw XML.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace daltaTo.Common.Configuration
{
    public class SerializableConfigurationSection : ConfigurationSection, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // Read advances the reader one node before the section content is deserialized.
            reader.Read();
            DeserializeSection(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // ConfigurationSaveMode.Full writes every property, including those still at their
            // default values.
            var rawXml = SerializeSection(this, "SerializableConfigurationSection", ConfigurationSaveMode.Full);
            writer.WriteRaw(rawXml);
        }
    }
}
