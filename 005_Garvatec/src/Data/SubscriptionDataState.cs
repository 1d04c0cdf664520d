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
        /// <summary>
        /// New sessions are available to download (the name the desktop uses for SessionsAvailable)
        /// </summary>
        SessionsOutstanding = SessionsAvailable,
        /// <summary>
        /// Session details are available to download (the name the desktop uses for SessionDataAvailable)
        /// </summary>
        DetailsOutstanding = SessionDataAvailable,
        /// <summary>
        /// Access to the hub has expired (the name the desktop uses for Expired)
        /// </summary>
        LicenseExpired = Expired,
    }

    /// <summary>
    /// Event handler for subscription state change events
    /// </summary>
    public delegate void SubscriptionDataStateChangedEventHandler(object sender, RepositorySubscriptionStateChangedEventArgs e);
}
