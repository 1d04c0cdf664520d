using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// The base of every request a <see cref="HubConnection"/> executes.
    /// </summary>
    public abstract class WebChannelRequestBase
    {
        /// <summary>
        /// Create a request.
        /// </summary>
        /// <param name="supportsAuthentication">True if the request is sent with the connection's credentials when it has them.</param>
        /// <param name="requiresAuthentication">True if the connection must authenticate before sending the request.</param>
        protected WebChannelRequestBase(bool supportsAuthentication, bool requiresAuthentication)
        {
            // A request that needs credentials has to be able to carry them.
            SupportsAuthentication = supportsAuthentication || requiresAuthentication;
            RequiresAuthentication = requiresAuthentication;
        }

        /// <summary>
        /// True if the request is sent with the connection's credentials when it has them.
        /// </summary>
        public bool SupportsAuthentication { get; private set; }

        /// <summary>
        /// True if the connection must authenticate before sending the request.
        /// </summary>
        public bool RequiresAuthentication { get; private set; }

        /// <summary>
        /// Perform the request on a connection.
        /// </summary>
        internal void ProcessRequest(IWebChannelConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            OnProcessRequest(connection);
        }

        /// <summary>
        /// Perform the request's exchanges with the Hub. Failures are thrown to the connection, which
        /// decides whether to try again.
        /// </summary>
        protected abstract void OnProcessRequest(IWebChannelConnection connection);

        /// <summary>
        /// Serialize an XML transfer object into the UTF-8 document the Hub reads.
        /// </summary>
        protected static byte[] ConvertXmlToByteArray(object xmlFragment)
        {
            if (xmlFragment == null)
            {
                throw new ArgumentNullException("xmlFragment");
            }

            using (MemoryStream stream = new MemoryStream(2048))
            {
                XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false) };
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    // Like the Hub, no xsi/xsd declarations are written.
                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    namespaces.Add(string.Empty, string.Empty);
                    XmlSerializer serializer = new XmlSerializer(xmlFragment.GetType());
                    serializer.Serialize(writer, xmlFragment, namespaces);
                }

                return stream.ToArray();
            }
        }
    }
}
