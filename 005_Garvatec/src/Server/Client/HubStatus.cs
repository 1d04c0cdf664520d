namespace Garvatec.Server.Client
{
    /// <summary>
    /// Whether a Hub can be used, as a client sees it.
    /// </summary>
    public enum HubStatus
    {
        /// <summary>
        /// The hub is available.
        /// </summary>
        Ok,

        /// <summary>
        /// The hub couldn't be reached or reported a failure.
        /// </summary>
        Error,

        /// <summary>
        /// The hub needs users to be set up before it can be used.
        /// </summary>
        UsersRequired,

        /// <summary>
        /// The hub's licence has expired or is missing, so data can't be exchanged.
        /// </summary>
        NoLicense,

        /// <summary>
        /// The hub is in maintenance or offline.
        /// </summary>
        MaintenanceOffline
    }
}
