// Stand-in license web service: the SOAP endpoint.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace LicensingServer
{
    /// <summary>
    /// Answers the license service's two SOAP 1.1 operations on 127.0.0.1 and refuses both:
    /// Activate answers InvalidSerial with no activation key, RequestTrial answers no trial key.
    /// </summary>
    /// <remarks>
    /// It knows no license keys and issues nothing, so no request it answers can license anything.
    /// The answer is written in the namespace the request's operation element is in, the way the
    /// service's clients call it.
    /// </remarks>
    public sealed class LicensingHttpServer : IDisposable
    {
        private const string SoapEnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServicePath = "Licensing.asmx";
        private const string ActivateRefusal = "This license service knows no license keys; the key was not activated.";
        private const string TrialRefusal = "This license service issues no trial keys.";

        private readonly HttpListener m_Listener;
        private readonly string m_BaseUrl;
        private Thread m_Thread;

        /// <summary>
        /// Raised (on the server's thread) after each request has been answered.
        /// </summary>
        public event EventHandler<RequestAnsweredEventArgs> RequestAnswered;

        /// <summary>
        /// A server for the given port on 127.0.0.1; it listens once started.
        /// </summary>
        public LicensingHttpServer(int port)
        {
            m_BaseUrl = string.Format("http://127.0.0.1:{0}/", port);
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(m_BaseUrl);
        }

        /// <summary>
        /// The address to give clients as the license service's address.
        /// </summary>
        public string ServiceUrl
        {
            get { return m_BaseUrl + ServicePath; }
        }

        /// <summary>
        /// Starts listening and answering on a background thread.
        /// </summary>
        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Listen);
            m_Thread.IsBackground = true;
            m_Thread.Name = "License service stand-in";
            m_Thread.Start();
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Dispose()
        {
            if (m_Listener.IsListening)
                m_Listener.Stop();

            m_Listener.Close();
            if (m_Thread != null)
                m_Thread.Join(5000);
        }

        private void Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return; // stopped
                }
                catch (ObjectDisposedException)
                {
                    return; // stopped
                }
                catch (InvalidOperationException)
                {
                    return; // stopped
                }

                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    // One broken request must not stop the service.
                    OnRequestAnswered(null, "Request failed: " + ex.Message);
                    try
                    {
                        context.Response.Abort();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            // Any non-POST request at any path gets this note with status 200; an ASMX service
            // answers a GET on its .asmx path with an HTML help page.
            if (request.HttpMethod != "POST")
            {
                WriteText(context.Response, HttpStatusCode.OK, "text/plain",
                          "License service stand-in: SOAP operations Activate and RequestTrial at " + ServiceUrl + "; every request is refused.");
                OnRequestAnswered(null, request.HttpMethod + " " + request.RawUrl);
                return;
            }

            // The operation comes from the first SOAP body element, ignoring path and SOAPAction;
            // ASMX by default picks the method by SOAPAction.
            XmlElement operation = ReadOperation(request);
            string operationName = (operation == null) ? null : operation.LocalName;
            switch (operationName)
            {
                case "Activate":
                    WriteSoap(context.Response, HttpStatusCode.OK, operation.NamespaceURI, "ActivateResponse",
                              new[] { "ActivateResult", "InvalidSerial", "resultComment", ActivateRefusal });
                    OnRequestAnswered(operationName, "Activate refused: InvalidSerial, no activation key");
                    break;
                case "RequestTrial":
                    WriteSoap(context.Response, HttpStatusCode.OK, operation.NamespaceURI, "RequestTrialResponse",
                              new[] { "resultComment", TrialRefusal });
                    OnRequestAnswered(operationName, "RequestTrial refused: no trial key");
                    break;
                default:
                    WriteFault(context.Response, "Unknown operation: " + (operationName ?? "(no SOAP body)"));
                    OnRequestAnswered(operationName, "Unknown operation refused: " + (operationName ?? "(no SOAP body)"));
                    break;
            }
        }

        /// <summary>
        /// The first element in the SOAP body of the request, or null when the request is not SOAP.
        /// </summary>
        private static XmlElement ReadOperation(HttpListenerRequest request)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            try
            {
                using (Stream input = request.InputStream)
                {
                    document.Load(input);
                }
            }
            catch (XmlException)
            {
                return null;
            }

            XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("soap", SoapEnvelopeNamespace);
            XmlNode body = document.SelectSingleNode("/soap:Envelope/soap:Body", namespaces);
            if (body == null)
                return null;

            foreach (XmlNode child in body.ChildNodes)
            {
                XmlElement element = child as XmlElement;
                if (element != null)
                    return element;
            }

            return null;
        }

        /// <summary>
        /// Writes a SOAP answer whose response element holds the given name and value pairs.
        /// </summary>
        private static void WriteSoap(HttpListenerResponse response, HttpStatusCode status, string serviceNamespace, string responseName, string[] namesAndValues)
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapEnvelopeNamespace);
                writer.WriteStartElement("soap", "Body", SoapEnvelopeNamespace);
                writer.WriteStartElement(responseName, serviceNamespace);
                for (int index = 0; index + 1 < namesAndValues.Length; index += 2)
                {
                    writer.WriteElementString(namesAndValues[index], serviceNamespace, namesAndValues[index + 1]);
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            WriteText(response, status, "text/xml; charset=utf-8", text.ToString());
        }

        private static void WriteFault(HttpListenerResponse response, string message)
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapEnvelopeNamespace);
                writer.WriteStartElement("soap", "Body", SoapEnvelopeNamespace);
                writer.WriteStartElement("soap", "Fault", SoapEnvelopeNamespace);
                writer.WriteElementString("faultcode", "soap:Client");
                writer.WriteElementString("faultstring", message);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            WriteText(response, HttpStatusCode.InternalServerError, "text/xml; charset=utf-8", text.ToString());
        }

        private static void WriteText(HttpListenerResponse response, HttpStatusCode status, string contentType, string text)
        {
            byte[] body = new UTF8Encoding(false).GetBytes(text);
            response.StatusCode = (int)status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            using (Stream output = response.OutputStream)
            {
                output.Write(body, 0, body.Length);
            }
        }

        private void OnRequestAnswered(string operation, string description)
        {
            EventHandler<RequestAnsweredEventArgs> handler = RequestAnswered;
            if (handler != null)
                handler(this, new RequestAnsweredEventArgs(operation, description));
        }
    }
}
