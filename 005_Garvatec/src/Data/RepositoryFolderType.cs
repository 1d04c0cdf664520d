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
        Dynamic,
        /// <summary>
        /// A user-defined folder (the name the desktop uses for Manual).
        /// </summary>
        Normal = Manual,
        /// <summary>
        /// A user-defined folder (the name new folders default to; same as Manual).
        /// </summary>
        Static = Manual,
        /// <summary>
        /// A search result folder (the name the desktop uses for Search).
        /// </summary>
        SearchResults = Search
    }
}
