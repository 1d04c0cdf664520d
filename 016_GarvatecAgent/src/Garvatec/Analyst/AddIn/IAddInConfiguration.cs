namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// An add-in's configuration objects and stored credentials.
    /// </summary>
    public interface IAddInConfiguration
    {
        /// <summary>
        /// The configuration shared by everyone using the repository (of the attribute's CommonConfiguration type).
        /// </summary>
        object Common { get; set; }

        /// <summary>
        /// The configuration the Hub hands out (of the attribute's HubConfiguration type).
        /// </summary>
        object Hub { get; set; }

        /// <summary>
        /// The configuration of the current user (of the attribute's UserConfiguration type).
        /// </summary>
        object User { get; set; }

        /// <summary>
        /// True if credentials from the Hub are available.
        /// </summary>
        bool HubCredentialsAvailable { get; }

        /// <summary>
        /// Looks up credentials stored on the Hub.
        /// </summary>
        /// <returns>True if credentials were found under the key.</returns>
        bool GetHubCredentials(string key, out string account, out string password);

        /// <summary>
        /// Stores credentials for the Hub.
        /// </summary>
        bool SetHubCredentials(string key, string account, string password);

        /// <summary>
        /// Looks up credentials stored for the current user.
        /// </summary>
        /// <returns>True if credentials were found under the key.</returns>
        bool GetUserCredentials(string key, out string account, out string password);

        /// <summary>
        /// Stores credentials for the current user.
        /// </summary>
        bool SetUserCredentials(string key, string account, string password);
    }
}
