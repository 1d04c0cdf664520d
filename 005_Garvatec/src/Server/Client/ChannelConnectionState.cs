namespace Garvatec.Server.Client
{
    /// <summary>
    /// The state of a connection to a Hub.
    /// </summary>
    public enum ChannelConnectionState
    {
        /// <summary>
        /// The state is not known.
        /// </summary>
        Unknown,

        /// <summary>
        /// The hub couldn't be reached.
        /// </summary>
        Offline,

        /// <summary>
        /// Not connected to the hub.
        /// </summary>
        Disconnected,

        /// <summary>
        /// Connecting to the hub.
        /// </summary>
        Connecting,

        /// <summary>
        /// Connected to the hub, without credentials.
        /// </summary>
        Connected,

        /// <summary>
        /// Connected to the hub with accepted credentials.
        /// </summary>
        Authenticated,

        /// <summary>
        /// Exchanging data with the hub.
        /// </summary>
        Transferring,

        /// <summary>
        /// Closing the connection.
        /// </summary>
        Disconnecting,

        /// <summary>
        /// The connection has been closed and can't be used again.
        /// </summary>
        Closed
    }
}
