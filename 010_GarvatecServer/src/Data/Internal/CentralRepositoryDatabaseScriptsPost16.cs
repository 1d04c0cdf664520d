using System.Globalization;
using System.Resources;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// The repository database's upgrade scripts after version 1.6, read from the
    /// CentralRepositoryDatabaseScriptsPost16 resources.
    /// </summary>
    internal static class CentralRepositoryDatabaseScriptsPost16
    {
        private static ResourceManager s_ResourceManager;
        private static CultureInfo s_Culture;

        /// <summary>The resource manager the scripts are read through.</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_ResourceManager == null)
                    s_ResourceManager = new ResourceManager("Garvatec.Server.Data.Internal.CentralRepositoryDatabaseScriptsPost16", typeof(CentralRepositoryDatabaseScriptsPost16).Assembly);

                return s_ResourceManager;
            }
        }

        /// <summary>The culture scripts are looked up for; null for the current UI culture.</summary>
        internal static CultureInfo Culture
        {
            get { return s_Culture; }
            set { s_Culture = value; }
        }

        /// <summary>The script of the Upgrade17Schema step part.</summary>
        internal static string Upgrade17Schema
        {
            get { return ResourceManager.GetString("Upgrade17Schema", s_Culture); }
        }

        /// <summary>The script of the Upgrade17StoredProcs step part.</summary>
        internal static string Upgrade17StoredProcs
        {
            get { return ResourceManager.GetString("Upgrade17StoredProcs", s_Culture); }
        }

        /// <summary>The script of the Upgrade17SqlSchema step part.</summary>
        internal static string Upgrade17SqlSchema
        {
            get { return ResourceManager.GetString("Upgrade17SqlSchema", s_Culture); }
        }

        /// <summary>The script of the Upgrade17SqlAfterSchema step part.</summary>
        internal static string Upgrade17SqlAfterSchema
        {
            get { return ResourceManager.GetString("Upgrade17SqlAfterSchema", s_Culture); }
        }

        /// <summary>The script of the Upgrade17SqlStoredProcs step part.</summary>
        internal static string Upgrade17SqlStoredProcs
        {
            get { return ResourceManager.GetString("Upgrade17SqlStoredProcs", s_Culture); }
        }

        /// <summary>The script of the Upgrade18Schema step part.</summary>
        internal static string Upgrade18Schema
        {
            get { return ResourceManager.GetString("Upgrade18Schema", s_Culture); }
        }

        /// <summary>The script of the Upgrade18StoredProcs step part.</summary>
        internal static string Upgrade18StoredProcs
        {
            get { return ResourceManager.GetString("Upgrade18StoredProcs", s_Culture); }
        }

        /// <summary>The script of the Upgrade19SqlSchema step part.</summary>
        internal static string Upgrade19SqlSchema
        {
            get { return ResourceManager.GetString("Upgrade19SqlSchema", s_Culture); }
        }

        /// <summary>The script of the Upgrade19SqlPostSchema step part.</summary>
        internal static string Upgrade19SqlPostSchema
        {
            get { return ResourceManager.GetString("Upgrade19SqlPostSchema", s_Culture); }
        }

        /// <summary>The script of the Upgrade19SqlStoredProcs step part.</summary>
        internal static string Upgrade19SqlStoredProcs
        {
            get { return ResourceManager.GetString("Upgrade19SqlStoredProcs", s_Culture); }
        }

        /// <summary>The script of the Upgrade20AfterSchema step part.</summary>
        internal static string Upgrade20AfterSchema
        {
            get { return ResourceManager.GetString("Upgrade20AfterSchema", s_Culture); }
        }

        /// <summary>The script of the Upgrade20SqlStoredProcs step part.</summary>
        internal static string Upgrade20SqlStoredProcs
        {
            get { return ResourceManager.GetString("Upgrade20SqlStoredProcs", s_Culture); }
        }

        /// <summary>The script of the Upgrade21SqlAfterSchema step part.</summary>
        internal static string Upgrade21SqlAfterSchema
        {
            get { return ResourceManager.GetString("Upgrade21SqlAfterSchema", s_Culture); }
        }

        /// <summary>The script of the Upgrade21SqlStoredProcs step part.</summary>
        internal static string Upgrade21SqlStoredProcs
        {
            get { return ResourceManager.GetString("Upgrade21SqlStoredProcs", s_Culture); }
        }

        /// <summary>The script of the Upgrade22SqlSchema step part.</summary>
        internal static string Upgrade22SqlSchema
        {
            get { return ResourceManager.GetString("Upgrade22SqlSchema", s_Culture); }
        }

        /// <summary>The script of the Upgrade22SqlAfterSchema step part.</summary>
        internal static string Upgrade22SqlAfterSchema
        {
            get { return ResourceManager.GetString("Upgrade22SqlAfterSchema", s_Culture); }
        }

        /// <summary>The script of the Upgrade22SqlStoredProcs step part.</summary>
        internal static string Upgrade22SqlStoredProcs
        {
            get { return ResourceManager.GetString("Upgrade22SqlStoredProcs", s_Culture); }
        }
    }
}
