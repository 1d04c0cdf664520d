using System;
using System.Collections.Generic;
using System.Text;
using Garvatec.Analyst.Data;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using LogMessageSeverity = Garvatec.Analyst.Data.LogMessageSeverity;
using NotificationEvent = Garvatec.Server.Data.NotificationEvent;
using NotificationType = Garvatec.Server.Data.NotificationType;

namespace Garvatec.Server.Notifications.Internal
{
	/// <summary>
	/// Details about a single outgoing request for notification of new ApplicationEvents, new sessions, or an updated Session.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Event: {NotificationEvent} Type: {NotificationType} Severity: {Severity}")]
    internal class NotificationRequest : IEquatable<NotificationRequest>
	{
        /// <summary>
        /// Create a request for an alert about a new ApplicationEvent
        /// </summary>
        public NotificationRequest(TimeZoneInfo timeZone, string baseUrl, SessionEvent sessionEvent, NotificationEvent notificationEvent)
        {
            // Every constructor sets m_ItemId from whichever object it was given. Equality and
            // hashing depend on that id, so the object passed in must not be null.
            m_TimeZoneInfo = timeZone;
            m_BaseUrl = baseUrl;
            m_SessionEvent = sessionEvent;
            // Event and issue requests leave m_NotificationType and m_Severity at their enum
            // defaults. Two such requests with the same id therefore compare equal.
            m_ItemId = m_SessionEvent.Id;
            m_NotificationEvent = notificationEvent;
        }

        /// <summary>
        /// Create a request for an alert about a new ApplicationIssue
        /// </summary>
        public NotificationRequest(TimeZoneInfo timeZone, string baseUrl, Issue issue, NotificationEvent notificationEvent, Guid? userId)
        {
            m_TimeZoneInfo = timeZone;
            m_BaseUrl = baseUrl;
            m_Issue = issue;
            m_ItemId = m_Issue.Id;
            m_NotificationEvent = notificationEvent;
            m_UserId = userId;
        }

	    /// <summary>
        /// Create a request for a specific notification
        /// </summary>
        public NotificationRequest(TimeZoneInfo timeZone, string baseUrl, ISessionAnalysis analysis, NotificationType type, LogMessageSeverity severity)
        {
            m_TimeZoneInfo = timeZone;
            m_BaseUrl = baseUrl;
            m_Analysis = analysis;
            m_ItemId = m_Analysis.Session.Id;
            // Analysis-based requests are always tagged as SessionData, whatever NotificationType
            // is passed in.
            m_NotificationEvent = NotificationEvent.SessionData;
            m_NotificationType = type;
            m_Severity = severity;
        }

		#region Public Properties ...

		/// <summary>
		/// The ISessionAnalysis that was the result of the request (or null for event-based notifications).
		/// </summary>
		public ISessionAnalysis Analysis { get { return m_Analysis; } }

        /// <summary>
        /// The address that can be used to place links to this website in outgoing notification messages.
        /// </summary>
        public string BaseUrl { get { return m_BaseUrl; } }
        
        /// <summary>
		/// The issue data this notification is about (when the notification event is for an issue).
        /// </summary>
        public Issue Issue { get { return m_Issue; } }
        
        /// <summary>
        /// The new application event this notification is about (when the notification event is for application events).
        /// </summary>
        public SessionEvent SessionEvent { get { return m_SessionEvent; } }

		/// <summary>
		/// The type of server event that triggered this notification request (or null as appropriate).
		/// </summary>
		public NotificationEvent NotificationEvent { get { return m_NotificationEvent; } }

		/// <summary>
		/// The type of notification this request is for (or null as appropriate).
		/// </summary>
		public NotificationType NotificationType { get { return m_NotificationType; } }

		/// <summary>
		/// The minimum severity to notification on (or null as appropriate)
		/// </summary>
		public LogMessageSeverity Severity { get { return m_Severity; } }

    	/// <summary>
		/// The time zone metadata that should be used when calculating timestamps related to this request.
    	/// </summary>
		public TimeZoneInfo TimeZoneInfo { get { return m_TimeZoneInfo; } }

        /// <summary>
        /// A dictionary of users that will be notified, keyed by email address.  Dictionary is case-insensitive.
        /// </summary>
        /// <remarks>
        /// This list is always updated immediately prior to queuing to allow updates to a pending notification.
        /// </remarks>
        public Dictionary<string, UserProfile> Addresses { get { return m_Addresses; } }

        #endregion

		#region Overridden Object Methods ...

		/// <summary>
		/// Useful string version of the request
		/// </summary>
		public override string ToString()
		{
			StringBuilder message = new StringBuilder(1024);

		    // Event and issue requests have no analysis, so the output for them contains only the
		    // notification type.
		    if ((m_Analysis != null) && (m_Analysis.Session != null))
		    {
		        message.AppendFormat("Session Id: {0}\r\n", m_Analysis.Session.Id);

                ISessionSummary summary = m_Analysis.Session.Summary;
                if (summary != null)
                {
                    message.AppendFormat("Application: {0} {1}\r\n", summary.Product, summary.Application);
                    message.AppendFormat("Computer: {0}\r\n", summary.HostName);
                    message.AppendFormat("Start Time: {0} {1}\r\n", summary.StartDateTime, summary.TimeZoneCaption);
                    message.AppendFormat("Top Severity: {0}\r\n", m_Analysis.Session.TopSeverity);
                }
		    }

            message.AppendFormat("Notification Type: {0}\r\n", m_NotificationType);

			return message.ToString();
		}

		#endregion

		#region IEquatable<NotificationRequest> Members

		/// <inheritdoc />
		public bool Equals(NotificationRequest other)
		{
			if (ReferenceEquals(null, other))
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// Identity is the item id plus the type plus the severity. The event kind, user,
			// addresses, time zone and base URL do not take part, so two requests that differ only
			// in those compare equal.
			return Equals(other.m_ItemId, m_ItemId) && Equals(other.m_NotificationType, m_NotificationType) && Equals(other.m_Severity, m_Severity);
		}

		#endregion

		#region Overridden Base-Object Methods ...

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// The exact type is compared rather than using "is", so a subclass instance is never
			// equal to a base instance.
			if (obj.GetType() != typeof(NotificationRequest))
			{
				return false;
			}
			return Equals((NotificationRequest)obj);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// The unchecked block lets the multiply-and-xor wrap around on overflow instead of
			// throwing. It combines the same three fields Equals uses, keeping equal requests at
			// equal hashes.
			unchecked
			{
				int result = m_ItemId.GetHashCode();
				result = (result * 397) ^ m_NotificationType.GetHashCode();
				result = (result * 397) ^ m_Severity.GetHashCode();
				return result;
			}
		}

		/// <inheritdoc />
		public static bool operator ==(NotificationRequest left, NotificationRequest right)
		{
            // This goes through object.Equals(object, object), which handles null on either side
            // before calling the override. Writing left == right here would recurse into this
            // operator.
            return Equals(left, right);
		}

        /// <inheritdoc />
		public static bool operator !=(NotificationRequest left, NotificationRequest right)
		{
            return !Equals(left, right);
		}

		#endregion

        #region Private Members

        private readonly ISessionAnalysis m_Analysis;
        private readonly Issue m_Issue;
        private readonly SessionEvent m_SessionEvent;
        private readonly NotificationEvent m_NotificationEvent;
        private readonly Guid m_ItemId;
        private readonly Guid? m_UserId;
        private readonly NotificationType m_NotificationType;
        private readonly LogMessageSeverity m_Severity;
        private readonly TimeZoneInfo m_TimeZoneInfo;
        private readonly string m_BaseUrl;
        /// <summary>
        /// Keys are matched ignoring case, so two addresses that differ only in letter case map to
        /// a single user.
        /// </summary>
        private readonly Dictionary<string, UserProfile> m_Addresses = new Dictionary<string, UserProfile>(StringComparer.OrdinalIgnoreCase);

        #endregion
    }
}
