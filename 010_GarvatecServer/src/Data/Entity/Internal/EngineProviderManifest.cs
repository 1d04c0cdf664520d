using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml;

namespace Garvatec.Server.Data.Entity.Internal
{
    /// <summary>
    /// The store types of the repository database's engine as the storage model names them: SQLite's
    /// own, and bigint for the 64-bit columns the repository scripts declare (SQLite stores them as
    /// integers). Everything else is answered by SQLite's manifest.
    /// </summary>
    internal sealed class EngineProviderManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>The name the repository scripts give 64-bit integer columns.</summary>
        public const string BigIntTypeName = "bigint";

        /// <summary>The name the repository scripts give variable-length binary columns.</summary>
        public const string VarBinaryTypeName = "varbinary";

        private readonly DbProviderManifest m_EngineManifest;

        /// <summary>
        /// Reads the store types from the manifest document (SQLite's, with bigint and varbinary added) and
        /// answers the rest through SQLite's manifest.
        /// </summary>
        public EngineProviderManifest(XmlReader manifestDocument, DbProviderManifest engineManifest)
            : base(manifestDocument)
        {
            m_EngineManifest = engineManifest;
        }

        /// <summary>SQLite's manifest, which its services need to build commands.</summary>
        public DbProviderManifest EngineManifest
        {
            get { return m_EngineManifest; }
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            if (storeType.EdmType.Name == BigIntTypeName)
                return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Int64));
            if (storeType.EdmType.Name == VarBinaryTypeName)
                return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Binary));

            return m_EngineManifest.GetEdmType(storeType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            return m_EngineManifest.GetStoreType(edmType);
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            return m_EngineManifest.GetInformation(informationType);
        }
    }
}
