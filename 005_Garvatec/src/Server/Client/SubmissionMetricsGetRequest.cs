using System.Xml;
using System.Xml.Serialization;
using Garvatec.Server.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Represents a request to get the repository submission metrics from the server.
    /// </summary>
    public class SubmissionMetricsGetRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Construct an instance of this request with the specified parameters.
        /// </summary>
        public SubmissionMetricsGetRequest()
            : base(true, true)
        {
        }

        /// <summary>
        /// The submission metrics from the server.
        /// </summary>
        public RepositorySubmissionMetricsXml SubmissionMetrics
        {
            get;
            private set;
        }

        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            // There is no catch here, so download or parse errors go up to the caller and
            // SubmissionMetrics stays null.
            byte[] metricsData = connection.DownloadData("/RepositorySubmissionMetrics.xml", -1);

            using(System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(metricsData))
            {
                XmlSerializerNamespaces nameSpace = new XmlSerializerNamespaces();
                nameSpace.Add("", "http://schemas.vendor.example/Repository.xsd");

                XmlTextReader reader = new XmlTextReader(memoryStream);
                // With no resolver, the reader does not fetch external DTDs or entities referenced
                // by the reply.
                reader.XmlResolver = null;
                // The default namespace given here means the root element must be in the
                // Repository.xsd namespace, or Deserialize throws InvalidOperationException.
                XmlSerializer serializer = new XmlSerializer(typeof(RepositorySubmissionMetricsXml), "http://schemas.vendor.example/Repository.xsd");
                RepositorySubmissionMetricsXml submissionMetrics = (RepositorySubmissionMetricsXml) serializer.Deserialize(reader);
                SubmissionMetrics = submissionMetrics;
            }
        }
    }
}
