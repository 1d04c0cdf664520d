using System;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Thrown when the Hub has nothing at a requested url.
    /// </summary>
    [Serializable]
    public class WebChannelFileNotFoundException : Exception
    {
        /// <summary>
        /// Create the exception for a url the Hub didn't find.
        /// </summary>
        public WebChannelFileNotFoundException(string message, Uri responseUri, Exception innerException)
            : base(message, innerException)
        {
            ResponseUri = responseUri;
        }

        /// <summary>
        /// The url that wasn't found.
        /// </summary>
        public Uri ResponseUri { get; private set; }
    }
}
