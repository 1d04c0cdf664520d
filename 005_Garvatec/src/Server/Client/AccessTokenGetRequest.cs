using System;
using System.Globalization;
using System.Text;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Gets the access token the Hub issues to a client repository; the token is the secret the
    /// repository's later requests are hashed with.
    /// </summary>
    internal class AccessTokenGetRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Create the request.
        /// </summary>
        /// <param name="repositoryId">The client repository the token is for.</param>
        public AccessTokenGetRequest(Guid repositoryId)
            : base(false, false)
        {
            RepositoryId = repositoryId;
        }

        /// <summary>
        /// The client repository the token is for.
        /// </summary>
        public Guid RepositoryId { get; private set; }

        /// <summary>
        /// The token the Hub issued.
        /// </summary>
        public string Token { get; private set; }

        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "Repositories/{0}/AccessToken.bin", RepositoryId);
            byte[] data = connection.DownloadData(url, -1);

            // The whole body is the token.
            string token = Encoding.UTF8.GetString(data).Trim();
            if (token.Length == 0)
            {
                throw new WebChannelAuthorizationException("The hub returned an empty access token.", null);
            }

            Token = token;
        }
    }
}
