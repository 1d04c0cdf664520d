/*
 * Routes session data requests to per-command, per-HTTP-method handlers. The session data module
 * is expected to store a SessionDataRequest in the context items under RequestContextKey before
 * the handler runs. ProcessRequest reads it and sends a 400 if it is missing. Hub configuration is
 * served before EnsureInitialized runs, and every other command runs after it. Each Process*
 * method first checks for a GET whose first query key is HTML and, if so, writes a small HTML page
 * echoing the request's identifiers. Otherwise it maps the HTTP method to a worker such as
 * AccessTokenGet, and any other method gets a 405 response.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Server.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Web
{
    /// <summary>
    /// A handler for server session data requests.
    /// </summary>
    public partial class SessionDataHandler : IHttpHandler
    {
        /// <summary>The key under which the session data module leaves the current request in the context items.</summary>
        internal const string RequestContextKey = "GarvatecSessionDataHandler_SessionDataRequest";

        /// <summary>
        /// Transaction state held on the handler instance; ProcessRequest sets it back to null at
        /// the start of every request.
        /// </summary>
        private RepositoryTransaction m_Transaction;
        private CentralRepository m_Repository;

        #region IHttpHandler Implementation

        /// <summary>
        /// Called by the .Net framework to process incoming session data requests.
        /// </summary>
        /// <param name="context">The current HTTP context.</param>
        public void ProcessRequest(HttpContext context)
        {
            // This runs before any branch, so every path goes through it, including the 400
            // responses for bad requests.
            ServerTools.DisableClientCache(context);

            // IsReusable returns true, so the same instance can serve many requests, and this
            // reset keeps a transaction from an earlier request from carrying into this one.
            m_Transaction = null; //not in a transaction yet.

            // The "as" cast yields null both when the key is absent and when the stored object is
            // not a SessionDataRequest, and both cases take the 400 path below.
            SessionDataRequest currentRequest = context.Items[SessionDataHandler.RequestContextKey] as SessionDataRequest;
            if (currentRequest == null)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Invalid Request Received", "The session data handler received a process request call for a request that didn't have a command associated with it.  This shouldn't happen because it means a command was forwarded from the Session Data Module without specifying a command.  An error code will be returned to the caller.");
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "BAD REQUEST: Invalid Request Received");
                return;
            }

            // Hub configuration is dispatched before EnsureInitialized is called, so that command
            // is served without the initialization step the other commands go through.
            if (currentRequest.Command == SessionDataHandlerCommand.HubConfiguration)
            {
                this.ProcessHubConfiguration(context, currentRequest);
                return;
            }

            // Every command in the switch below comes after this call, including the
            // SessionsVersion documentation page, which reads from Repository.
            this.EnsureInitialized(context, currentRequest);

            // Each case hands off to a Process* method that does its own HTTP method check, so
            // this switch looks only at the command.
            switch (currentRequest.Command)
            {
                case SessionDataHandlerCommand.RequestedSessionsList:
                    this.ProcessRequestedSessionsList(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.SessionData:
                    this.ProcessSessionData(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.SessionsSummariesList:
                    this.ProcessSessionHeadersList(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.SessionsVersion:
                    this.ProcessSessionsVersion(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.SessionSummary:
                    this.ProcessSessionSummary(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.SubmissionMetrics:
                    this.ProcessSubmissionMetrics(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.AccessToken:
                    this.ProcessAccessToken(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.ClientRepository:
                    this.ProcessClientRepository(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.NotificationRule:
                    this.ProcessNotificationRule(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.NotificationRulesList:
                    this.ProcessNotificationRulesList(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.NotificationSuppressionRule:
                    this.ProcessNotificationSuppressionRule(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.NotificationSuppressionRulesList:
                    this.ProcessNotificationSuppressionRulesList(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.NotificationTarget:
                    this.ProcessNotificationTarget(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.NotificationTargetsList:
                    this.ProcessNotificationTargetsList(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.AddInCommonConfiguration:
                    this.ProcessAddInCommonConfiguration(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.AddInHubConfiguration:
                    this.ProcessAddInHubConfiguration(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.AddInHubCredentials:
                    this.ProcessAddInHubCredentials(context, currentRequest);
                    break;
                case SessionDataHandlerCommand.SessionFilesList:
                    this.ProcessSessionFilesList(context, currentRequest);    
                    break;
                // Any other command value, including HubConfiguration (already handled above),
                // falls here and gets the same log entry and 400 response as a missing request.
                default:
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Invalid Request Received", "The session data handler received a process request call for a request that didn't have a command associated with it.  This shouldn't happen because it means a command was forwarded from the Session Data Module without specifying a command.  An error code will be returned to the caller.");
                    ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "BAD REQUEST: Invalid Request Received");
                    break;
            }
        }

        /// <summary>
        /// Gets a value indicating whether another request can use the <see cref="T:System.Web.IHttpHandler" /> instance.
        /// </summary>
        /// <returns>
        /// true if the <see cref="T:System.Web.IHttpHandler" /> instance is reusable; otherwise, false.
        /// </returns>
        public bool IsReusable
        {
            // Returning true lets ASP.NET keep one instance for many requests, which is why
            // per-request fields such as m_Transaction are reset in ProcessRequest.
            get
            {
                return (true);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the relative URL to the session data handler.
        /// </summary>
        public static string HandlerEntryUrl
        {
            // The "~" prefix marks an application-relative path, which has to be resolved against
            // the application root before use as a real URL.
            get
            {
                return ("~/Services/SessionData.ashx");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Generates the standard header of an HTML document for output.
        /// </summary>
        /// <param name="outputBuffer">The string builder to write to.</param>
        /// <param name="title">The title of the document.</param>
        private static void GenerateDocumentHeader(StringBuilder outputBuffer, String title)
        {
            // The opening html, head and body tags are written here and the closing body tag by
            // GenerateDocumentFooter, so callers must put the page content between the two calls.
            outputBuffer.AppendLine("<html>");
            outputBuffer.AppendLine("<head>");
            // The title is inserted as given, with no HTML encoding, and every caller passes a
            // fixed literal.
            outputBuffer.AppendFormat("<title>{0}</title>\r\n", title);
            outputBuffer.AppendLine("</head>");
            outputBuffer.AppendLine("<body>");
        }

        /// <summary>
        /// Generates the standard footer of an HTML document for output.
        /// </summary>
        /// <param name="outputBuffer">The string builder to write to.</param>
        private static void GenerateDocumentFooter(StringBuilder outputBuffer)
        {
            // Only the body element is closed here, and callers write the finished buffer straight
            // to the response.
            outputBuffer.AppendLine("</body>");
        }

        /// <summary>
        /// Sends a 405 with a fixed text body; every Process* switch uses this for HTTP methods it
        /// does not map.
        /// </summary>
        private static void GenerateMethodNotSupported(HttpContext context)
        {
            ServerTools.SendResponse(context, HttpStatusCode.MethodNotAllowed, "BAD REQUEST: Method Not Allowed");
        }

        /// <summary>
        /// Determines if the current request is a request for the documentation.
        /// </summary>
        /// <param name="request">The current HTTP request.</param>
        /// <returns>true if documentation was requested, false otherwise.</returns>
        private static bool IsHtmlDocRequest(HttpRequest request)
        {
            // Starts false, so any request that fails a check below is treated as a normal data
            // request.
            bool isHtmlDocRequest = false;

            // Only GET requests with at least one query string key can ask for documentation, so
            // PUT, POST and DELETE always reach the real workers.
            if (request.HttpMethod.Equals("GET", StringComparison.OrdinalIgnoreCase) && request.QueryString.HasKeys())
            {
                // Only the first key is checked, case-insensitively: "?HTML=1&x=2" or "?html=1"
                // gives true, while "?x=2&html=1" gives false because the first key is "x".
                string key = request.QueryString.GetKey(0);
                if (key.Equals("HTML", StringComparison.OrdinalIgnoreCase))
                {
                    isHtmlDocRequest = true;
                }
            }

            return (isHtmlDocRequest);
        }

        /// <summary>
        /// Handles the AccessToken command: a documentation page for GET with a leading HTML key,
        /// AccessTokenGet for GET, AccessTokenDelete for DELETE, and 405 for anything else.
        /// </summary>
        private void ProcessAccessToken(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                // The 2048 is only the builder's starting capacity; longer pages still work
                // because StringBuilder grows as needed.
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Access Token");
                outBuilder.Append("<h1>Access Token</h1>\r\n");
                // CustomerId is HTML-encoded because it is request-supplied text echoed into the
                // page.
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                // RepositoryId is written without encoding; it is compared with Guid.Empty
                // elsewhere, and a Guid's default text form holds only hex digits and hyphens.
                outBuilder.AppendFormat("<h2>Repository Id: {0}</h2>\r\n", currentRequest.RepositoryId);
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            // The method string is compared case-sensitively with upper-case literals, so "get"
            // would not match and would get a 405.
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.AccessTokenGet(context, currentRequest);
                    break;
                case "DELETE":
                    this.AccessTokenDelete(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }        
        }

        /// <summary>
        /// Handles AddInCommonConfiguration: the documentation page also echoes the encoded add-in
        /// name, then GET reads and PUT writes the common configuration, and other methods get a
        /// 405.
        /// </summary>
        private void ProcessAddInCommonConfiguration(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "AddIn Common Configuration");
                outBuilder.Append("<h1>AddIn Common Configuration</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                outBuilder.AppendFormat("<h2>Repository Id: {0}</h2>\r\n", currentRequest.RepositoryId);
                outBuilder.AppendFormat("<h2>Add In: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.AddInName));
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            // POST is not mapped here, unlike ClientRepository, so a POST to this command gets a
            // 405.
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.AddInCommonConfigurationGet(context, currentRequest);
                    break;
                case "PUT":
                    this.AddInCommonConfigurationPut(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }            
        }

        /// <summary>
        /// Handles AddInHubConfiguration with the same shape as the common configuration command: a
        /// documentation page showing customer, repository and add-in, GET and PUT workers, and 405
        /// otherwise.
        /// </summary>
        private void ProcessAddInHubConfiguration(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "AddIn Hub Configuration");
                outBuilder.Append("<h1>AddIn Hub Configuration</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                outBuilder.AppendFormat("<h2>Repository Id: {0}</h2>\r\n", currentRequest.RepositoryId);
                outBuilder.AppendFormat("<h2>Add In: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.AddInName));
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.AddInHubConfigurationGet(context, currentRequest);
                    break;
                case "PUT":
                    this.AddInHubConfigurationPut(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Handles AddInHubCredentials: the documentation page echoes the identifiers only, GET and
        /// PUT go to the credential workers, and other methods get a 405.
        /// </summary>
        private void ProcessAddInHubCredentials(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "AddIn Hub Credentials");
                outBuilder.Append("<h1>AddIn Hub Credentials</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                outBuilder.AppendFormat("<h2>Repository Id: {0}</h2>\r\n", currentRequest.RepositoryId);
                outBuilder.AppendFormat("<h2>Add In: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.AddInName));
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.AddInHubCredentialsGet(context, currentRequest);
                    break;
                case "PUT":
                    this.AddInHubCredentialsPut(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Handles ClientRepository; its documentation page shows only the repository id, since no
        /// customer id is echoed for this command.
        /// </summary>
        private void ProcessClientRepository(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Client Repository");
                outBuilder.Append("<h1>Client Repository</h1>\r\n");
                outBuilder.AppendFormat("<h2>Repository Id: {0}</h2>\r\n", currentRequest.RepositoryId);
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            // Here POST and PUT share one worker, and DELETE has its own, so create and update go
            // through the same code.
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.ClientRepositoryGet(context, currentRequest);
                    break;
                // The POST case label has no body and falls through to PUT, which C# allows only
                // for empty case sections.
                case "POST":
                case "PUT":
                    this.ClientRepositoryPut(context, currentRequest);
                    break;
                case "DELETE":
                    this.ClientRepositoryDelete(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Called from ProcessRequest before EnsureInitialized; only GET is mapped besides the
        /// documentation page, and every other method gets a 405.
        /// </summary>
        private void ProcessHubConfiguration(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Hub Configuration");
                outBuilder.Append("<h1>Hub Configuration</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            // A GET whose first query key is HTML was answered above, so only plain GETs reach
            // HubConfigurationGet.
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.HubConfigurationGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// None of the notification Process* methods check IsHtmlDocRequest, so a GET with "?HTML"
        /// goes straight to the GET worker instead of a documentation page.
        /// </summary>
        private void ProcessNotificationRule(HttpContext context, SessionDataRequest currentRequest)
        {
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.NotificationRuleGet(context, currentRequest);
                    break;
                case "POST":
                case "PUT":
                    this.NotificationRulePut(context, currentRequest);
                    break;
                case "DELETE":
                    this.NotificationRuleDelete(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// The list commands are read-only, so only GET is mapped and every other method gets a
        /// 405.
        /// </summary>
        private void ProcessNotificationRulesList(HttpContext context, SessionDataRequest currentRequest)
        {
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.NotificationRulesListGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Suppression rules follow the same mapping as notification rules: GET to read, POST or
        /// PUT to the shared put worker, DELETE to remove.
        /// </summary>
        private void ProcessNotificationSuppressionRule(HttpContext context, SessionDataRequest currentRequest)
        {
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.NotificationSuppressionRuleGet(context, currentRequest);
                    break;
                case "POST":
                case "PUT":
                    this.NotificationSuppressionRulePut(context, currentRequest);
                    break;
                case "DELETE":
                    this.NotificationSuppressionRuleDelete(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Read-only list of suppression rules; only GET is mapped.
        /// </summary>
        private void ProcessNotificationSuppressionRulesList(HttpContext context, SessionDataRequest currentRequest)
        {
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.NotificationSuppressionRulesListGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Notification targets use the same GET, POST/PUT and DELETE mapping as the other
        /// notification item commands.
        /// </summary>
        private void ProcessNotificationTarget(HttpContext context, SessionDataRequest currentRequest)
        {
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.NotificationTargetGet(context, currentRequest);
                    break;
                case "POST":
                case "PUT":
                    this.NotificationTargetPut(context, currentRequest);
                    break;
                case "DELETE":
                    this.NotificationTargetDelete(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Read-only list of notification targets; only GET is mapped.
        /// </summary>
        private void ProcessNotificationTargetsList(HttpContext context, SessionDataRequest currentRequest)
        {
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.NotificationTargetsListGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// The SubmissionMetrics documentation page shows only a heading, with no identifiers from
        /// the request.
        /// </summary>
        private void ProcessSubmissionMetrics(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Submission Metrics");
                outBuilder.Append("<h1>Submission Metrics</h1>\r\n");
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.SubmissionMetricsGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Handles RequestedSessionsList; the documentation page identifies the caller by customer
        /// and client host rather than by repository.
        /// </summary>
        private void ProcessRequestedSessionsList(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Requested Sessions List");
                outBuilder.Append("<h1>Requested Sessions List</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                // ClientHostId is HTML-encoded like CustomerId because it is echoed request text.
                outBuilder.AppendFormat("<h2>Host Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.ClientHostId));
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.RequestedSessionsListGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// The command is SessionsSummariesList, but both branches name session headers, and GET
        /// goes to SessionHeadersGet.
        /// </summary>
        private void ProcessSessionHeadersList(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Session Headers List");
                outBuilder.Append("<h1>Session Headers List</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                outBuilder.AppendFormat("<h2>Repository Id: {0}</h2>\r\n", currentRequest.RepositoryId);
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.SessionHeadersGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Handles SessionFilesList; its documentation page echoes customer, client host and
        /// session ids, all HTML-encoded, and only GET is mapped.
        /// </summary>
        private void ProcessSessionFilesList(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Session Files List");
                outBuilder.Append("<h1>Session Files List</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                outBuilder.AppendFormat("<h2>Client Host Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.ClientHostId));
                outBuilder.AppendFormat("<h2>Session Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.SessionId));
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.SessionFilesListGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Unlike the other documentation pages, this one reads live data: it shows the current
        /// sessions version from the repository as well as the request identifiers.
        /// </summary>
        private void ProcessSessionsVersion(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Sessions Version");
                outBuilder.Append("<h1>SessionsVersion</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                outBuilder.AppendFormat("<h2>Repository Id: {0}</h2>\r\n", currentRequest.RepositoryId);
                // This repository call runs only because EnsureInitialized already ran in
                // ProcessRequest; an exception from it is not caught here.
                outBuilder.AppendFormat("<h2>Sessions Version: {0}</h2>\r\n", this.Repository.GetSessionsVersion());
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.SessionsVersionGet(context, currentRequest);
                    break;
                case "POST":
                case "PUT":
                    this.SessionsVersionPut(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// Handles SessionData, the only command in this file that maps all four of GET, PUT, POST
        /// and DELETE.
        /// </summary>
        private void ProcessSessionData(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Session Data");
                outBuilder.Append("<h1>Session Data</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                outBuilder.AppendFormat("<h2>Host Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.ClientHostId));
                outBuilder.AppendFormat("<h2>Session Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.SessionId));
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            // PUT and POST go to separate workers here, unlike ClientRepository and the
            // notification commands, where they share one.
            switch (currentRequest.HttpMethod)
            {
                case "GET":
                    this.SessionDataGet(context, currentRequest);
                    break;
                case "PUT":
                    this.SessionDataPut(context, currentRequest);
                    break;
                // POST has its own worker, SessionDataPost, rather than falling through to the PUT
                // case.
                case "POST":
                    this.SessionDataPost(context, currentRequest);
                    break;
                case "DELETE":
                    this.SessionDataDelete(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);
                    break;
            }
        }

        /// <summary>
        /// The command is SessionSummary, but the workers are the SessionHeader ones, and the
        /// documentation page heading reads "Session Data" while its title reads "Session Summary".
        /// </summary>
        private void ProcessSessionSummary(HttpContext context, SessionDataRequest currentRequest)
        {
            // get docs.
            if (IsHtmlDocRequest(context.Request))
            {
                StringBuilder outBuilder = new StringBuilder(2048);
                GenerateDocumentHeader(outBuilder, "Session Summary");
                outBuilder.Append("<h1>Session Data</h1>\r\n");
                outBuilder.AppendFormat("<h2>Customer Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.CustomerId));
                outBuilder.AppendFormat("<h2>Host Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.ClientHostId));
                outBuilder.AppendFormat("<h2>Session Id: {0}</h2>\r\n", HttpUtility.HtmlEncode(currentRequest.SessionId));
                GenerateDocumentFooter(outBuilder);
                context.Response.Write(outBuilder.ToString());
                return;
            }

            // POST and PUT are listed before GET but share SessionHeaderPut; case order in a C#
            // switch does not change which case matches.
            switch (currentRequest.HttpMethod)
            {
                case "POST":
                case "PUT":
                    this.SessionHeaderPut(context, currentRequest);
                    break;
                case "GET":
                    this.SessionHeaderGet(context, currentRequest);
                    break;
                default:
                    GenerateMethodNotSupported(context);                    
                    break;
            }
        }

        /// <summary>
        /// Returns a pre-authorization token as the response body. The checks run in order: a
        /// missing repository id gets a 400, an unknown repository gets a 404, and an unavailable
        /// repository is handed to SendRepositoryNotAvailable. Only after these does it issue the
        /// token, and it never calls IsRequestAuthorized.
        /// </summary>
        private void AccessTokenGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // Guid.Empty is what an unset repository id looks like, so it is rejected with a 400
            // before any repository lookup.
            if (currentRequest.RepositoryId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Error, "Loupe.Server.Session", "Access Token Get request made without Repository Id", "A request to generate an access token was made without a repository id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A repository Id must be provided to get an access token.");
                return;
            }

            // The existence check runs before the availability check, so an unknown repository
            // gets a 404 even when the repository would be reported as unavailable.
            if (Repository.ClientRepositoryExists(currentRequest.RepositoryId) == false)
            {
                Log.Write(LogMessageSeverity.Error, "Loupe.Server.Session", "Access Token Get request made with a Repository Id that doesn't exist", "A request to generate an access token was made for a repository Id that doesn't exist in the repository.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not found:  No repository could be found with the id " + currentRequest.RepositoryId);
                return;
            }

            // This check comes after ClientRepositoryExists has already queried Repository.
            if (!IsRepositoryAvailable)
            {
                this.SendRepositoryNotAvailable(context);
                return;
            }

            //NOT AUTHORIZED - this is a request for an authentication token!


            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Access Token Get Request", "A request has been made by a repository to get the current access token for their repository.\r\nDetails:\r\n{0}", currentRequest);

            try
            {
                // Any exception from creating the token is caught below and turned into a 401, so
                // a failed pre-authorization looks like a denied request to the client.
                AuthorizationToken authorization = Repository.PreAuthorizeRepository(currentRequest.RepositoryId);

                // The body is only the EncryptedToken string, written with the non-standard
                // content type "text" rather than a full MIME type such as text/plain.
                context.Response.ContentType = "text";
                context.Response.Write(authorization.EncryptedToken);

                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Successfully Pre-Authenticated Client Repository", "A pre-authentication access token was created for a client repository.  This is the first step in authentication.");
            }
            catch (Exception ex)
            {
                //We were not successful, something went wrong. We'll treat as an access denied
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Failed to process client repository access token get", "While attempting to create a client repository access token an exception was thrown. We will treat as an access denied:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                
                // The exception text goes only to the queued log entry, and the client sees a
                // fixed 401 message.
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: No client repository could be validated with the provided id");
                return;
            }
        }

        /// <summary>
        /// Removes the repository's authorization. It applies the same three checks as
        /// AccessTokenGet and then requires IsRequestAuthorized to pass, so only a caller that is
        /// already authorized can delete the token.
        /// </summary>
        private void AccessTokenDelete(HttpContext context, SessionDataRequest currentRequest)
        {
            if (currentRequest.RepositoryId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Error, "Loupe.Server.Session", "Access Token Delete request made without Repository Id", "A request to delete an access token was made without a repository id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A repository Id must be provided to delete an access token.");
                return;
            }

            if (Repository.ClientRepositoryExists(currentRequest.RepositoryId) == false)
            {
                Log.Write(LogMessageSeverity.Error, "Loupe.Server.Session", "Access Token Delete request made with a Repository Id that doesn't exist", "A request to delete an access token was made for a repository Id that doesn't exist in the repository.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not found:  No repository could be found with the id " + currentRequest.RepositoryId);
                return;
            }

            if (!IsRepositoryAvailable)
            {
                this.SendRepositoryNotAvailable(context);
                return;
            }

            // The third argument is passed as true here; its meaning is defined by
            // IsRequestAuthorized, and the access token GET path makes no such call.
            if (IsRequestAuthorized(context, currentRequest, true) == false)
            {
                Log.Write(LogMessageSeverity.Error, "Loupe.Server.Session", "Unauthorized Access Token Delete Request", "A client made a request to delete an access token but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to delete an access token for the repository.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Access Token Delete Request", "A request has been made by a repository to delete its current access token.\r\nDetails:\r\n{0}", currentRequest);
            // Nothing is written after the removal, so the client gets whatever status the
            // response already has, which in ASP.NET defaults to 200, with an empty body.
            Repository.RemoveRepositoryAuthorization(currentRequest.RepositoryId);
        }

        #endregion
    }
}
