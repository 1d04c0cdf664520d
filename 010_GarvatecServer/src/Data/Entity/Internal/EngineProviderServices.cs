using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Data.SQLite.EF6;

namespace Garvatec.Server.Data.Entity.Internal
{
    /// <summary>
    /// The Entity Framework services of the repository database's engine: SQLite's own services,
    /// with a provider manifest made here. SQLite's services make their manifest by parsing the
    /// manifest token through a member the System.Data.SQLite this product runs on no longer has,
    /// so that manifest is made from SQLite's manifest document and the options the VistaDB
    /// connection opens its engine with, and handed to SQLite's services inside an
    /// <see cref="EngineProviderManifest"/>.
    /// </summary>
    internal sealed class EngineProviderServices : DbProviderServices
    {
        private const string ManifestTypeName = "System.Data.SQLite.EF6.SQLiteProviderManifest";
        private const string ManifestResourceName = "System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml";

        private readonly DbProviderServices m_InnerServices;
        private readonly object m_ManifestLock = new object();
        private EngineProviderManifest m_Manifest;

        /// <summary>
        /// Wraps the services SQLite's provider factory hands out.
        /// </summary>
        public EngineProviderServices()
        {
            m_InnerServices = (DbProviderServices)((IServiceProvider)new SQLiteProviderFactory()).GetService(typeof(DbProviderServices));
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            EngineProviderManifest manifest = providerManifest as EngineProviderManifest;
            return m_InnerServices.CreateCommandDefinition((manifest == null) ? providerManifest : manifest.EngineManifest, commandTree);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return m_InnerServices.GetProviderManifestToken(connection);
        }

        /// <summary>
        /// One manifest serves every token: the VistaDB connection always opens its engine with the
        /// same options.
        /// </summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            lock (m_ManifestLock)
            {
                if (m_Manifest == null)
                    m_Manifest = CreateManifest();

                return m_Manifest;
            }
        }

        private EngineProviderManifest CreateManifest()
        {
            Assembly engineAssembly = m_InnerServices.GetType().Assembly;
            XDocument document;
            using (Stream resource = engineAssembly.GetManifestResourceStream(ManifestResourceName))
            {
                document = XDocument.Load(resource);
            }

            // SQLite's manifest type is not public and its constructor is the one that parses the
            // token, so it is built through its base constructor and then given its options.
            Type manifestType = engineAssembly.GetType(ManifestTypeName, true);
            object engineManifest = FormatterServices.GetUninitializedObject(manifestType);
            ConstructorInfo baseConstructor = typeof(DbXmlEnabledProviderManifest).GetConstructor(
                BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(XmlReader) }, null);
            using (XmlReader reader = document.CreateReader())
            {
                baseConstructor.Invoke(engineManifest, new object[] { reader });
            }

            // Guids are stored as 16-byte blobs by the VistaDB connection; dates keep SQLite's default form.
            SortedList<string, string> options = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
            options.Add("BinaryGUID", "True");
            manifestType.GetMethod("SetFromOptions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(engineManifest, new object[] { options });

            XElement types = document.Root.Element(document.Root.Name.Namespace + "Types");
            types.Add(new XElement(types.Name.Namespace + "Type", new XAttribute("Name", EngineProviderManifest.BigIntTypeName), new XAttribute("PrimitiveTypeKind", "Int64")));
            // varbinary takes blob's facets, which a binary store type must declare.
            XElement varBinary = new XElement(types.Elements(types.Name.Namespace + "Type").First(t => (string)t.Attribute("Name") == "blob"));
            varBinary.SetAttributeValue("Name", EngineProviderManifest.VarBinaryTypeName);
            types.Add(varBinary);
            using (XmlReader reader = document.CreateReader())
            {
                return new EngineProviderManifest(reader, (DbProviderManifest)engineManifest);
            }
        }
    }
}
