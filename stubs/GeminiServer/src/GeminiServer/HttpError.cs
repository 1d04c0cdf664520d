// Stand-in Gemini server: the failure of one request, with the status it is answered with.
using System;
using System.Net;

namespace GeminiServer
{
    /// <summary>
    /// Thrown while serving a request to answer it with the given status and message text.
    /// </summary>
    public class HttpError : Exception
    {
        /// <summary>
        /// A failure answered with the status and the message as the body.
        /// </summary>
        public HttpError(HttpStatusCode status, string message)
            : base(message)
        {
            Status = status;
        }

        /// <summary>The status the request is answered with.</summary>
        public HttpStatusCode Status { get; private set; }
    }
}
