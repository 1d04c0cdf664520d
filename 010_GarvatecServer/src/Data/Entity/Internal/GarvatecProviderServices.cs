using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite;

namespace Garvatec.Server.Data.Entity.Internal
{
    /// <summary>
    /// The Entity Framework services of the Garvatec.Data provider: each request is handed to the
    /// services of the provider the database provider names in its manifest token, and the commands
    /// they build are wrapped in <see cref="GarvatecCommand"/>.
    /// </summary>
    internal sealed class GarvatecProviderServices : DbProviderServices
    {
        /// <summary>
        /// Separates the inner provider's invariant name from its own token inside a manifest token; the
        /// database providers name themselves in that form ("invariant name;token").
        /// </summary>
        private const char TokenSeparator = ';';

        /// <summary>The single shared instance.</summary>
        public static readonly GarvatecProviderServices Instance = new GarvatecProviderServices();

        private readonly ConcurrentDictionary<DbProviderManifest, DbProviderServices> m_ManifestServices =
            new ConcurrentDictionary<DbProviderManifest, DbProviderServices>();

        private GarvatecProviderServices()
        {
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbProviderServices innerServices;
            if (!m_ManifestServices.TryGetValue(providerManifest, out innerServices))
                throw new ArgumentException("The provider manifest was not made by the Garvatec.Data provider.", "providerManifest");

            DbCommandDefinition innerDefinition = innerServices.CreateCommandDefinition(providerManifest, commandTree);
            return new GarvatecCommandDefinition(innerDefinition, command => new GarvatecCommand(ForWrappedConnection(command)));
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            GarvatecConnection garvatecConnection = connection as GarvatecConnection;
            if (garvatecConnection == null)
                throw new ArgumentException("The connection is not a Garvatec.Data connection.", "connection");

            return garvatecConnection.ProviderName;
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            int separator = (manifestToken == null) ? -1 : manifestToken.IndexOf(TokenSeparator);
            if (separator < 0)
                throw new ArgumentException("The manifest token was not made by the Garvatec.Data provider.", "manifestToken");

            DbProviderServices innerServices = GetServices(manifestToken.Substring(0, separator));
            DbProviderManifest manifest = innerServices.GetProviderManifest(manifestToken.Substring(separator + 1));
            m_ManifestServices[manifest] = innerServices;
            return manifest;
        }

        /// <summary>
        /// SQLite's commands run on the SQLite connection inside the VistaDB connection the wrapper
        /// holds; other providers' commands take the wrapped connection as it is.
        /// </summary>
        private static DbCommand ForWrappedConnection(DbCommand command)
        {
            SQLiteCommand engineCommand = command as SQLiteCommand;
            return (engineCommand == null) ? command : new EngineCommand(engineCommand);
        }

        private static DbProviderServices GetServices(string invariantName)
        {
            DbProviderServices services = (DbProviderServices)DbConfiguration.DependencyResolver.GetService(typeof(DbProviderServices), invariantName);
            if (services == null)
                throw new NotSupportedException("No Entity Framework provider services are registered for " + invariantName + ".");

            return services;
        }
    }
}
