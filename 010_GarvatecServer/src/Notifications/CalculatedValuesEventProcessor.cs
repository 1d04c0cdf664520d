/*
 * Queued event handler that keeps stored, precomputed metrics up to date after changes. Initialize
 * registers for session, issue, session event and product mapping rule notifications. Process then
 * routes each dequeued event by its Source, compared without regard to case. Session and issue
 * events are traced to their application, and that application's current metrics are recalculated
 * with the event's queue entry time. A mapping rule change triggers a repository-wide
 * product/application mapping recalculation. Any other source, including "sessionEvent", returns
 * with no work done.
 */
namespace Garvatec.Server.Notifications
{
	using System;
	using System.Linq;

	using Garvatec.Server.Data;

	/// <summary>
	/// Event processor to update calculated values that aren't quick enough to calculate during the log review process.
	/// </summary>
	public class CalculatedValuesEventProcessor : IQueuedEventSubscriber
	{
		private IQueuedEventPublisher m_Publisher;

		/// <summary>Initialize</summary>
		public void Initialize(IQueuedEventPublisher publisher)
		{
			m_Publisher = publisher;

			//subscribe to our notifications thanks
			publisher.Register(this, "session", "sessionNew");
			publisher.Register(this, "issue", "issueClosed");
			publisher.Register(this, "issue", "issueOpened");
			publisher.Register(this, "sessionEvent", "sessionEventNew");
			publisher.Register(this, "productMappingRules", "productMappingRulesChanged");
		}

		/// <summary>Process</summary>
		public void Process(QueuedEvent queuedEvent)
		{
			if (string.Equals(queuedEvent.Source, "session", StringComparison.OrdinalIgnoreCase))
			{
				// ItemId.Value throws InvalidOperationException when a session event carries no
				// item id.
				UpdateSessionMetrics(queuedEvent.Repository, queuedEvent.ItemId.Value, queuedEvent.EntryDateTime);
				return;
			}

			if (string.Equals(queuedEvent.Source, "issue", StringComparison.OrdinalIgnoreCase))
			{
				// Issue events are handled the same way whether the issue was opened or closed,
				// because EventName is not checked.
				UpdateIssueMetrics(queuedEvent.Repository, queuedEvent.ItemId.Value, queuedEvent.EntryDateTime);
				return;
			}

			if (string.Equals(queuedEvent.Source, "productMappingRules", StringComparison.OrdinalIgnoreCase))
			{
				// Recalculates mappings for the whole repository; the event's ItemId is not used.
				ApplyProductApplicationRules(queuedEvent.Repository);
			}
		}

		private static void ApplyProductApplicationRules(Garvatec.Server.Data.CentralRepository repository)
		{
			repository.PerformProductApplicationMappingRecalculate();
		}

		private static void UpdateSessionMetrics(Garvatec.Server.Data.CentralRepository repository, Guid sessionId, DateTimeOffset queueEntryDt)
		{
			// The context comes from the repository of the event's tenant and is disposed once the
			// lookup and recalculation finish.
			using (Garvatec.Server.Data.Entity.GarvatecContext dataContext = (Garvatec.Server.Data.Entity.GarvatecContext)repository.GetContext())
			{
				var applicationLookup = from i in dataContext.Set<Garvatec.Server.Data.Entity.SessionCategorization>()
				                        where i.Id == sessionId
				                        select i.ApplicationVersion.ApplicationId;

				// Any and then First run as two queries. If the session categorization row is
				// missing, no recalculation happens.
				if (applicationLookup.Any())
				{
					repository.RecalculateCurrentMetrics(applicationLookup.First(), queueEntryDt);
				}
			}
		}

		private static void UpdateIssueMetrics(Garvatec.Server.Data.CentralRepository repository, Guid issueId, DateTimeOffset queueEntryDt)
		{
			using (Garvatec.Server.Data.Entity.GarvatecContext dataContext = (Garvatec.Server.Data.Entity.GarvatecContext)repository.GetContext())
			{
				// FirstOrDefault yields Guid.Empty when no issue matches, and
				// RecalculateCurrentMetrics is still called with that id.
				Guid applicationId =
				(from i in dataContext.Set<Garvatec.Server.Data.Entity.Issue>()
				 where i.Id == issueId
				 select i.ApplicationId).FirstOrDefault();

				repository.RecalculateCurrentMetrics(applicationId, queueEntryDt);
			}
		}
	}
}
