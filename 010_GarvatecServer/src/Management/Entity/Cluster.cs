using System;
using System.Collections.Generic;
using System.Linq;
using Garvatec.Server.Data;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A grouping of server resources and repositories.
    /// </summary>
    public class Cluster
    {
        /// <summary>
        /// The collections start empty so callers can add to them before the entity is attached or
        /// loaded.
        /// </summary>
        public Cluster()
        {
            Repositories = new HashSet<TenantRepository>();
            Servers = new HashSet<ApplicationServer>();
        }

        /// <summary>
        /// The ID for this cluster
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The unique (within this server) name for this cluster
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The brief (one-line) caption for the cluster
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The full description for this cluster, including what distinguishes it from other clusters on this server
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The DNS name for external access to the repository cluster
        /// </summary>
        public string ExternalDnsName { get; set; }

        /// <summary>
        /// A web server port dedicated to this cluster.  Null to not use a dedicated port.
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// The ID of the default database server for this cluster
        /// </summary>
        public Guid DefaultDatabaseServerId { get; set; }

        /// <summary>
        /// The ID of the default storage server for this cluster
        /// </summary>
        public Guid DefaultStorageServerId { get; set; }

        /// <summary>
        /// Whether the cluster supports SSL for transport
        /// </summary>
        public bool SupportsSsl { get; set; }

        /// <summary>
        /// The status of the cluster
        /// </summary>
        public Guid StatusId { get; set; }

        /// <summary>
        /// The base directory for the IIS application of this cluster, because we want a unique name so we can reconfigure IIS at any time.
        /// </summary>
        public string ApplicationBaseDirectory { get; set; }

        /// <summary>
        /// A server that defines the cluster's default database server
        /// </summary>
        public virtual DatabaseServer DefaultDatabaseServer { get; set; }
        
        /// <summary>
        /// A server that defines the cluster's default storage server
        /// </summary>
        public virtual StorageServer DefaultStorageServer { get; set; }
        
        /// <summary>
        /// The repositories available in this cluster
        /// </summary>
        public virtual ICollection<TenantRepository> Repositories { get; set; }
      
        /// <summary>
        /// The application servers that are part of this cluster
        /// </summary>
        public virtual ICollection<ApplicationServer> Servers { get; set; }
     
        /// <summary>
        /// The server status for this cluster
        /// </summary>
        public virtual ServerStatus Status { get; set; }



        /// <summary>
        /// A null Port is passed as 0, so SiteConfiguration must treat 0 as meaning there is no
        /// dedicated port. For example, a cluster with no Port set and SupportsSsl true calls
        /// BaseAddress(ExternalDnsName, true, 0, ApplicationBaseDirectory).
        /// </summary>
        public string BaseAddress()
        {
            // ExternalDnsName and ApplicationBaseDirectory are passed through unchecked, so null
            // values reach SiteConfiguration as they are.
            return SiteConfiguration.BaseAddress(ExternalDnsName, SupportsSsl, Port.HasValue ? Port.Value : 0, ApplicationBaseDirectory);
        }
    }
}
