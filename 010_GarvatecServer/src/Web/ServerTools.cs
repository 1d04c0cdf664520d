using System;
using System.Diagnostics;
using System.Net;
using System.Web;

namespace Garvatec.Server.Web
{

    /// <summary>
    /// Provides helper routines for server implementations.
    /// </summary>
    public static class ServerTools
    {
        /// <summary>
        /// Sends a manual HTTP response back to the client and terminates the response.
        /// </summary>
        /// <param name="context">The current context for this request and response.</param>
        /// <param name="code">The HTTP status code to send back</param>
        /// <param name="description">A human-readable description of the error</param>
        public static void SendResponse(this HttpContext context, HttpStatusCode code, String description)
        {
            // When a debugger is attached, execution stops here so each manual response can be
            // inspected.
            if (Debugger.IsAttached)
                Debugger.Break();

            HttpResponse response = context.Response;

            if (code == HttpStatusCode.Unauthorized)
            {
                //Suppress the redirect to login
                context.Items.Add("formsRedirect.suppress", "true");
            }

            // Keeps IIS from replacing this status and description with its own custom error page.
            response.TrySkipIisCustomErrors = true;
            response.StatusCode = (int)code;
            response.StatusDescription = description;
            context.DisableClientCache();

            // CompleteRequest skips the remaining pipeline events but does not abort the thread,
            // so code after the call still runs.
            context.ApplicationInstance.CompleteRequest(); //so this will force us to skip over the event handlers on the pipeline, which is what actually causes the end
        }

        /// <summary>
        /// Disables client-side caching of the current response.
        /// </summary>
        /// <remarks>
        /// Ideal for ever response where the data the user is seeing is critical or protected.
        /// </remarks>
        public static void DisableClientCache(this HttpContext context)
        {
            HttpCachePolicy cache = context.Response.Cache;
            // SetNoStore plus no-cache keeps both browsers and proxies from storing or reusing the
            // response.
            cache.SetNoStore();
            cache.SetCacheability(HttpCacheability.NoCache);
        }
    }
}
