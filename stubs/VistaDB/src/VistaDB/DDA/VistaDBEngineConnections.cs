// Stand-in for the VistaDB provider: where direct data access is opened.

namespace VistaDB.DDA
{
    /// <summary>
    /// Opens direct data access to database files.
    /// </summary>
    public sealed class VistaDBEngineConnections
    {
        internal VistaDBEngineConnections()
        {
        }

        /// <summary>
        /// Opens direct data access; dispose it when done.
        /// </summary>
        public IVistaDBDDA OpenDDA()
        {
            return new VistaDBDDA();
        }
    }
}
