using System;

using Garvatec.Data;

namespace Garvatec.Data.Internal
{
    /// <summary>
    /// Database upgrade from V21 to V22 - Update the schema
    /// </summary>
    internal class IndexDatabaseUpgrade021_022 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Create a new database upgrade
        /// </summary>
        /// <param name="manager">The upgrade manager that owns this upgrade</param>
        public IndexDatabaseUpgrade021_022(IndexDatabaseUpgradeManager manager)
            : base(manager, new Version(0, 21), new Version(0, 22))
        {
        }

        /// <summary>
        /// A more specialized access to the Manager property for this database engine upgrade.
        /// </summary>
        public IndexDatabaseUpgradeManager Manager
        {
            // Narrows the base Manager to the concrete upgrade manager type; the cast cannot fail
            // as long as the base keeps the manager passed to this type's constructor.
            get
            {
                return (IndexDatabaseUpgradeManager)base.Manager;
            }
        }

        /// <summary>
        /// The category associated with all Log messages concerning this upgrade.
        /// </summary>
        protected override string LogCategory
        {
            get 
            { 
                // Log messages about this upgrade are grouped under this category.
                return "Loupe.Data.Upgrade";
            }
        }
    }
}
