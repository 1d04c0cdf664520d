/*
 * Turns session analyses, issue changes and session events into e-mail notifications that are
 * queued for sending. Each public Process overload reloads enabled notification rules and all
 * suppression rules from the repository. It then calls the matching DetermineNotifications
 * overload, which collects one NotificationRequest per distinct request and uses SafeAddTarget to
 * merge the recipients of equal requests. SendNotification picks a message generator from each
 * request's event and type and hands the generated messages to the shared mail queue. Only session
 * analyses are checked against host-name suppression rules.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Mail;
using Garvatec.Server.Notifications.Internal;
using LogMessageSeverity = Garvatec.Analyst.Data.LogMessageSeverity;
using NotificationEvent = Garvatec.Server.Data.NotificationEvent;
using NotificationType = Garvatec.Server.Data.NotificationType;

namespace Garvatec.Server.Notifications
{
    /// <summary>
    /// An engine to process notifications found in session data
    /// </summary>
    public class NotificationEngine
    {
        /// <summary>
        /// Every Process call reads its rules, settings, time zone and base URL from here, and no
        /// rules are cached between calls.
        /// </summary>
        private readonly CentralRepository m_Repository;
        /// <summary>
        /// This is where all generated messages go: SendNotification enqueues into it and never
        /// sends mail itself.
        /// </summary>
        private readonly MailMessageQueue m_MailQueue;

        /// <summary>
        /// The constructor is internal, so engines are built only inside this assembly. Both
        /// dependencies are stored as given and shared by every Process call.
        /// </summary>
        internal NotificationEngine(CentralRepository repository, MailMessageQueue mailQueue)
        {
            m_Repository = repository;
            m_MailQueue = mailQueue;
        }

        /// <summary>
        /// Process the notifications from the provided session
        /// </summary>
        public void Process(ISessionAnalysis analysis)
        {
            IList<NotificationRule> rules;
            IList<NotificationSuppressionRule> suppressionRules;

            // Rules are queried again on every call, so rule edits apply to the next session
            // processed.
            LoadRules(out rules, out suppressionRules);

            //first check if the session even matches the suppression rules
            bool isSuppressed = IsSessionSuppressed(suppressionRules, analysis.Session);

            // Don't bother looking for conditions if we're suppressing the message!
            List<NotificationRequest> messages;

            // A suppressed session skips rule evaluation entirely, so even matching rules produce
            // nothing. Only a verbose log entry records the skip.
            if (isSuppressed)
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Notification", "Skipping session datas notifications for session because it refers to a suppressed computer", "Session: {0} ID: {1}\r\nComputer: {2}", analysis.Session.Caption, analysis.Session.Id, analysis.Session.Summary.HostName);
            }
            else
            {
                // Each request is sent on its own. SendNotification catches its own exceptions, so
                // one failing request does not stop the ones after it.
                messages = DetermineNotifications(rules, analysis);

                foreach (NotificationRequest message in messages)
                {
                    SendNotification(message);
                }
            }
        }

        /// <summary>
        /// Process the notifications for an issue
        /// </summary>
        public void Process(Issue issue, NotificationEvent notificationEvent, Guid? userId)
        {
            IList<NotificationRule> rules;
            IList<NotificationSuppressionRule> suppressionRules;

            LoadRules(out rules, out suppressionRules);

            // userId identifies whoever caused the change. It is passed through so that user is
            // left out of rule targets, and so it can decide whether the assignee is notified.
            List<NotificationRequest> messages = DetermineNotifications(rules, issue, notificationEvent, userId);

            foreach (NotificationRequest message in messages)
            {
                SendNotification(message);
            }
        }

        /// <summary>
        /// Process the notifications for a session event
        /// </summary>
        public void Process(SessionEvent sessionEvent, NotificationEvent notificationEvent)
        {
            IList<NotificationRule> rules;
            IList<NotificationSuppressionRule> suppressionRules;

            LoadRules(out rules, out suppressionRules);

            //DON'T suppress for session events, for those we want to notify the global owners.

            List<NotificationRequest> messages = DetermineNotifications(rules, sessionEvent, notificationEvent);

            foreach (NotificationRequest message in messages)
            {
                SendNotification(message);
            }
        }

        public void Refresh()
        {
           
        }

        /// <summary>
        /// Build the list of notification messages needed to fulfill notification of interested parties for a risk state appearing in a particular session.
        /// </summary>
        private List<NotificationRequest> DetermineNotifications(IList<NotificationRule> rules, SessionEvent sessionEvent, NotificationEvent notificationEvent)
        {
            // The dictionary is keyed by the request itself, so requests that compare equal under
            // NotificationRequest's own equality collapse into one entry. The stored value is the
            // instance whose address list keeps growing.
            Dictionary<NotificationRequest, NotificationRequest> notificationMessages = new Dictionary<NotificationRequest, NotificationRequest>();

            // The time zone and base URL are read once per call and shared by every request built
            // in the loop.
            TimeZoneInfo timeZone = m_Repository.GetRepositorySettings().DefaultTimeZone;
            string baseUrl = m_Repository.BaseUrl;

            foreach (NotificationRule rule in rules)
            {
                if (rule.IsMatch(sessionEvent, notificationEvent))
                {
                    // The request is built before the e-mail check, so a target with a blank
                    // address simply discards it.
                    NotificationRequest message = new NotificationRequest(timeZone, baseUrl, sessionEvent, notificationEvent);
                    UserProfile user = rule.User;

                    //make sure we at least have an e-mail address for the user
                    if (string.IsNullOrWhiteSpace(user.EmailAddress))
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Notification", "Notification target is missing its email address and can't be used", "The target '{0}' ({1}) in rule '{2}' has no email address, so we'll skip it.", user.Id, user.UserCaption, rule.Caption);
                        // Skipping one target affects only this rule; later rules can still reach
                        // other users.
                        continue;
                    }

                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Notification", "Adding " + user.EmailAddress + " to notification list for application event because they match rule '" + rule.Caption + "'", "Application Event: '{0}' ID: {1}\r\nNotification Event: {2}", sessionEvent.Caption, sessionEvent.Id, notificationEvent);
                    // When two matching rules build requests that compare equal, SafeAddTarget
                    // merges them. One message then goes out addressed to both users instead of
                    // two separate messages.
                    SafeAddTarget(notificationMessages, message, user);
                }
            }

            // The collected requests are copied into a new list. Their order follows the
            // dictionary's enumeration, not the order of the rules.
            return new List<NotificationRequest>(notificationMessages.Values);
        }

        /// <summary>
        /// Build the list of notification messages needed to fulfill notification of interested parties for an issue state change.
        /// </summary>
        private List<NotificationRequest> DetermineNotifications(IList<NotificationRule> rules, Issue issue, NotificationEvent notificationEvent, Guid? userId)
        {
            Dictionary<NotificationRequest, NotificationRequest> notificationMessages = new Dictionary<NotificationRequest, NotificationRequest>();

            TimeZoneInfo timeZone = m_Repository.GetRepositorySettings().DefaultTimeZone;
            string baseUrl = m_Repository.BaseUrl;

            foreach (NotificationRule rule in rules)
            {
                if (rule.IsMatch(issue, notificationEvent))
                {
                    NotificationRequest message = new NotificationRequest(timeZone, baseUrl, issue, notificationEvent, userId);
                    UserProfile user = rule.User;

                    //make sure we at least have an e-mail address for the user
                    if (string.IsNullOrWhiteSpace(user.EmailAddress))
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Notification", "Notification target is missing its email address and can't be used", "The target '{0}' ({1}) in rule '{2}' has no email address, so we'll skip it.", user.Id, user.UserCaption, rule.Caption);
                        continue;
                    }

                    //assigned to updates aren't distinguished by rule, they are if and only if we created the update and the issue is assigned to a user who is not the one who created the update
                    if ((userId.HasValue) && (userId.Value == user.Id))
                    {
                        // The originator is dropped even when a rule names them, so users are not
                        // e-mailed about their own changes. If userId is null, nobody is excluded.
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Notification", "Skipping " + user.EmailAddress + " from notification list for issue even though they match rule '" + rule.Caption + "' because they originated the event.", "Issue: {0} ID: {1}\r\nNotification Event: {2}", issue.Caption, issue.Id, notificationEvent);
                        continue;
                    }

                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Notification", "Adding " + user.EmailAddress + " to notification list for issue because they match rule '" + rule.Caption + "'", "Issue: {0} ID: {1}\r\nNotification Event: {2}", issue.Caption, issue.Id, notificationEvent);
                    SafeAddTarget(notificationMessages, message, user);
                }
            }

            // Example: an issue is assigned to user B and user A makes the change, so B is
            // notified even with no matching rule. If B made the change, or either id is null,
            // this block is skipped.
            if ( (issue.AssignedUserId.HasValue) && (userId.HasValue) && (issue.AssignedUserId != userId.Value) )
            {
                //and if the user who active the event isn't the one assigned to the issue, then notify them even if they don't match the rule itself.
                NotificationRequest message = new NotificationRequest(timeZone, baseUrl, issue, notificationEvent, userId);
                // Like rule targets, an assignee with a blank e-mail address is skipped.
                UserProfile user = issue.AssignedTo;

                if (string.IsNullOrWhiteSpace(user.EmailAddress))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Notification", "Notification target is missing its email address and can't be used", "The assigned user '{0}' ({1}) has no email address, so we'll skip it.", user.Id, user.UserCaption);
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Notification", "Adding " + user.EmailAddress + " to notification list for issue because the issue is assigned to them", "Issue: {0} Event: {1}", issue.Caption, notificationEvent);
                    // If B already matched a rule and this request compares equal to the stored
                    // one, SafeAddTarget finds B's address already present and adds nothing, so B
                    // still gets one message.
                    SafeAddTarget(notificationMessages, message, user);
                }
            }

            return new List<NotificationRequest>(notificationMessages.Values);
        }

        /// <summary>
        /// Build the list of notification messages needed to fulfill notification of interested parties for LogMessages (Errors or comments) appearing in a particular session.
        /// </summary>
        private List<NotificationRequest> DetermineNotifications(IList<NotificationRule> rules, ISessionAnalysis analysis)
        {
            Dictionary<NotificationRequest, NotificationRequest> notificationMessages = new Dictionary<NotificationRequest, NotificationRequest>();

            TimeZoneInfo timeZone = m_Repository.GetRepositorySettings().DefaultTimeZone;
            string baseUrl = m_Repository.BaseUrl;

            foreach (NotificationRule rule in rules)
            {
                if (rule.IsMatch(analysis))
                {
                    // A rule with no minimum severity falls back to Verbose. The severity and the
                    // rule's type value are passed into the request, so they shape what the
                    // generated message covers.
                    var severity = (rule.MinimumSeverity == null) ? LogMessageSeverity.Verbose : rule.MinimumSeverity.Value;
                    NotificationRequest message = new NotificationRequest(timeZone, baseUrl, analysis, rule.Type.Value, severity);
                    UserProfile user = rule.User;

                    //make sure we at least have an e-mail address for the user
                    if (string.IsNullOrWhiteSpace(user.EmailAddress))
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Notification", "Notification target is missing its email address and can't be used", "The target '{0}' ({1}) in rule '{2}' has no email address, so we'll skip it.", user.Id, user.UserCaption, rule.Caption);
                        continue;
                    }

                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Notification", "Adding " + user.EmailAddress + " to notification list for session data because they match rule " + rule.Caption, "Session: {0} ID: {1}", analysis.Session.Caption, analysis.Session.Id);
                    SafeAddTarget(notificationMessages, message, user);
                }
            }

            return new List<NotificationRequest>(notificationMessages.Values);
        }

        /// <summary>
        /// Adds a new message or adds the target to an existing equivalent message
        /// </summary>
        private static void SafeAddTarget(Dictionary<NotificationRequest, NotificationRequest> notificationMessages, NotificationRequest candidateMessage, UserProfile target)
        {
            NotificationRequest existingMessage;

            // TryGetValue relies on NotificationRequest's equality and hash code to find an
            // equivalent message collected earlier.
            if (notificationMessages.TryGetValue(candidateMessage, out existingMessage) == false)
            {
                // The candidate is stored as both key and value, so later equal candidates find
                // this same instance and add their targets to its Addresses.
                notificationMessages.Add(candidateMessage, candidateMessage);
                // Addresses is keyed by e-mail address, with the user profile as the value.
                candidateMessage.Addresses.Add(target.EmailAddress, target);
            }
            else
            {
                //message already existed, need to add this target to it.
                if (existingMessage.Addresses.ContainsKey(target.EmailAddress) == false)
                {                    
                    // Two users who share one e-mail address appear only once per message, and the
                    // profile added first for that address is the one kept.
                    existingMessage.Addresses.Add(target.EmailAddress, target);
                }
            }
        }

        /// <summary>
        /// Sends a generated notification message.
        /// </summary>
        private void SendNotification(NotificationRequest request)
        {
            try
            {
                NotificationMessage generator;

                // The generator is chosen by event. SessionData is split again by notification
                // type into a session generator or a log-message generator. Both session-event
                // values share one generator, and all three issue events share another.
                switch (request.NotificationEvent)
                {
                    case NotificationEvent.SessionData:
                        switch (request.NotificationType)
                        {
                            case NotificationType.Session:
                                generator = new SessionNotificationMessage();
                                break;
                            case NotificationType.Event:
                                generator = new LogMessageNotificationMessage();
                                break;
                            default:
                                // This throw happens inside the try, so an unsupported type is
                                // logged as a warning below and is not passed to the caller.
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    case NotificationEvent.SessionEventNew:
                    case NotificationEvent.SessionEventReview:
                        generator = new SessionEventNotificationMessage();
                        break;
                    case NotificationEvent.IssueOpen:
                    case NotificationEvent.IssueUpdate:
                    case NotificationEvent.IssueClose:
                        generator = new IssueNotificationMessage();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The generated result is enqueued as a whole, so one request may put several mail
                // messages on the queue.
                var messages = generator.GenerateMessages(request);

                m_MailQueue.EnqueueMessages(messages);
            }
            catch (Exception caughtException)
            {
                // Any exception from generation or enqueueing is logged in queued mode together
                // with the request, and the caller's loop goes on to the next request.
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, caughtException, "Loupe.Server.Notification", "Unable to generate notification messages", "While attempting to generate a notification message for the request, an exception was thrown.\r\nRequest: {0}\r\nException: {1}", request, caughtException.Message);
            }
        }

        /// <summary>
        /// Each rule's host name is compared with the session's host name, ignoring case. The
        /// method returns true if any rule matches, and false when there are no suppression rules.
        /// </summary>
        private bool IsSessionSuppressed(IList<NotificationSuppressionRule> suppressionRules, ISession session)
        {
            bool suppressed = false;
            // The loop does not stop at the first match, so every matching rule writes its own
            // verbose entry.
            foreach (NotificationSuppressionRule rule in suppressionRules)
            {
                if (rule.HostName.Equals(session.Summary.HostName, StringComparison.OrdinalIgnoreCase))
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Notification", "Skipping session because it is suppressed", "The session matched notification suppression rule '{0};", rule.HostName);
                    suppressed = true;
                }
            }

            return suppressed;
        }

        private void LoadRules(out IList<NotificationRule> rules, out IList<NotificationSuppressionRule> suppressionRules)
        {
            // Each query runs in its own context, which is disposed right after ToList has loaded
            // the results into memory.
            using (IDbContext context = m_Repository.GetContext())
            {
                // The Include calls eager-load related entities before the context is disposed, so
                // rule.User, rule.Type and rule.MinimumSeverity can be read later in this class.
                // Only rules marked Enabled are returned.
                rules = context.Set<NotificationRule>()
                    .Include(r => r.Event).Include(r=>r.Type).Include(r=>r.User).Include(r => r.Environment)
                    .Include(r => r.PromotionLevel).Include(r => r.ReleaseType).Include(r => r.MinimumSeverity)
                    .Include(r => r.ApplicationVersionOperator).Include(r => r.UpdatedBy).Where(r=>r.Enabled).ToList();
            }

            // This cast assumes GetContext returns a GarvatecContext; any other IDbContext throws
            // InvalidCastException.
            using (GarvatecContext context = (GarvatecContext)m_Repository.GetContext())
            {
                // Suppression rules have no Enabled filter, so every stored suppression rule
                // applies to session analyses.
                suppressionRules = context.Set<NotificationSuppressionRule>()
                    .Include(r => r.UpdatedBy).ToList();
            }
        }
    }
}
