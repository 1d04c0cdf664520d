using System;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Where a client watches a Hub's live sessions.
    /// </summary>
    /// <remarks>Two option sets are equal when they name the same endpoint, so a client is only
    /// replaced when the Hub's live stream moves.</remarks>
    public class LiveStreamClientOptions : IEquatable<LiveStreamClientOptions>
    {
        /// <summary>
        /// Create the options for an endpoint.
        /// </summary>
        public LiveStreamClientOptions(string hostName, int port, bool useSsl)
        {
            if (string.IsNullOrEmpty(hostName))
            {
                throw new ArgumentNullException("hostName");
            }

            HostName = hostName;
            Port = port;
            UseSsl = useSsl;
        }

        /// <summary>
        /// The host the live stream runs on.
        /// </summary>
        public string HostName { get; private set; }

        /// <summary>
        /// The port clients connect to.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// True when the connection uses SSL.
        /// </summary>
        public bool UseSsl { get; private set; }

        /// <summary>
        /// True when both option sets name the same endpoint.
        /// </summary>
        public bool Equals(LiveStreamClientOptions other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            return string.Equals(HostName, other.HostName, StringComparison.OrdinalIgnoreCase) && (Port == other.Port) && (UseSsl == other.UseSsl);
        }

        /// <summary>
        /// True when the object is an option set naming the same endpoint.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as LiveStreamClientOptions);
        }

        /// <summary>
        /// A hash code consistent with <see cref="Equals(LiveStreamClientOptions)"/>.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(HostName) ^ (Port << 1) ^ (UseSsl ? 1 : 0);
        }

        /// <summary>
        /// True when both are null or name the same endpoint.
        /// </summary>
        public static bool operator ==(LiveStreamClientOptions left, LiveStreamClientOptions right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        /// <summary>
        /// True when exactly one is null or they name different endpoints.
        /// </summary>
        public static bool operator !=(LiveStreamClientOptions left, LiveStreamClientOptions right)
        {
            return !(left == right);
        }
    }
}
