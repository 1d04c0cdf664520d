/*
 * Marks a session event as reviewed and records when. SessionEvent.IsNew tests whether this row
 * exists.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    public class SessionEventReview
    {
        public SessionEventReview()
        {
            this.AddedOn = new DateOffset();
        }
    
        public System.Guid Id { get; set; }
        public DateOffset AddedOn { get; set; }
    
        public virtual SessionEvent Event { get; set; }
    }
}
