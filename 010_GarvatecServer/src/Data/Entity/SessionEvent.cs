/*
 * Persisted record of one distinct event within an application, keyed by a fingerprint hash. It
 * holds running totals plus "last seen" host and user details copied from the newest occurrence,
 * so lists can show them without loading log events. IsNew supplies a query filter.
 * LastFullCaption and Link build display text and a web address from the loaded navigation
 * properties.
 */
using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    using System.Linq.Expressions;
    
    public class SessionEvent
    {
        public SessionEvent()
        {
            // LogEvents starts as an empty set so new instances can take log events without a null
            // check.
            this.LogEvents = new HashSet<LogEvent>();
            // Both timestamps start as DateOffset instances rather than null, so the mapped values
            // are always present.
            this.LastOccurredOn = new DateOffset();
            this.FirstOccurredOn = new DateOffset();
        }
    
        public System.Guid Id { get; set; }
        public string Caption { get; set; }
        public string FingerprintHash { get; set; }
        public System.Guid ApplicationId { get; set; }
        public Nullable<System.Guid> IssueId { get; set; }
        public System.Guid FirstVersionId { get; set; }
        public System.Guid LastVersionId { get; set; }
        public int SessionCount { get; set; }
        public long OccurrenceCount { get; set; }
        public bool IsSuppressed { get; set; }
        public int ClientHostCount { get; set; }
        public System.Guid SeverityId { get; set; }
        public Nullable<System.Guid> LastClientHostId { get; set; }
        public string LastUserName { get; set; }
        public string LastUserDomainName { get; set; }
        public string LastHostName { get; set; }
        public string LastDNSDomainName { get; set; }
        public System.Guid LastLogEventId { get; set; }
    	public DateOffset LastOccurredOn { get; set; }
    	public DateOffset FirstOccurredOn { get; set; }
    
        public virtual Application Application { get; set; }
        public virtual ApplicationVersion FirstVersion { get; set; }
        public virtual ApplicationVersion LastVersion { get; set; }
        public virtual Issue Issue { get; set; }
        public virtual SessionEventReview Review { get; set; }
        public virtual ICollection<LogEvent> LogEvents { get; set; }
        public virtual ClientHost LastClientHost { get; set; }
        public virtual LogMessageSeverity Severity { get; set; }
        public virtual LogEvent LastLogEvent { get; set; }
    
        //custom mapping properties
        public static Expression<Func<SessionEvent, bool>> IsNew()
        {
            // Returned as an expression tree, not a delegate, so a LINQ provider can translate it
            // into a query filter. An event with a review row and a null Issue matches; once an
            // issue is linked it no longer does.
            return e => e.Review != null && e.Issue == null;
        }

        public string LastFullCaption()
        {
            // Precedence: a DNS domain wins, so "web01" with "corp.local" gives
            // "web01.corp.local". Next comes a non-empty LastClientHost caption, then the bare
            // LastHostName.
            if (!string.IsNullOrEmpty(LastDNSDomainName))
                return LastHostName + "." + LastDNSDomainName;

            // Without a loaded LastClientHost the bare host name is returned, even when it is
            // null.
            if (LastClientHost == null)
                return LastHostName;

            if (!string.IsNullOrEmpty(LastClientHost.Caption))
                return LastClientHost.Caption;

            return LastHostName;
        }

        public Uri Link(string baseUrl)
        {
            // Application and Application.Product must be loaded, or this throws
            // NullReferenceException. baseUrl must end in "/" because "Events" is appended
            // directly; SiteConfiguration.BaseAddress output ends that way. The Uri constructor
            // throws if the result is not a valid absolute address.
            return new Uri(string.Format("{0}Events/Edit/{1}/{2}/{3}", baseUrl, Web.UrlPartEncoder.Encode(Application.Product.Name), Web.UrlPartEncoder.Encode(Application.Name), this.Id));
        }
    }
}
