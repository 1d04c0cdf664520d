// Stand-in for the VistaDB provider: the engine's entry point for direct data access.

namespace VistaDB.DDA
{
    /// <summary>
    /// The database engine.
    /// </summary>
    public static class VistaDBEngine
    {
        private static readonly VistaDBEngineConnections s_Connections = new VistaDBEngineConnections();

        /// <summary>Opens direct data access to database files.</summary>
        public static VistaDBEngineConnections Connections
        {
            get { return s_Connections; }
        }
    }
}
