using System;
using System.Collections.Generic;

namespace Garvatec.Server.Host
{
    /// <summary>
    /// The response the site gave to a <see cref="HubRequest"/>, carried back to the listener.
    /// </summary>
    [Serializable]
    public class HubResponse
    {
        /// <summary>The HTTP status code.</summary>
        public int Status = 200;

        /// <summary>The HTTP status description.</summary>
        public string StatusDescription;

        /// <summary>The response headers, in the order the site sent them.</summary>
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();

        /// <summary>The whole response body.</summary>
        public byte[] Body;
    }
}
