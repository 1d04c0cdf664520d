/*
 * Links a user profile to a favorite application, by Guid IDs and by lazily loadable navigation
 * properties.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    public class FavoriteApplication
    {
        public Guid Id { get; set; }
        public Guid UserProfileId { get; set; }
        public Guid ApplicationId { get; set; }

        public virtual Application Application { get; set; }
        public virtual UserProfile UserProfile { get; set; }
    }
}
