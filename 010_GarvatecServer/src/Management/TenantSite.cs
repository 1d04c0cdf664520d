using System;

namespace Garvatec.Server.Management
{
    /// <summary>
    /// A caching feature of a tenant that allows a LoupeWeb server to serve data normally out of a different server.
    /// </summary>
    public class TenantSite
    {
        /// <summary>
        /// All members are private and nothing reads them, so the class has no effect as written.
        /// </summary>
        private string Name { get; set; }

        private bool IsLocal { get; set; }

        private string RemoteUrl { get; set; }

        private DateTimeOffset Expiration { get; set; }

    }
}
