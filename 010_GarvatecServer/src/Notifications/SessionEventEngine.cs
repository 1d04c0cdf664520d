using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Notifications;

using FilterOperator = Garvatec.Server.Data.FilterOperator;
using IssueStatus = Garvatec.Server.Data.IssueStatus;
using LogMessageSeverity = Garvatec.Analyst.Data.LogMessageSeverity;
using SessionEvent = Garvatec.Server.Data.Entity.SessionEvent;
using SessionEventAction = Garvatec.Server.Data.SessionEventAction;

namespace Garvatec.Server.Notifications
{
    /// <summary>
    /// Applies the repository's session event rules to analyzed log events and reopens resolved
    /// issues that recur in newer versions.
    /// </summary>
    public class SessionEventEngine
    {
        private const string LogCategory = "Loupe.Server.Application Events";

        private readonly ServerContext m_Context;
        private readonly CentralRepository m_Repository;

        internal SessionEventEngine(CentralRepository repository, ServerContext context)
        {
            m_Context = context;
            m_Repository = repository;
        }

        public void Process(ISessionAnalysis analysis)
        {
            // Nothing to evaluate, so the rule query is skipped entirely.
            if (analysis.LogEvents.Count == 0)
                return;

            // Rules are loaded once per analysis and shared across all its log events.
            using (var context = m_Repository.GetContext())
            {
                //get the application event rules
                List<SessionEventRule> rules = context.Set<SessionEventRule>()
                    .Include(r => r.Action).Include(r => r.AssignedUser).Include(r => r.ApplicationVersionOperator)
                    .Include(r => r.Environment).Include(r => r.PromotionLevel).Include(r => r.MinimumSeverity)
                    .OrderBy(r => r.Action.Sequence)
                    .ThenBy(r=>r.Sequence).ToList();

                // Ordering by action sequence first, then rule sequence, lets the first match in
                // ProcessSessionEvent act as the priority winner.
                foreach (var logEvent in analysis.LogEvents)
                {
                    // The cast throws if the analysis holds any other log event type.
                    var sessionLogEvent = (SessionLogEvent)logEvent;
                    if (sessionLogEvent.SessionEvent == null)
                    {
                        Log.Write(LogMessageSeverity.Error, LogCategory, "Log event has no associated application event information", "While analyzing application events for actions we should take we ran across an analyzed log event with no application event information.  This event will be skipped.\r\nLog Event: {0}\r\nRepository: {1}", sessionLogEvent, m_Repository);
                        continue;
                    }

                    ProcessSessionEvent(analysis.Session.Summary, sessionLogEvent.SessionEvent, rules);
                }
            }
        }

        /// <summary>
        /// Processes any links that were manually requested of the server without regard to promotion environment.
        /// </summary>
        /// <remarks>This is typically run as part of the response to a request to evaluate rules.  It only processes
        /// manual review events that have no attached rules.  It will not process any application event requests that
        /// have attached rules as those rules may not have been defined to process those event types.</remarks>
        public void ProcessReviewQueue()
        {
            // Cast needed for the stored-procedure call and typed sets; it fails if GetContext
            // returns another context type.
            using (var context = (GarvatecContext)m_Repository.GetContext())
            {
                // Keyed by Id so each request's ActionId resolves without a query; an unknown
                // ActionId throws KeyNotFoundException, caught per request.
                var actions = context.SessionEventActions.ToDictionary(a => a.Id);

                System.Data.Entity.Core.Objects.ObjectResult<SessionEventRulePendingRequest> requests = context.SessionEventRulePendingRequests();

                // Only the first failure is kept for rethrowing; later ones are only logged.
                Exception lastException = null;

                foreach (var request in requests)
                {
                    try
                    {
                        var action = (SessionEventAction)actions[request.ActionId].Value;

                        switch (action)
                        {
                            case SessionEventAction.Ignore:
                                Log.Write(LogMessageSeverity.Verbose, LogCategory, "Ignoring Application Event by Rule", "Repository: {0}\r\nApplication Event: '{1}'\r\nRule Id: '{2}' - {3}\r\n", m_Repository, request.SessionEventId, request.SessionRuleId, request.SessionRuleCaption);
                                SessionEventIgnore(request.SessionEventId);
                                break;
                            case SessionEventAction.CreateIssue:
                                Log.Write(LogMessageSeverity.Verbose, LogCategory, "Creating Issue from Application Event by Rule", "Repository: {0}\r\nApplication Event: '{1}'\r\nRule Id: '{2}' - {3}\r\n", m_Repository, request.SessionEventId, request.SessionRuleId, request.SessionRuleCaption);
                                SessionEventCreateIssue(request.SessionEventId, request.SessionRuleCaption, request.SessionRuleAssignedUserId);
                                break;
                            case SessionEventAction.Suppress:
                                Log.Write(LogMessageSeverity.Verbose, LogCategory, "Suppressing Application Event by Rule", "Repository: {0}\r\nApplication Event: '{1}'\r\nRule Id: '{2}' - {3}\r\n", m_Repository, request.SessionEventId, request.SessionRuleId, request.SessionRuleCaption);
                                SessionEventSuppress(request.SessionEventId);
                                break;
                            case SessionEventAction.ManualReview:
                                // Skips the rest of this iteration, including the catch, so
                                // nothing is logged for manual review.
                                continue; //we don't support this action - go to next item please
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (lastException == null)
                        {
                            lastException = ex; //we'll rethrow this once all requests have been processed.
                        }

                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "While processing pending application events a " + ex.GetType() + " exception was thrown.  This event will be skipped.", "Application Event: {0}\r\n{1}: {2}", request.SessionEventId, ex.GetType(), ex.Message);
                    }
                }

                //if we got any exceptions go ahead and throw it again.
                //if we have any exceptions and are in this state the transaction will be rolled back.  It will get retried.
                if (lastException != null)
                {
                    // Rethrowing after the loop lets every request be attempted first while still
                    // signalling failure to the caller.
                    throw lastException;
                }
            }
        }

        /// <summary>
        /// Exceptions are logged and swallowed here so one bad event does not stop the others in
        /// Process.
        /// </summary>
        private void ProcessSessionEvent(ISessionSummary session, Garvatec.Data.SessionEvent sessionEvent, IList<SessionEventRule> rules)
        {
            try
            {
                if (sessionEvent.IsSuppressed)
                    return; //already handled

                //if the application event has an associated issue we need to handle it separately
                if(sessionEvent.IssueId.HasValue)
                {
                    using (var context = m_Repository.GetContext())
                    {
                        // First throws if the referenced issue does not exist; the catch below
                        // logs it.
                        var issue = context.Set<Issue>().Include(i => i.FixedIn).Include(i => i.Status).First(i => i.Id == sessionEvent.IssueId.Value);

                        //if the issue is Active we've already taken care of it.  
                        if (issue.Status.Value == IssueStatus.Active)
                            return;

                        //if the issue is suppressed we don't want anything to do with it
                        if (issue.Status.Value == IssueStatus.Suppressed)
                            return;

                        //if the issue has fixed-in version specified and this version is higher than that version and its in Resolved state we need to auto-reopen the issue
                        if (issue.Status.Value == IssueStatus.Resolved && issue.FixedIn != null && issue.FixedIn.NativeVersion < session.ApplicationVersion)
                        {
                            Issue.ReOpen(m_Repository, issue.Id, string.Format("Issue automatically reopened because it reoccurred in version {0} which is higher than the documented Fixed-in version of {1}.", session.ApplicationVersion, issue.FixedIn.Version), null, m_Repository.DefaultAuditUserId);
                        }
                    }
                    // Events already tied to an issue are never passed to rules, even when no
                    // reopen happened.
                    return;  //we definitely don't want to process other rules if it had an associated issue already.
                }

                foreach (SessionEventRule rule in rules)
                {
                    // Rules are tried in the loaded order, so reordering sequences changes which
                    // action wins.
                    if (rule.IsMatch(session, sessionEvent.Severity, FilterOperator.Equal))
                    {
                        //if its a hit, decide what to do with it
                        var action = (SessionEventAction)rule.Action.Value;
                        switch (action)
                        {
                            case SessionEventAction.ManualReview:
                                // The switch break only leaves the switch; a matching manual
                                // review rule still ends the rule loop below.
                                break; //this shouldn't be handled by rule processing since the events got to the queue.
                            case SessionEventAction.Ignore:
                                Log.Write(LogMessageSeverity.Verbose, LogCategory, "Ignoring Application Event by Rule", "Repository: {0}\r\nApplication Event: '{1}'\r\nRule Id: '{2}' - {3}\r\n", m_Repository, sessionEvent.Id, rule.Id, rule.Caption);
                                SessionEventIgnore(sessionEvent.Id);
                                break;
                            case SessionEventAction.CreateIssue:
                                Log.Write(LogMessageSeverity.Verbose, LogCategory, "Creating Issue from Application Event by Rule", "Repository: {0}\r\nApplication Event: '{1}'\r\nRule Id: '{2}' - {3}\r\n", m_Repository, sessionEvent.Id, rule.Id, rule.Caption);
                                SessionEventCreateIssue(sessionEvent.Id, rule.Caption, rule.AssignedUserId);
                                break;
                            case SessionEventAction.Suppress:
                                Log.Write(LogMessageSeverity.Verbose, LogCategory, "Suppressing Application Event by Rule", "Repository: {0}\r\nApplication Event: '{1}'\r\nRule Id: '{2}' - {3}\r\n", m_Repository, sessionEvent.Id, rule.Id, rule.Caption);
                                SessionEventSuppress(sessionEvent.Id);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        //the first matching rule decides what happens, so we stop looking at further rules.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to evaluate workflow actions for Application Event due to " + ex.GetType() + " exception.", "{2}\r\nApplication Event: {0}\r\nRepository: {1}\r\n", sessionEvent.Id, m_Repository, ex.Message);
            }
        }

        private void SessionEventCreateIssue(Guid id, string sessionRuleCaption, Guid? sessionRuleAssignedUserId)
        {
            using (var context = m_Repository.GetContext())
            {
                // Include loads Review so the null check reflects whether the event is still
                // queued for review.
                var sessionEvent = context.Set<SessionEvent>().Include(r=>r.Review).First(e => e.Id == id);
                // A missing review means another rule or user already handled the event, which
                // makes repeat requests harmless.
                if (sessionEvent.Review == null)
                {
                    //it's already been handled.  No further work required.
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, "Skipping issue creation for Application Event because it has already been handled", "It is no longer in the session review queue so it must have been handled by someone else.\r\nRepository: {0}\r\nApplication Event: '{1}'", m_Repository, sessionEvent.Id);
                    return;
                }

                string notesString = string.Format("Issue automatically created due to rule to create issues for '{0}'", sessionRuleCaption);
                // Reads LastLogEvent outside the Include; this relies on lazy loading being
                // enabled on the context.
                Issue.Add(m_Repository, new[] {id}, true, sessionEvent.Caption, sessionEvent.LastLogEvent.Description, String.Empty, false, null, null, null, notesString, sessionRuleAssignedUserId, m_Repository.DefaultAuditUserId);
            }
        }

        private void SessionEventIgnore(Guid id)
        {
            using (var context = m_Repository.GetContext())
            {
                // Looks up the review by the event id, so review and event share the same key.
                var sessionEventReview = context.Set<SessionEventReview>().FirstOrDefault(r => r.Id == id);
                if (sessionEventReview != null)
                {
                    //there was a review - we need to get rid of it.
                    context.Set<SessionEventReview>().Remove(sessionEventReview);
                }

                // Saves even when nothing was removed; ignoring an already-handled event is a
                // no-op.
                context.SaveChanges();
            }
        }

        private void SessionEventSuppress(Guid id)
        {
            using (var context = m_Repository.GetContext())
            {
                var sessionEvent = context.Set<SessionEvent>().Include(r=>r.Review).First(e => e.Id == id);
                if (sessionEvent.Review == null)
                {
                    //it's already been handled.  No further work required.
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, "Skipping Application Event suppression because it has already been handled", "It is no longer in the session review queue so it must have been handled by someone else.\r\nRepository: {0}\r\nApplication Event: '{1}'", m_Repository, sessionEvent.Id);
                    return;
                }

                // Setting IsSuppressed makes later ProcessSessionEvent calls return early for this
                // event.
                sessionEvent.IsSuppressed = true;
                // Clearing Review takes the event out of the review queue, so later create-issue
                // or suppress requests skip it.
                sessionEvent.Review = null;
                context.SaveChanges();
            }
        }
    }
}
