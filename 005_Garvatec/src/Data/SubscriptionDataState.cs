using Garvatec.Server.Client;

namespace Garvatec.Data
{
    /// <summary>
    /// The possible states of subscription data.
    /// </summary>
    public enum SubscriptionDataState
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// Session data is available to download
        /// </summary>
        SessionsAvailable,
        /// <summary>
        /// Session data has been downloaded to local repository
        /// </summary>
        SessionDataAvailable,
        /// <summary>
        /// The locally available session data is up-to-date
        /// </summary>
        UpToDate,
        /// <summary>
        /// Authentication is required for this hub
        /// </summary>
        NotAuthenticated,
        /// <summary>
        /// The ability to access subscribed data from this hub has expired
        /// </summary>
        Expired,
    }

    /// <summary>
    /// Event handler for subscription state change events
    /// </summary>
    public delegate void SubscriptionDataStateChangedEventHandler(object sender, RepositorySubscriptionStateChangedEventArgs e);
}
