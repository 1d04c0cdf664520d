using System;

using Garvatec.Server.Client;

namespace Garvatec.Data
{
    /// <summary>
    /// The details of a change in the subscription state for a given repository
    /// </summary>
    /// <remarks>This is not inside <see cref="RepositorySubscriptionState"/> class declaration because C# 2.0 doesn't
    /// support nested generics</remarks>
    public class RepositorySubscriptionStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instances are created only inside the assembly, and all three values are fixed at
        /// construction.
        /// </summary>
        internal RepositorySubscriptionStateChangedEventArgs(SubscriptionDataState dataState, ChannelConnectionState connectionState, DateTimeOffset? expirationDt)
        {
            DataState = dataState;
            ConnectionState = connectionState;
            ExpirationDt = expirationDt;
        }

        /// <summary>
        /// The current state of the data source
        /// </summary>
        public ChannelConnectionState ConnectionState { get; private set; }

        /// <summary>
        /// The current state of data read from the repository
        /// </summary>
        public SubscriptionDataState DataState { get; private set; }

        /// <summary>
        /// The current expiration time for the subscription.  Null if the subscription doesn't expire
        /// </summary>
        public DateTimeOffset? ExpirationDt { get; private set; }
    }
}
