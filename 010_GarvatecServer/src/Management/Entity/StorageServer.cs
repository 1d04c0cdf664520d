using System;
using System.Collections.Generic;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A network file server on which Repositories (file folders) may reside
    /// </summary>
    public class StorageServer
    {
        /// <summary>
        /// The collections start empty so clusters and repositories can be linked before the entity
        /// is saved.
        /// </summary>
        public StorageServer()
        {
            Clusters = new HashSet<Cluster>();
            Repositories = new HashSet<TenantRepository>();
        }

        /// <summary>
        /// The unique ID for this file server instance
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The UNC path of the file server
        /// </summary>
        public string ServerUncPath { get; set; }

        /// <summary>
        /// THe user name to use to access this server.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The password to use to access this server.
        /// </summary>
        public string Password { get; set; }


        /// <summary>
        /// The set of clusters that can use this storage server
        /// </summary>
        public virtual ICollection<Cluster> Clusters { get; set; }

        /// <summary>
        /// The repositories that reside on this storage server
        /// </summary>
        public virtual ICollection<TenantRepository> Repositories { get; set; }
    }
}
