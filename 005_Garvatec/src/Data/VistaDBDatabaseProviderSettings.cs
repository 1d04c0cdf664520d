#region using statements


using System.ComponentModel;
using System.Data;
using System.IO;
using System.Transactions;

using Garvatec.Monitor;

using VistaDB;
using VistaDB.DDA;
using VistaDB.Provider;

using IsolationLevel = System.Data.IsolationLevel;

#endregion using statements

namespace Garvatec.Data
{
    /// <summary>
    /// Designer class that defines the settings necessary to connect to a VistaDB database.
    /// </summary>
    public class VistaDBDatabaseProviderSettings : DatabaseProviderSettingsBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance using default settings.
        /// </summary>
        public VistaDBDatabaseProviderSettings()
        {
            //set defaults
            LockTimeout = 60;
            // Both lock timeouts default to 60; the unit is whatever the provider reads these
            // values as, and changing it here changes every settings instance built without
            // explicit values.
            MaintenanceLockTimeout = 60;
        }

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Creates a provider of the appropriate type instance opened for operations, using this meta-object for configuration data.
        /// </summary>
        /// <param name="loggingEnabled">True if we want the provider to log operations, false to suppress automatic logging.</param>
        /// <returns>A configured and opened Database Provider object.</returns>
        public override DatabaseProviderBase CreateProvider(bool loggingEnabled)
        {
            // Each call builds a new provider from the current property values, so later changes
            // to these settings do not reach providers already created.
            return new VistaDBDatabaseProvider(this, loggingEnabled);
        }

        /// <summary>
        /// Gets a human readable description of this connection providing technical details needed to connect (if any).
        /// </summary>
        public override string TechnicalDescription
        {
            // Returns the raw path, which is null until DatabaseFileNamePath is set.
            get { return DatabaseFileNamePath; }
        }

        /// <summary>
        /// Gets a human readable description of this connection.
        /// </summary>
        public override string Description
        {
            get
            {
                // A null path formats as empty quotes rather than failing.
                return string.Format("VistaDB Database stored as '{0}'", DatabaseFileNamePath);
            }
        }

        /// <summary>
        /// Path and File name of the database file
        /// </summary>
        public string DatabaseFileNamePath
        {
            // No validation on set; an empty or missing path only surfaces when a provider uses
            // it.
            get;
            set;
        }

        /// <summary>
        /// Whether to use multiuser mode when opening this database.
        /// </summary>
        /// <remarks>When using this database in multiuser mode, you cannot create a new database. You must have an existing database
        /// and must be connected to that database in multi-user mode. When not in multi-user mode, the database is exclusively owned.</remarks>
        public bool MultiUserMode
        {
            // Defaults to false, so a new settings object asks for exclusive ownership of the file
            // unless changed.
            get;
            set;
        }

        #endregion
    }
}
