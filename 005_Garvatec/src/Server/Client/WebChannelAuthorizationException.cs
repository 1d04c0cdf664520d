using System;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Thrown when the Hub refuses a request's credentials.
    /// </summary>
    [Serializable]
    public class WebChannelAuthorizationException : Exception
    {
        /// <summary>
        /// Create the exception for a refused request.
        /// </summary>
        public WebChannelAuthorizationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
