namespace Garvatec.Data
{
    /// <summary>
    /// Implemented by objects that provide support for building a particular type of database.
    /// </summary>
    public interface IDatabaseFactory
    {
        /// <summary>
        /// Create a new database.
        /// </summary>
        /// <param name="provider">The <see cref="DatabaseProviderBase"/> to create</param>
        /// <param name="providerSettings">The <see cref="DatabaseProviderSettingsBase"/> to use for the new database  </param>
        void Create(DatabaseProviderBase provider, DatabaseProviderSettingsBase providerSettings);

        /// <summary>
        /// Create a new upgrade manager for the database provider settings.
        /// </summary>
        /// <param name="providerSettings">the <see cref="DatabaseProviderSettingsBase"/> to use for the database</param>
        /// <param name="database">the <see cref="DatabaseBase"/> to upgrade</param>
        /// <returns>The <see cref="DatabaseUpgradeManagerBase"/> created</returns>
        DatabaseUpgradeManagerBase UpgradeManager(DatabaseProviderSettingsBase providerSettings, DatabaseBase database);
    }
}
