using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// Data about a tenant (repository) and its resources. 
    /// </summary>
    /// <remarks>The Repository name, database server, storage server and redirect are required, the other fields are optional and can
    /// just use default values.</remarks>
    public class TenantRepository
    {
        /// <summary>
        /// ExpiringOn starts with no date. UpdatedOn starts at the construction time, so a new
        /// repository counts as just contacted until it is loaded or set.
        /// </summary>
        public TenantRepository()
        {
            Users = new HashSet<UserRepository>();
            ExpiringOn = new CoreNullableDateOffset();
            UpdatedOn = new CoreDateOffset();
        }

        /// <summary>
        /// The unique ID for this server
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the repository, as defined by the owner
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// The redirect with which this repository is private.  Normally null, but may link to an SDS server to create a private repository on our server.
        /// </summary>
        public Guid? RedirectId { get; set; }
        
        /// <summary>
        /// The cluster to which this repository belongs and from which its resources default. Should be null if resources are fully specified.
        /// </summary>
        public Guid ClusterId { get; set; }
        
        /// <summary>
        /// The full or relative path to the repository file folder.  This path can be null if the repository for some reason is entirely based in the database.
        /// </summary>
        public string FileRepositoryPath { get; set; }
        
        /// <summary>
        /// The database server that holds the database for this repository.  If this isn't specified and the repository has a cluster, the cluster default server will be used.
        /// </summary>
        public Guid? DatabaseServerId { get; set; }
        
        /// <summary>
        /// The storage server that hosts the file storage for this repository.  If this isn't specified and the repository has a cluster, the cluster default server will be used.
        /// </summary>
        public Guid? StorageServerId { get; set; }
        
        /// <summary>
        /// The name of the database on the database server hosting this repository.   If this isn't specified the repository name will be used.
        /// </summary>
        public string IndexDatabase { get; set; }
        
        /// <summary>
        /// Is this repository a trial repository?  Trial repositories get this set in the UI based on a licensing feature, basically the server itself doesn't care.
        /// </summary>
        public bool IsTrial { get; set; }
        
        /// <summary>
        /// The amount of time in seconds this repository will live without an update from any client.  If not positive default is used.
        /// </summary>
        public int UpdateTimeToLive { get; set; }
        
        /// <summary>
        /// The status of that repository.
        /// </summary>
        public Guid StatusId { get; set; }

        /// <summary>
        /// The most users that can be granted full access to this repository
        /// </summary>
        public int? FullUserLimit { get; set; }

        /// <summary>
        /// The most users that can be granted reviewer access to this repository
        /// </summary>
        public int? ReviewerUserLimit { get; set; }

        /// <summary>
        /// The maximum storage size of this repository in MB
        /// </summary>
        public long? StorageLimitMB { get; set; }

        /// <summary>
        /// When this repository will expire, if it's a trial or there is another reason for expiration.
        /// </summary>
        public CoreNullableDateOffset ExpiringOn { get; set; }

        /// <summary>
        /// When this repository was last updated/contacted by clients
        /// </summary>
        public CoreDateOffset UpdatedOn { get; set; }

        /// <summary>
        /// The cluster to which this repository belongs (if any).
        /// </summary>
        public virtual Cluster Cluster { get; set; }
       
        /// <summary>
        /// The database server that hosts this repository's database storage
        /// </summary>
        public virtual DatabaseServer DatabaseServer { get; set; }
        
        /// <summary>
        /// The redirect for this repository
        /// </summary>
        public virtual RepositoryRedirect Redirect { get; set; }
        
        /// <summary>
        /// The storage server that hosts this repositories files
        /// </summary>
        public virtual StorageServer StorageServer { get; set; }
        
        /// <summary>
        /// The users that can access this repostoriy
        /// </summary>
        public virtual ICollection<UserRepository> Users { get; set; }
       
        /// <summary>
        /// The status of the resource
        /// </summary>
        public virtual ServerStatus Status { get; set; }
    }
}
