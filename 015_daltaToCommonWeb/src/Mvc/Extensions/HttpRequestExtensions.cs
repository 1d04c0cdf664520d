using System.Web;

namespace daltaTo.Common.Web.Mvc.Extensions
{
    /// <summary>
    /// Defines the various sources for an HTTP request.
    /// </summary>
    public enum RequestSource
    {
        /// <summary>
        /// Indicates that a request is from the same local machine using the localhost loopback adapter.
        /// </summary>
        Local,

        /// <summary>
        /// Indicates that a request is local but propogated through a reverse proxy.
        /// </summary>
        ReverseProxy,

        /// <summary>
        /// Indicates that a request is a remote request.
        /// </summary>
        Remote
    }

    /// <summary>
    /// Extends the <see cref="HttpRequest"/> class.
    /// </summary>
    public static class HttpRequestExtensions
    {
        /// <summary>
        /// Determines the source of an HTTP request.
        /// </summary>
        /// <param name="request">The request to determine the source of.</param>
        /// <returns>
        /// A value from <see cref="RequestSource"/> indicating where the request came from.
        /// </returns>
        public static RequestSource DetermineRequestSource(this HttpRequest request)
        {
            // Wrapping lets both overloads share a single implementation.
            return DetermineRequestSource(new HttpRequestWrapper(request));
        }

        /// <summary>
        /// Determines the source of an HTTP request.
        /// </summary>
        /// <param name="request">The request to determine the source of.</param>
        /// <returns>
        /// A value from <see cref="RequestSource"/> indicating where the request came from.
        /// </returns>
        public static RequestSource DetermineRequestSource(this HttpRequestBase request)
        {
            // A reverse proxy on the same machine makes requests appear local. Local with
            // X-Forwarded-For gives ReverseProxy, local without it gives Local, and anything
            // non-local gives Remote regardless of the header.
            if (request.IsLocal)
            {
                // Only the header's presence is checked; its value is not parsed.
                if (!string.IsNullOrEmpty(request.Headers["X-Forwarded-For"]))
                {
                    return RequestSource.ReverseProxy;
                }
                else
                {
                    return RequestSource.Local;
                }
            }

            return RequestSource.Remote;
        }
    }
}
