using System.Web;
using daltaTo.Common.ExceptionHandling;

namespace daltaTo.Common.Web.Modules
{
    /// <summary>
    /// Provides error handling for all requests.
    /// </summary>
    internal class ErrorHandlingModule : IHttpModule
    {
        /// <summary>
        /// Initialises the specified context.
        /// </summary>
        /// <param name="context">The context to be initialised.</param>
        public void Init(HttpApplication context)
        {
            context.Error += (sender, e) =>
                {
                    var exception = context.Server.GetLastError();

                    // Page failures arrive wrapped in HttpUnhandledException; the inner exception
                    // is the one that matters.
                    if (exception is HttpUnhandledException)
                    {
                        exception = exception.InnerException;
                    }

                    // A false result clears the error, so ASP.NET stops its own error handling; a
                    // true result leaves the error in place.
                    if (!ExceptionHandler.HandleException(exception, out exception))
                    {
                        context.Server.ClearError();
                    }
                };
        }

        /// <summary>
        /// Disposes of any resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
