// Stand-in for the VistaDB provider: the factory registered for the provider's invariant name.

using System.Data.Common;

namespace VistaDB.Provider
{
    /// <summary>
    /// Makes the provider's connections, commands, parameters and adapters.
    /// </summary>
    public sealed class VistaDBProviderFactory : DbProviderFactory
    {
        /// <summary>The one instance, as provider registration expects.</summary>
        public static readonly VistaDBProviderFactory Instance = new VistaDBProviderFactory();

        private VistaDBProviderFactory()
        {
        }

        /// <inheritdoc />
        public override DbConnection CreateConnection()
        {
            return new VistaDBConnection();
        }

        /// <inheritdoc />
        public override DbCommand CreateCommand()
        {
            return new VistaDBCommand();
        }

        /// <inheritdoc />
        public override DbParameter CreateParameter()
        {
            return new VistaDBParameter();
        }

        /// <inheritdoc />
        public override DbDataAdapter CreateDataAdapter()
        {
            return new VistaDBDataAdapter();
        }
    }
}
