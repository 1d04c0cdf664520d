using System;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A linkage between a repository and users who may access it directly.  If a grant permission is inconsistent with the user role,
    /// the repository grant prevales and the user is considered to have repository level permissions.  Repository grants are always
    /// at least as permissive as user grants.
    /// </summary> 
    public class UserRepository
    {
        /// <summary>
        /// Unique field name to be used in EntityFramework update (which is not functional yet).
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The unique ID of the common user.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// The unique ID of the repository to which access is being granted.
        /// </summary>
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// The repository to which access is being granted.
        /// </summary>
        public virtual TenantRepository Repository { get; set; }

        /// <summary>
        /// The common user to whom access is being granted.
        /// </summary>
        public virtual CommonUserProfile UserProfile { get; set; }
    }
}
