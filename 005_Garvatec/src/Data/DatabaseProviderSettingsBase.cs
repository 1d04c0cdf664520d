namespace Garvatec.Data
{
    /// <summary>
    /// Base class for collecting the settings to use when creating a DatabaseProvider
    /// </summary>
    public abstract class DatabaseProviderSettingsBase
    {
        #region Properties, Indexers and Events

        /// <summary>
        /// The type of database being used.
        /// </summary>
        public string DatabaseType { get; set; }

        /// <summary>
        /// The timoeut to use when attempting to aquire a database lock
        /// </summary>
        public int LockTimeout { get; set; }

        /// <summary>
        /// The timoeut to use when attempting to aquire a database maintenance lock
        /// </summary>
        public int MaintenanceLockTimeout { get; set; }

        /// <summary>
        /// The name to use for obtaining locks on multi-process access for this kind of database, or null if not using
        /// allowing concurrent access.
        /// </summary>
        public string MultiProcessLockName { get; set; }

        /// <summary>
        /// A detailed technical description of this database connection
        /// </summary>
        public abstract string TechnicalDescription { get; }

        /// <summary>
        /// A short description of this database connection
        /// </summary>
        public abstract string Description { get; }

        #endregion

        #region Public and Protected Methods

        /// <summary>
        /// Create a database provider for this kind of provider
        /// </summary>
        public abstract DatabaseProviderBase CreateProvider(bool loggingEnabled);

        #endregion

        #region Constructors

        /// <summary />
        protected DatabaseProviderSettingsBase()
        { }

        #endregion

        /// <summary>
        /// Returns a string identifying the current instance.
        /// </summary>
        /// <returns>The technical description or description, if no technical description is available.</returns>
        public override string ToString()
        {
            // Prefers TechnicalDescription, then Description, then the type name, so the result is
            // never null.
            string result =  TechnicalDescription ?? Description;

            if (result == null)
            { result = base.ToString(); }

            return result;
        }
    }
}
