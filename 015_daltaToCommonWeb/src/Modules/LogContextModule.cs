using System;
using System.Web;
using daltaTo.Common.Logging;
using daltaTo.Common.Threading;

namespace daltaTo.Common.Web.Modules
{
    /// <summary>
    /// Provides a log request context for all incoming requests.
    /// </summary>
    /// <remarks>
    /// This allows grouping of all logging based off the source of the request.
    /// </remarks>
    internal class LogContextModule : IHttpModule
    {
        /// <summary>
        /// The cookie carries the log context id, so later requests from the same client share it.
        /// </summary>
        private const string CookieName = "Context";
        private const string LogContextKey = "LogContext";

        /// <summary>
        /// Initialises the specified context.
        /// </summary>
        /// <param name="context">The context to be initialised.</param>
        public void Init(HttpApplication context)
        {
            context.BeginRequest += this.OnBeginRequest;
            context.EndRequest += this.OnEndRequest;
        }

        /// <summary>
        /// Disposes of any resources.
        /// </summary>
        public void Dispose()
        {
        }

        private void OnBeginRequest(object sender, EventArgs e)
        {
            var request = (HttpApplication)sender;
            LogContext logContext;

            var cookie = request.Context.Request.Cookies[CookieName];

            if (cookie == null)
            {
                logContext = new LogContext();
            }
            else
            {
                // An existing cookie's value seeds the context, keeping the id stable across
                // requests.
                logContext = new LogContext(cookie.Value);
            }

            // Reissued on every response. No expiry is set, so it is a session cookie.
            cookie = new HttpCookie(CookieName, logContext.Id.ToString());
            request.Context.Response.Cookies.Add(cookie);

            // Stored per request and disposed again in OnEndRequest.
            LogicalThreadContext.SetData(LogContextKey, logContext);
        }

        private void OnEndRequest(object sender, EventArgs e)
        {
            var logContext = LogicalThreadContext.GetData<LogContext>(LogContextKey);

            // Null when BeginRequest did not store a context for this request.
            if (logContext != null)
            {
                logContext.Dispose();
            }
        }
    }
}
