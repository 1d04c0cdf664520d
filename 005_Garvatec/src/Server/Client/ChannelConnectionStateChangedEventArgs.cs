using System;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Describes a change of a Hub connection's state.
    /// </summary>
    public class ChannelConnectionStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Create the event arguments for a new state.
        /// </summary>
        public ChannelConnectionStateChangedEventArgs(ChannelConnectionState state)
        {
            State = state;
        }

        /// <summary>
        /// The new state of the connection.
        /// </summary>
        public ChannelConnectionState State { get; private set; }
    }
}
