/*
 * Turns queued issue and session-event messages into notifications for the repository they belong
 * to. Initialize registers for five source/event-name pairs. Process maps the event name, compared
 * case-insensitively, to a NotificationEvent value and hands the item id to a helper. The helper
 * loads the entity from the repository's database context and passes it to the repository's
 * notification engine. An unknown source is ignored without action, as is an unknown name under a
 * known source.
 */
using System;
using System.Linq;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using NotificationEvent = Garvatec.Server.Data.NotificationEvent;

namespace Garvatec.Server.Notifications
{
    public class NotificationEventProcessor : IQueuedEventSubscriber
    {
        private IQueuedEventPublisher m_Publisher;

        /// <summary>
        /// Must run before events are delivered. The registered source and name strings must match
        /// the ones Process compares against, or the events will be dropped there.
        /// </summary>
        public void Initialize(IQueuedEventPublisher publisher)
        {
            m_Publisher = publisher;
            publisher.Register(this, "issue", "issueUpdate");
            publisher.Register(this, "issue", "issueClosed");
            publisher.Register(this, "issue", "issueOpened");
            publisher.Register(this, "sessionEvent", "sessionEventNew");
            publisher.Register(this, "sessionEvent", "sessionEventReview");
        }

        public void Process(QueuedEvent queuedEvent)
        {
            if (string.Equals(queuedEvent.Source, "issue", StringComparison.OrdinalIgnoreCase))
            {
                NotificationEvent notificationEvent;
                if (string.Equals(queuedEvent.EventName, "issueUpdate", StringComparison.OrdinalIgnoreCase))
                {
                    notificationEvent = NotificationEvent.IssueUpdate;
                }
                else if (string.Equals(queuedEvent.EventName, "issueClosed", StringComparison.OrdinalIgnoreCase))
                {
                    notificationEvent = NotificationEvent.IssueClose;
                }
                else if (string.Equals(queuedEvent.EventName, "issueOpened", StringComparison.OrdinalIgnoreCase))
                {
                    notificationEvent = NotificationEvent.IssueOpen;
                }
                else
                {
                    return; // unrecognized event
                }

                // ItemId.Value throws if the queued event has no item id. UserId may be null and
                // is passed through unchanged.
                ProcessIssueNotification(queuedEvent.Repository, queuedEvent.ItemId.Value, notificationEvent, queuedEvent.UserId);
            }
            else if (string.Equals(queuedEvent.Source, "sessionEvent", StringComparison.OrdinalIgnoreCase))
            {
                NotificationEvent notificationEvent;
                if (string.Equals(queuedEvent.EventName, "sessionEventNew", StringComparison.OrdinalIgnoreCase))
                {
                    notificationEvent = NotificationEvent.SessionEventNew;
                }
                else if (string.Equals(queuedEvent.EventName, "sessionEventReview", StringComparison.OrdinalIgnoreCase))
                {
                    notificationEvent = NotificationEvent.SessionEventReview;
                }
                else
                {
                    return; // unrecognized event
                }

                // Unlike issue events, no user id is passed for session events.
                ProcessSessionEventNotification(queuedEvent.Repository, queuedEvent.ItemId.Value, notificationEvent);
            }
        }

        private void ProcessIssueNotification(CentralRepository repository, Guid issueId, NotificationEvent notificationEvent, Guid? userId)
        {
            // The context is disposed only after the notification engine returns, so the loaded
            // entity is used while its context is still open.
            using (var dbContext = repository.GetContext())
            {
                // First throws if no issue has this id, so a missing issue surfaces as an
                // exception from Process.
                var issue = dbContext.Set<Issue>().First(i => i.Id == issueId);
                repository.NotificationEngine.Process(issue, notificationEvent, userId);
            }
        }

        private void ProcessSessionEventNotification(CentralRepository repository, Guid sessionEventId, NotificationEvent notificationEvent)
        {
            using (var dbContext = repository.GetContext())
            {
                // Same lookup rule as for issues: a missing session event throws instead of being
                // skipped.
                var sessionEvent = dbContext.Set<SessionEvent>().First(i => i.Id == sessionEventId);
                repository.NotificationEngine.Process(sessionEvent, notificationEvent);
            }
        }
    }
}
