using System;
using System.Globalization;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Removes a client repository's registration from the Hub.
    /// </summary>
    public class ClientRepositoryDeleteRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Create the request.
        /// </summary>
        /// <param name="repositoryId">The repository to remove.</param>
        public ClientRepositoryDeleteRequest(Guid repositoryId)
            : base(true, true)
        {
            RepositoryId = repositoryId;
        }

        /// <summary>
        /// The repository to remove.
        /// </summary>
        public Guid RepositoryId { get; private set; }

        /// <summary>
        /// Sends the delete; the Hub answers with a status only.
        /// </summary>
        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "Repositories/{0}/Repository.xml", RepositoryId);
            connection.UploadData(url, "DELETE", "text/xml", new byte[0], null, -1);
        }
    }
}
