using Garvatec.Server.Data;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Represents the request to get the version number of the session list on the server.
    /// </summary>
    public class SessionsVersionGetRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Create an instance of this request with the specfieid parameters.
        /// </summary>
        public SessionsVersionGetRequest()
            : base(false, false)
        {
            
        }

        /// <summary>
        /// The version number of the sessions list from the server.
        /// </summary>
        public long SessionsVersion
        {
            get;
            private set;
        }

        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            // This reads from the server root, not from a repository path. The upload request
            // writes "/Repositories/{id}/SessionsVersion.xml" instead. Only the version field of
            // the reply is kept.
            byte[] sessionVersionBytes = connection.DownloadData("/SessionsVersion.xml", -1);
            SessionsListXml versionData = DataConverter.ByteArrayToSessionsListXml(sessionVersionBytes);

            SessionsVersion = versionData.version;
        }
    }
}
