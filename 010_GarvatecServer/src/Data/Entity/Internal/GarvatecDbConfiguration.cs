using System;
using System.Data.Entity;
using System.Data.Entity.SqlServer;

namespace Garvatec.Server.Data.Entity.Internal
{
    /// <summary>
    /// The Entity Framework configuration of the repository model: the Garvatec.Data provider and
    /// the services of the database providers its manifest tokens name (the VistaDB repository
    /// database through SQLite's services, SQL Server through its own).
    /// </summary>
    internal sealed class GarvatecDbConfiguration : DbConfiguration
    {
        private static readonly object s_Lock = new object();
        private static bool s_Set;

        /// <summary>
        /// Registers the providers.
        /// </summary>
        public GarvatecDbConfiguration()
        {
            SetProviderFactory("Garvatec.Data", GarvatecProviderFactory.Instance);
            SetProviderServices("Garvatec.Data", GarvatecProviderServices.Instance);

            SetProviderServices("Garvatec.Data.VistaDB", new EngineProviderServices());
            SetProviderServices(SqlProviderServices.ProviderInvariantName, SqlProviderServices.Instance);
        }

        /// <summary>
        /// Makes this the configuration in use; the configuration must be set before Entity
        /// Framework first uses one, and only once.
        /// </summary>
        public static void Use()
        {
            lock (s_Lock)
            {
                if (!s_Set)
                {
                    SetConfiguration(new GarvatecDbConfiguration());
                    s_Set = true;
                }
            }
        }
    }
}
