using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A link to a repository that is served from a different installation (for example, SDS) that can be used as the target of a repository link
    /// </summary>
    public class RepositoryRedirect
    {
        /// <summary>
        /// This starts empty so repositories can be linked before the redirect is saved.
        /// </summary>
        public RepositoryRedirect()
        {
            Repositories = new HashSet<TenantRepository>();
        }

        /// <summary>
        /// The unique ID of the redirection/link
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Whether this link is to the GarvaTec SDS (Free Hosting) service, meaning the host name will be updated by the service during redirction.
        /// </summary>
        public bool UseGarvatecSds { get; set; }

        /// <summary>
        /// The customer name for SDS accounts.
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// The external DNS host name of the remote server
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// A port specification, if necessary (80 typically for insecure, 443 for SSL)
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// Whether SSL should be used for redirecting to this host.
        /// </summary>
        public bool? UseSsl { get; set; }

        /// <summary>
        /// The base directory of the remote host where Garvatec is deployed (on IIS).
        /// </summary>
        public string ApplicationBaseDirectory { get; set; }

        /// <summary>
        /// The set of repositories which use this redirect.
        /// </summary>
        public virtual ICollection<TenantRepository> Repositories { get; set; }
    }
}
