/*
 * Extends SessionFilter with an action, an ordering Sequence and an optional assigned user, each
 * stored as an id plus a navigation property.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    public class SessionEventRule : SessionFilter
    {
        public System.Guid ActionId { get; set; }
        public int Sequence { get; set; }
        public Nullable<System.Guid> AssignedUserId { get; set; }
    
        public virtual SessionEventAction Action { get; set; }
        public virtual UserProfile AssignedUser { get; set; }
    }
}
