/*
 * Answers the session data handler's requests for notification rules, notification suppression
 * rules and notification targets, none of which the server serves any more. Each handler runs the
 * same gate in a fixed order. Where an id is needed it is checked first, then repository
 * availability, then authorization. A request that passes every check is logged as a warning and
 * answered with HTTP 501 Not Implemented. The two put handlers check the declared content type
 * first and take no id. No handler reads the request body or touches repository data, and each
 * path writes one response and returns.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;


namespace Garvatec.Server.Web
{
    /// <summary>
    /// HTTP request handler for session data requests
    /// </summary>
    public partial class SessionDataHandler : IHttpHandler
    {
        /// <summary>
        /// Handles deleting a notification rule by its id. The result depends only on which check
        /// fails first: a missing id gives 400, an unavailable repository gives whatever
        /// SendRepositoryNotAvailable sends, a failed authorization gives 401, and otherwise the
        /// caller gets 501. Nothing is deleted on any path.
        /// </summary>
        private void NotificationRuleDelete(HttpContext context, SessionDataRequest currentRequest)
        {
            // The id check runs before the repository check, so a request whose NotificationRuleId
            // is Guid.Empty gets 400 even while the repository is unavailable. Neither
            // IsRepositoryAvailable nor IsRequestAuthorized is consulted for it.
            if (currentRequest.NotificationRuleId == Guid.Empty)
            {
                // The request is formatted into the log details through {0}, so the entry records
                // the request as the handler received it.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Notification Rule Delete request made without Notification Rule Id",
                    "A request to delete a notification rule was made without a notification rule id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest,
                    "Bad Request.  A notification rule Id must be provided to delete a notification rule definition.");
                // This return is needed: without it the handler would go on through the later
                // checks and write a second response after the 400.
                return;
            }

            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                // The response for this case is left entirely to SendRepositoryNotAvailable; this
                // handler writes no log entry of its own here.
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // Every handler in this file passes true as the third argument to
                // IsRequestAuthorized. A caller that fails gets a warning log entry naming the
                // operation, with the full request in the details, and then a 401.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Rule Delete Request",
                    "A client made a request to delete a notification rule definition but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be an authenticated client to access notification rules.");
                // Returning after the 401 keeps an unauthorized caller from reaching the
                // obsolete-request response below.
                return;
            }

            // Reaching this point means the id was present, the repository was available and the
            // caller was authorized, yet the request is still refused. It is logged at warning
            // level and answered with status 501 Not Implemented, while the body text begins with
            // Bad Request.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to delete a notification rule on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handles a request for one notification rule's definition. It uses the same ordered gate
        /// as the delete handler, and no definition is ever returned.
        /// </summary>
        private void NotificationRuleGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // Example: a get whose NotificationRuleId is Guid.Empty stops here with 400, before
            // the repository and authorization checks run.
            if (currentRequest.NotificationRuleId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Notification Rule Get request made without Notification Rule Id",
                    "A request to get the definition of a notification rule was made without a notification rule id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest,
                    "Bad Request.  A notification rule Id must be provided to get a notification rule definition.");
                return;
            }

            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                // When the repository is not ready, the client gets that response even if it would
                // later have failed authorization, because availability is checked first.
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // The 401 text here is the same as in the delete handler, so only the log title
                // tells a refused get from a refused delete.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Rule Get Request",
                    "A client made a request to get a notification rule definition but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be an authenticated client to access notification rules.");
                return;
            }

            // Several handlers in this file share this log title, so the message text and the
            // request details, not the title, tell which operation was refused.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to get a notification rule on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handles adding or updating a notification rule. It has no id check. The only part of the
        /// request it inspects before the shared gate is the declared content type, and it never
        /// reads the XML body.
        /// </summary>
        private void NotificationRulePut(HttpContext context, SessionDataRequest currentRequest)
        {
            //confirm that we got a valid request...
            if (!context.Request.ContentType.Equals("text/xml", StringComparison.OrdinalIgnoreCase))
            {
                // Reached when the content type is not text/xml. The comparison ignores case but
                // otherwise needs an exact match, so a value carrying parameters such as a charset
                // does not match and gets 400. This check runs before the repository and
                // authorization checks and writes no log entry.
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest, "Bad Request.  The input document must be text/xml.");
                return;
            }

            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // An unauthorized put is logged with the full request before the 401 is sent.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Rule Put Request",
                    "A client made a request to add or update a notification rule but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be the authenticated repository to set a notification rule.");
                return;
            }

            // Only an authorized caller with an available repository and a text/xml request gets
            // here, and it gets 501 instead of a stored rule.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rule Put Request",
                "A request has been made to add or update a notification rule on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be updated remotely.");
        }

        /// <summary>
        /// Handles a request to list all notification rules. With no id to check, repository
        /// availability is the first gate, and no list is ever produced.
        /// </summary>
        private void NotificationRulesListGet(HttpContext context, SessionDataRequest currentRequest)
        {
            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // A caller that passes the repository check but fails authorization is logged and
                // then gets 401.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Rules List Get",
                    "A client made a request to list the notification rules but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be the authenticated repository to list notification rules.");
                return;
            }

            // The final step is the same for every caller that gets this far: a warning log entry,
            // then 501.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to get the list of notification rules on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handles deleting a notification suppression rule. This handler checks
        /// NotificationSuppressionRuleId instead of NotificationRuleId; the order of the checks
        /// matches the notification rule handlers.
        /// </summary>
        private void NotificationSuppressionRuleDelete(HttpContext context, SessionDataRequest currentRequest)
        {
            // Guid.Empty here counts as no suppression rule id and ends the request with 400
            // before any other check.
            if (currentRequest.NotificationSuppressionRuleId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Notification Suppression Rule Delete request made without Notification Suppression Rule Id",
                    "A request to delete a notification suppression rule was made without a notification suppression rule id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest,
                    "Bad Request.  A notification suppression rule Id must be provided to delete a notification suppression rule definition.");
                return;
            }

            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                // As in the other handlers, an unavailable repository ends the request here,
                // before authorization is checked.
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Suppression Rule Delete Request",
                    "A client made a request to delete a notification suppression rule definition but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be an authenticated client to access notification suppression rules.");
                return;
            }

            // The refusal is the same 501 with the same body text that the notification rule
            // handlers send.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to delete a notification rule on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handles a request for one notification suppression rule's definition. It checks that the
        /// id is present, that the repository is available and that the caller is authorized, and
        /// then refuses the request in every case.
        /// </summary>
        private void NotificationSuppressionRuleGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // Only the presence of the id is checked, by comparing it with Guid.Empty. The id is
            // never looked up, so an id that names no rule reaches the same 501 as one that does.
            if (currentRequest.NotificationSuppressionRuleId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Notification Suppression Rule Get request made without Notification Suppression Rule Id",
                    "A request to get the definition of a notification suppression rule was made without a notification suppression rule id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest,
                    "Bad Request.  A notification suppression rule Id must be provided to get a notification suppression rule definition.");
                return;
            }

            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // A failed authorization is logged with the request details before the 401 is
                // sent.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Suppression Rule Get Request",
                    "A client made a request to get a notification suppression rule definition but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be an authenticated client to access notification suppression rules.");
                return;
            }

            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to get a notification rule on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handles adding or updating a notification suppression rule. It uses the same content
        /// type rule and gate as NotificationRulePut, and no suppression rule id is required
        /// because none is checked.
        /// </summary>
        private void NotificationSuppressionRulePut(HttpContext context, SessionDataRequest currentRequest)
        {
            //confirm that we got a valid request...
            if (!context.Request.ContentType.Equals("text/xml", StringComparison.OrdinalIgnoreCase))
            {
                // A content type other than text/xml is refused with 400 before repository
                // availability is considered, and no log entry is written.
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest, "Bad Request.  The input document must be text/xml.");
                return;
            }

            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // Reached only after the content type and repository checks have passed.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Rule Put Request",
                    "A client made a request to add or update a notification rule but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be the authenticated repository to set a notification rule.");
                return;
            }

            // The body of the put is never read. An authorized caller still gets 501, with the
            // request recorded in the warning log.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to update a notification suppression rule on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handles a request to list notification suppression rules. Like the other list handler,
        /// it has no id to check, so the repository check comes first.
        /// </summary>
        private void NotificationSuppressionRulesListGet(HttpContext context, SessionDataRequest currentRequest)
        {
            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // An unauthorized list request gets 401 and a warning log entry, and the
                // obsolete-request entry is not written.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Suppression Rules List Get",
                    "A client made a request to list the notification suppression rules but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be the authenticated repository to list notification suppression rules.");
                return;
            }

            // The final 501 is sent whatever the request asked for.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to get the list of notification suppression rules on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handles deleting a notification target, which is identified by NotificationTargetId. The
        /// checks run in the same order as the rule delete handlers.
        /// </summary>
        private void NotificationTargetDelete(HttpContext context, SessionDataRequest currentRequest)
        {
            // Example: a delete with NotificationTargetId equal to Guid.Empty gets 400 here, even
            // from a caller that would not have passed authorization.
            if (currentRequest.NotificationTargetId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Notification Target Delete request made without Notification Target Id",
                    "A request to delete a notification target was made without a notification target id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest,
                    "Bad Request.  A notification target Id must be provided to delete a notification target.");
                return;
            }

            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                // When the repository is not ready, the response is left to
                // SendRepositoryNotAvailable and this handler adds no log entry.
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // A failed authorization is logged with the target request's details before the
                // 401 is sent.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Target Delete Request",
                    "A client made a request to delete a notification target but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be an authenticated client to access notification targets.");
                return;
            }

            // The closing log entry names a notification target, but the response body is the same
            // notification rules text that the other handlers use.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to delete a notification target on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handles a request for a notification target's definition. It uses the same ordered gate
        /// as NotificationTargetDelete and never returns a target.
        /// </summary>
        private void NotificationTargetGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // An empty target id is refused with 400 before the repository or the caller's
            // credentials are checked.
            if (currentRequest.NotificationTargetId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Notification Target Get request made without Notification Target Id",
                    "A request to get the definition of a notification target was made without a notification target id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest,
                    "Bad Request.  A notification target Id must be provided to get a notification target definition.");
                return;
            }

            //make sure it's not a request that we know we can't handle because our repository isn't ready
            if (!IsRepositoryAvailable)
            {
                // Repository availability is checked before authorization, so a client can learn
                // the repository is down without being authorized.
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized...
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // An unauthorized get is logged at warning level, and then the 401 is sent.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Target Get Request",
                    "A client made a request to get a notification target definition but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, System.Net.HttpStatusCode.Unauthorized,
                    "Unauthorized: You must be an authenticated client to access notification targets.");
                return;
            }

            // As with every handler here, the last step ends the request with 501 whatever the
            // target id names, because the id is checked only for being non-empty and is never
            // looked up.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request",
                "A request has been made to get a notification target on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }
    }
}
