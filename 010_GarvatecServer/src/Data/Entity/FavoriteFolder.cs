/*
 * Links a user profile to a folder by ID; only the profile has a navigation property.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    public class FavoriteFolder
    {
        public Guid Id { get; set; }
        public Guid UserProfileId { get; set; }
        public Guid FolderId { get; set; }

        public virtual UserProfile UserProfile { get; set; }
    }
}
