/*
 * Tests the configuration helpers against a temporary file. One test reads a custom section whose
 * entries pick their element type from the provider type each names. The other checks CopyTo on a
 * keyed element collection. FileConfigurationSource points the system source at the file, and
 * MailProvider's attribute names MailElement as the element that reads its extra attribute.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using daltaTo.Common.Configuration;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// The section and provider types are named with "+" nested-type syntax in this test
        /// assembly. The second entry names a type that cannot be loaded, to exercise the fallback
        /// element.
        /// </summary>
        private const string Config = @"<?xml version=""1.0""?>
<configuration>
  <configSections>
    <section name=""providers"" type=""daltaTo.Common.Tests.ConfigurationTests+ProvidersSection, daltaTo.Common.Tests"" />
  </configSections>
  <providers>
    <entries>
      <add name=""mail"" type=""daltaTo.Common.Tests.ConfigurationTests+MailProvider, daltaTo.Common.Tests"" server=""smtp.invalid"" />
      <add name=""legacy"" type=""No.Such.Provider, Nowhere"" />
    </entries>
  </providers>
</configuration>";

        [Fact]
        public void ReadsEachEntryIntoTheElementItsTypeNames()
        {
            // A unique temporary file name avoids clashes between runs, and the finally block
            // deletes the file even when an assertion fails.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(path, Config);
            try
            {
                var section = new FileConfigurationSource(path).GetSection<ProvidersSection>("providers");
                var entries = section.Entries.ToList();

                Assert.Equal(new[] { "mail", "legacy" }, entries.Select(e => e.Name));
                Assert.Equal("smtp.invalid", Assert.IsType<MailElement>(entries[0]).Server);
                Assert.Equal(typeof(MailProvider), entries[0].Type);
                // A provider type that cannot be loaded falls back to the custom element data.
                Assert.IsType<UnknownElement>(entries[1]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CopyToKeepsTheOtherEntriesOfTheArray()
        {
            var names = new Names { new NamedConfigurationElement("mail") };
            var kept = new NamedConfigurationElement("kept");
            // The collection holds one element and is copied at index 1, so only slot 1 changes.
            // The null becomes "mail", and the "kept" entries at 0 and 2 survive.
            var array = new[] { kept, null, kept };

            names.CopyTo(array, 1);

            Assert.Equal(new[] { "kept", "mail", "kept" }, array.Select(e => e.Name));
        }

        private class Names : ConfigurationElementCollectionBase<NamedConfigurationElement>
        {
            /// <summary>
            /// Elements are keyed by their Name.
            /// </summary>
            public Names()
                : base(e => e.Name)
            {
            }
        }

        public class ProvidersSection : ConfigurationSection
        {
            [ConfigurationProperty("entries")]
            public NameTypeConfigurationElementCollection<NameTypeConfigurationElement, UnknownElement> Entries
            {
                get { return (NameTypeConfigurationElementCollection<NameTypeConfigurationElement, UnknownElement>)base["entries"]; }
            }
        }

        /// <summary>
        /// The attribute ties the provider to MailElement, so an entry naming MailProvider is read
        /// as a MailElement with its server attribute.
        /// </summary>
        [ConfigurationElementType(typeof(MailElement))]
        public class MailProvider
        {
        }

        public class MailElement : NameTypeConfigurationElement
        {
            [ConfigurationProperty("server")]
            public string Server
            {
                get { return (string)base["server"]; }
            }
        }

        /// <summary>Takes any attributes, as the data of an entry whose provider is unknown.</summary>
        public class UnknownElement : NameTypeConfigurationElement
        {
            /// <summary>
            /// Returning true accepts every attribute without error, so the entry with an
            /// unloadable type still loads.
            /// </summary>
            protected override bool OnDeserializeUnrecognizedAttribute(string name, string value)
            {
                return true;
            }
        }

        /// <summary>The system source, opened on a given file instead of the program's own.</summary>
        private class FileConfigurationSource : SystemConfigurationSource
        {
            private readonly string m_Path;

            public FileConfigurationSource(string path)
            {
                m_Path = path;
            }

            protected override System.Configuration.Configuration LoadConfiguration()
            {
                // Mapping the exe config file name to the given path makes
                // OpenMappedExeConfiguration read that file instead of the program's own config.
                var map = new ExeConfigurationFileMap { ExeConfigFilename = m_Path };
                return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            }
        }
    }
}
