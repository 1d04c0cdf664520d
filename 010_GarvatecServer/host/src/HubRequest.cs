using System;
using System.Collections.Generic;

namespace Garvatec.Server.Host
{
    /// <summary>
    /// An HTTP request as the listener received it, carried into the site's application domain.
    /// </summary>
    [Serializable]
    public class HubRequest
    {
        /// <summary>The HTTP method.</summary>
        public string Method;

        /// <summary>The path below the site's root, without the leading slash.</summary>
        public string Page;

        /// <summary>The query string without its question mark.</summary>
        public string Query;

        /// <summary>The protocol version, e.g. HTTP/1.1.</summary>
        public string Protocol;

        /// <summary>The request headers by name.</summary>
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();

        /// <summary>The whole request body.</summary>
        public byte[] Body;

        /// <summary>The client's address.</summary>
        public string RemoteAddress;

        /// <summary>The client's port.</summary>
        public int RemotePort;

        /// <summary>The address the request came in on.</summary>
        public string LocalAddress;

        /// <summary>The port the request came in on.</summary>
        public int LocalPort;
    }
}
