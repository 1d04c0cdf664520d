/*
 * Links a user profile to a favorite issue, by foreign key IDs and by virtual navigation
 * properties.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    public class FavoriteIssue
    {
        public Guid Id { get; set; }
        public Guid UserProfileId { get; set; }
        public Guid IssueId { get; set; }

        public virtual Issue Issue { get; set; }
        public virtual UserProfile UserProfile { get; set; }
    }
}
