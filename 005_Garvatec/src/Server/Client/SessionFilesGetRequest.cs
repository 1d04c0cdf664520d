using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Server.Data;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Gets the list of the fragment files a session has on the Hub.
    /// </summary>
    public class SessionFilesGetRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Create the request.
        /// </summary>
        /// <param name="sessionId">The session whose files are listed.</param>
        public SessionFilesGetRequest(Guid sessionId)
            : base(true, false)
        {
            SessionId = sessionId;
        }

        /// <summary>
        /// The session whose files are listed.
        /// </summary>
        public Guid SessionId { get; private set; }

        /// <summary>
        /// The files the Hub returned.
        /// </summary>
        public SessionFilesListXml Files { get; private set; }

        /// <summary>
        /// Reads the files list of the session.
        /// </summary>
        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "Sessions/{0}/Files.xml", SessionId);
            byte[] data = connection.DownloadData(url, -1);

            using (MemoryStream stream = new MemoryStream(data))
            using (XmlTextReader reader = new XmlTextReader(stream))
            {
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(SessionFilesListXml));
                Files = (SessionFilesListXml)serializer.Deserialize(reader);
            }
        }
    }
}
