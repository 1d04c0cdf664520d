using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Server.Data;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Adds or updates a client repository's registration on the Hub.
    /// </summary>
    internal class ClientRepositoryUploadRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Create the request.
        /// </summary>
        /// <param name="repository">The registration to store.</param>
        public ClientRepositoryUploadRequest(ClientRepositoryXml repository)
            : base(true, false)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            Guid repositoryId;
            if (Guid.TryParse(repository.id, out repositoryId) == false)
            {
                throw new ArgumentException("The repository id is not a valid id.", "repository");
            }

            RepositoryId = repositoryId;
            Repository = repository;
        }

        /// <summary>
        /// The repository being registered.
        /// </summary>
        public Guid RepositoryId { get; private set; }

        /// <summary>
        /// The registration to store.
        /// </summary>
        public ClientRepositoryXml Repository { get; private set; }

        /// <summary>
        /// The registration as the Hub stored it.
        /// </summary>
        public ClientRepositoryXml Result { get; private set; }

        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            string url = "Repositories/" + RepositoryId + "/Repository.xml";
            byte[] response = connection.UploadData(url, "PUT", "text/xml", ConvertXmlToByteArray(Repository), null, -1);

            using (MemoryStream stream = new MemoryStream(response))
            using (XmlTextReader reader = new XmlTextReader(stream))
            {
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(ClientRepositoryXml));
                Result = serializer.Deserialize(reader) as ClientRepositoryXml;
            }
        }
    }
}
