namespace Garvatec.Data
{
    /// <summary>
    /// The type of a <see cref="RepositoryFolder"/>
    /// </summary>
    public enum RepositoryFolderType
    {
        /// <summary>
        /// This is a user-defined folder. Contents must be explicitly placed.
        /// </summary>
        Manual,
        /// <summary>
        /// This is a search result folder, see <see cref="RepositoryFolder.SelectionCriteria"/> for query.
        /// </summary>
        Search,
        /// <summary>
        /// This is daily folder from a daily data source (such as a RessionSubscriptionCollection or a RepositoryIndex)
        /// </summary>
        Dynamic
    }
}
