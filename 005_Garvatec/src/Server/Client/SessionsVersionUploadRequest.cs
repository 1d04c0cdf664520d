using System;
using System.Globalization;
using Garvatec.Server.Data;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Represents a request to update the data version of a session set on the server.
    /// </summary>
    public class SessionsVersionUploadRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Construct an instance of this request with the specified parameters
        /// </summary>
        /// <param name="repositoryId">The id of the repository the version is for.</param>
        /// <param name="sessionsVersion">The version number of the sessions set.</param>
        public SessionsVersionUploadRequest(Guid repositoryId, long sessionsVersion)
            : base(true, true)
        {
            RepositoryId = repositoryId;
            SessionsVersion = sessionsVersion;
        }

        /// <summary>
        /// The id of the Repository being updated.
        /// </summary>
        public Guid RepositoryId
        {
            get;
            private set;
        }

        /// <summary>
        /// The version number of the session list being uploaded.
        /// </summary>
        public long SessionsVersion
        {
            get;
            private set;
        }

        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            SessionsListXml versionData = new SessionsListXml();
            // Only the version is filled in. The other members of SessionsListXml keep their
            // default values.
            versionData.version = SessionsVersion;

            // The PUT replaces the stored version document for this repository.
            connection.UploadData(GenerateResourceUri(), "PUT", "text/xml", ConvertXmlToByteArray(versionData), null, -1);
        }

        private string GenerateResourceUri()
        {
            // Example: "/Repositories/<repositoryId>/SessionsVersion.xml". The invariant culture
            // keeps the path independent of the client's locale.
            return String.Format(CultureInfo.InvariantCulture, "/Repositories/{0}/SessionsVersion.xml", RepositoryId);
        }
    }
}
