using System.Globalization;
using Garvatec.Server.Data;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Gets the headers of the sessions that changed on the Hub after a sessions version.
    /// </summary>
    public class SessionHeadersGetRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Create the request.
        /// </summary>
        /// <param name="sessionsVersion">The sessions version the client already has; only later changes are returned.</param>
        public SessionHeadersGetRequest(long sessionsVersion)
            : base(true, true)
        {
            SessionsVersion = sessionsVersion;
        }

        /// <summary>
        /// The sessions version the client already has.
        /// </summary>
        public long SessionsVersion { get; private set; }

        /// <summary>
        /// The sessions the Hub returned, with the sessions version they are current as of.
        /// </summary>
        public SessionsListXml Sessions { get; private set; }

        /// <summary>
        /// Reads the list the Hub keeps for the authenticated repository.
        /// </summary>
        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "SessionHeaders.xml?SessionsVersion={0}", SessionsVersion);
            byte[] data = connection.DownloadData(url, -1);
            Sessions = DataConverter.ByteArrayToSessionsListXml(data);
        }
    }
}
