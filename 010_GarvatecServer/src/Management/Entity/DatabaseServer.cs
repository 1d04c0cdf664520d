using System;
using System.Collections.Generic;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A full SQL server on which GarvaTec repositories (databases) may reside.
    /// </summary>
    public class DatabaseServer
    {
        /// <summary>
        /// Both sides of the many-to-many and one-to-many links start empty so they can be added to
        /// before attachment.
        /// </summary>
        public DatabaseServer()
        {
            Clusters = new HashSet<Cluster>();
            Repositories = new HashSet<TenantRepository>();
        }

        /// <summary>
        /// The ID for this server
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The server or instance name of this SQL server
        /// </summary>
        public string ServerInstanceName { get; set; }

        /// <summary>
        /// The prefix for each repository database
        /// </summary>
        public string DatabasePrefix { get; set; }

        /// <summary>
        /// Whether to use Integrated Authentication to access this SQL server.
        /// </summary>
        /// <remarks>If false, the credentials for the SQL server are provided as they cannot be retrieved automatically.</remarks>
        public bool UseIntegratedAuth { get; set; }

        /// <summary>
        /// The SQL user to use to access this SQL server
        /// </summary>
        public string SqlUser { get; set; }

        /// <summary>
        /// The SQL password to use to access this SQL server
        /// </summary>
        public string SqlPassword { get; set; }

        /// <summary>
        /// The set of clusters that can use this database server
        /// </summary>
        public virtual ICollection<Cluster> Clusters { get; set; }
       
        /// <summary>
        /// The repositories that reside on this database server
        /// </summary>
        public  virtual ICollection<TenantRepository> Repositories { get; set; }
    }
}
