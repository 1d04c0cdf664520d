using System;

namespace Garvatec.Server.Data.Entity
{
	/// <summary>
	/// A pending request to apply a session event rule to the specified session event.  Includes relevant details about
	/// the session, application, product that the session belongs to, session event rule, session event and session event action.
	/// </summary>
	public class SessionEventRulePendingRequest
	{
		/// <summary>
		/// A flat row with the ids and display text needed to apply one rule to one event, so
		/// applying it needs no further joins.
		/// </summary>
		public Guid SessionEventId {get; set;}
		public Guid SessionRuleId {get; set;}
		public string SessionRuleCaption {get; set;}
		public string ActionName {get; set;}
		public Guid ActionId {get; set;}
		public Guid? SessionRuleAssignedUserId {get; set;}

		public string ProductCaption {get; set;}
		public string ApplicationCaption {get; set;}
		public string SessionEventCaption {get; set;}
		public string SessionEventSeverityName {get; set;}
		public string ActionCaption {get; set;}
		public string ActionDescription {get; set;}
	}
}
