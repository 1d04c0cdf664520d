using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Links a session to the client host that sent it and the network address it came from.
    /// </summary>
    public class ClientHostSession
    {
        /// <summary>The key of the client host.</summary>
        public Guid ClientHostId { get; set; }

        /// <summary>The key of the session.</summary>
        public Guid SessionId { get; set; }

        /// <summary>The sender's network address (Base64 of its bytes).</summary>
        public string NetworkAddress { get; set; }

        /// <summary>When the session was received.</summary>
        public DateOffset AddedOn { get; set; }

        /// <summary>The client host.</summary>
        public virtual ClientHost ClientHost { get; set; }

        /// <summary>The session.</summary>
        public virtual Session Session { get; set; }
    }
}
