namespace Garvatec.Core.Windows.UI
{
    /// <summary>
    /// What the repository sync wizard does with the connection to a server.
    /// </summary>
    public enum RepositorySyncConnectionOperation
    {
        /// <summary>
        /// The current connection is kept as it is.
        /// </summary>
        None = 0,

        /// <summary>
        /// A new connection is made, or the current one changed.
        /// </summary>
        Change = 1,

        /// <summary>
        /// The current connection is removed.
        /// </summary>
        Disconnect = 2
    }
}
