/*
 * Links a user profile to a favorite session, by foreign key IDs and by virtual navigation
 * properties.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    public class FavoriteSession
    {
        public Guid Id { get; set; }
        public Guid UserProfileId { get; set; }
        public Guid SessionId { get; set; }

        public virtual Session Session { get; set; }
        public virtual UserProfile UserProfile { get; set; }
    }
}
