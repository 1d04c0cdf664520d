using System;
using System.Web.Mvc;
using System.Web.Routing;
using daltaTo.Common.Logging;
using daltaTo.Common.Threading;

namespace daltaTo.Common.Web.Mvc.Filters
{
    /// <summary>
    /// Provides logging for MVC actions.
    /// </summary>
    public class LoggingFilter : IActionFilter, IResultFilter
    {
        /// <summary>
        /// Using the type's full name keeps the key from colliding with other entries in the
        /// logical thread context.
        /// </summary>
        private static readonly string stateKey = typeof(LoggingFilter).FullName;
        private readonly ILog log;

        /// <summary>
        /// Initializes an instance of the <see cref="LoggingFilter"/> class.
        /// </summary>
        /// <param name="log">
        /// The log to get logging information from.
        /// </param>
        public LoggingFilter(ILog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            this.log = log;
        }

        /// <summary>
        /// Called before the action is executed.
        /// </summary>
        /// <param name="filterContext">
        /// Information about the current request and action.
        /// </param>
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var logEntry = this.BuildLogEntry(filterContext.ActionDescriptor, filterContext.RequestContext);
            // DebugTiming returns a disposable; disposing it in OnActionExecuted ends the timing.
            // The action and result timers share this slot.
            LogicalThreadContext.SetData<IDisposable>(stateKey, this.log.DebugTiming(logEntry));
        }

        /// <summary>
        /// Called after the action has been.
        /// </summary>
        /// <param name="filterContext">
        /// Information about the current request and action.
        /// </param>
        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
            if (filterContext.Exception != null)
            {
                // Logged only; the exception is not marked handled and keeps propagating.
                this.log.Error("Unexpected error occurred while executing the action.", filterContext.Exception);
            }

            // Disposing ends the timing. A missing entry comes back as null, and using on null
            // does nothing.
            using (LogicalThreadContext.GetData<IDisposable>(stateKey))
            {
            }
        }

        /// <summary>
        /// Called before executing result.
        /// </summary>
        /// <param name="filterContext">
        /// Information about the current request and result.
        /// </param>
        public void OnResultExecuting(ResultExecutingContext filterContext)
        {
            var logEntry = this.BuildLogEntry(filterContext.RouteData, filterContext.RequestContext);
            // Reuses the action's slot. This is only sound because OnActionExecuted has already
            // disposed the action's timer.
            LogicalThreadContext.SetData<IDisposable>(stateKey, this.log.DebugTiming(logEntry));
        }

        /// <summary>
        /// Called after executing result.
        /// </summary>
        /// <param name="filterContext">
        /// Information about the current request and result.
        /// </param>
        public void OnResultExecuted(ResultExecutedContext filterContext)
        {
            if (filterContext.Exception != null)
            {
                this.log.Error("Unexpected error occurred while executing the result.", filterContext.Exception);
            }

            using (LogicalThreadContext.GetData<IDisposable>(stateKey))
            {
            }
        }

        private string BuildLogEntry(RouteData routeData, RequestContext requestContext)
        {
            string method = requestContext.HttpContext.Request.HttpMethod;
            // AbsolutePath leaves out the query string, so parameters are not logged.
            string url = requestContext.HttpContext.Request.Url.AbsolutePath;
            // A missing route value is null, which string.Format prints as empty.
            object controller = routeData.Values["controller"];
            object action = routeData.Values["action"];
            return string.Format("Executing result - {0} {1}, controller:{2}, action:{3}", method, url, controller, action);
        }

        private string BuildLogEntry(ActionDescriptor actionDescriptor, RequestContext requestContext)
        {
            string method = requestContext.HttpContext.Request.HttpMethod;
            string url = requestContext.HttpContext.Request.Url.AbsolutePath;
            // Taken from the resolved descriptor, not from route data as in the result overload.
            string controller = actionDescriptor.ControllerDescriptor.ControllerName;
            string action = actionDescriptor.ActionName;
            return string.Format("Executing action - {0} {1}, controller:{2}, action:{3}", method, url, controller, action);
        }
    }
}
