/*
 * Serves a hub's submission metrics to an authenticated repository as XML and holds helpers that
 * the session data handler shares: the availability and authorization checks, XML serialization to
 * a string or to the HTTP response, query-string readers, and access to the repository and a
 * transaction. A request to SubmissionMetricsGet first passes the tenant availability check (503),
 * then authorization with a required repository id (401). It then maps each row of the first table
 * in the statistics DataSet to an XML metric and serializes the result to the response, and any
 * exception in that part becomes a 500. Repository, Transaction and IsRequestAuthorized read
 * m_Repository, which EnsureInitialized assigns, so that call has to come first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Server.Data;
using Garvatec.Monitor;
namespace Garvatec.Server.Web
{
    public partial class SessionDataHandler : IHttpHandler
    {
        /// <summary>
        /// Return the current submission metrics for the system.
        /// </summary>

        private void SubmissionMetricsGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // Availability is checked before authorization, so a tenant that is down or redirected
            // gets a 503 without any attempt to authenticate.
            if (!IsRepositoryAvailable)
            {
                // this isn't a problem (not an error condition that makes logging noise) since it is in a self-resolving state.
                SendRepositoryNotAvailable(context);
                return;
            }
            

            // Passing true means a request with an empty repository id is refused even if its hash
            // would otherwise match.
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Submission Metrics Get Request", "A client made a request to get a submission metrics but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to access the submission metrics for the hub.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Submission Metrics Get Request", "A request has been made by a repository to get the current submission metrics for the hub\r\nDetails:\r\n{0}", currentRequest);

            try
            {
                //get the metric list
                using (DataSet metricsPackage = Repository.GetRepositorySubmissionStatistics())
                {
                    RepositorySubmissionMetricsXml metrics = new RepositorySubmissionMetricsXml();
                    List<RepositorySubmissionMetricXml> list = new List<RepositorySubmissionMetricXml>();
                    // Only the first table is read, and each column is looked up by name once here
                    // rather than once per row.
                    DataTable metricsTable = metricsPackage.Tables[0];

                    // If a column name is absent, the lookup yields null and indexing a row with
                    // it throws, which the catch below turns into a 500.
                    DataColumn metricId = metricsTable.Columns["Repository_Submission_Metric_Id"];
                    DataColumn metricDate = metricsTable.Columns["Metric_Date"];
                    DataColumn sessions = metricsTable.Columns["Sessions"];
                    DataColumn criticalSessions = metricsTable.Columns["Critical_Sessions"];
                    DataColumn errorSessions = metricsTable.Columns["Error_Sessions"];
                    DataColumn uniqueHosts = metricsTable.Columns["Unique_Hosts"];
                    DataColumn bytesReceived = metricsTable.Columns["Bytes_Received"];

                    foreach (DataRow metricRow in metricsTable.Rows)
                    {
                        RepositorySubmissionMetricXml metric = new RepositorySubmissionMetricXml();
                        // The id is taken through ToString, so it works whatever type the column
                        // holds.
                        metric.id = metricRow[metricId].ToString();
                        // These are unboxing casts, so a DBNull or a value of another numeric type
                        // (say a long in an int column) throws InvalidCastException and ends in a
                        // 500.
                        metric.date = (DateTime)metricRow[metricDate];
                        metric.sessions = (int)metricRow[sessions];
                        metric.criticalSessions = (int)metricRow[criticalSessions];
                        metric.errorSessions = (int)metricRow[errorSessions];
                        metric.uniqueHosts = (int)metricRow[uniqueHosts];
                        metric.bytesReceived = (long)metricRow[bytesReceived];

                        list.Add(metric);
                    }

                    //and build the list
                    metrics.metric = list.ToArray();

                    // The argument's static type is an exact match, so the generic overload is
                    // chosen over the object overload. The DataSet stays open until writing ends.
                    WriteXmlToResponse(context, metrics);
                }
            }
            catch (Exception ex)
            {
                //general failure
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Failed to process submission metrics get", "While attempting to get the submission metrics from the database an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
            }
        }

        /// <summary>
        /// Serialize the XML package to a string.
        /// </summary>
        /// <param name="xmlFragment">The fragment to write.</param>
        /// <returns>The string.</returns>
        private static string WriteXmlToString<T>(T xmlFragment)
        {
            // Unlike the response writers, this output is indented, which suits logging or display
            // rather than the wire.
            using (StringWriter outputString = new StringWriter())
            {
                using (XmlTextWriter writerStream = new XmlTextWriter(outputString))
                {
                    writerStream.Formatting = Formatting.Indented;

                    // The serializer is built for the static type T, not the runtime type of the
                    // value.
                    XmlSerializer successSerializer = new XmlSerializer(typeof(T));
                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    successSerializer.Serialize(writerStream, xmlFragment, namespaces);
                    writerStream.Flush();

                    // The flush above ensures buffered content is in the StringWriter before it is
                    // read.
                    return outputString.ToString();
                }
            }
        }

        /// <summary>
        /// Serialize the XML package to the response object.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="xmlFragment">The fragment to write.</param>
        private static void WriteXmlToResponse<T>(HttpContext context, T xmlFragment)
        {
            // Content type and encoding are set before any body bytes are written.
            HttpResponse response = context.Response;
            response.ContentType = "text/xml";
            response.ContentEncoding = Encoding.UTF8;

            // Disposing the StreamWriter also closes the response output stream, so nothing more
            // can be written to the body after this call.
            using (TextWriter outputString = new StreamWriter(response.OutputStream, Encoding.UTF8))
            {
                using (XmlTextWriter writerStream = new XmlTextWriter(outputString))
                {
                    XmlSerializer successSerializer = new XmlSerializer(typeof(T));
                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    successSerializer.Serialize(writerStream, xmlFragment, namespaces);
                    writerStream.Flush();
                }
            }
        }

        /// <summary>
        /// Serialize the XML package to the response object.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="xmlFragment">The fragment to write.</param>
        private static void WriteXmlToResponse(HttpContext context, object xmlFragment)
        {
            HttpResponse response = context.Response;
            response.ContentType = "text/xml";
            response.ContentEncoding = Encoding.UTF8;

            using (TextWriter outputString = new StreamWriter(response.OutputStream, Encoding.UTF8))
            {
                using (XmlTextWriter writerStream = new XmlTextWriter(outputString))
                {
                    // This overload serializes by runtime type, so it fits callers that only hold
                    // an object; a null fragment throws here.
                    XmlSerializer successSerializer = new XmlSerializer(xmlFragment.GetType());
                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    successSerializer.Serialize(writerStream, xmlFragment, namespaces);
                    writerStream.Flush();
                }
            }
        }

        /// <summary>
        /// Do common stuff to get ready to handle requests.  Connection strings and HTTP contexts and such.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        private void EnsureInitialized(HttpContext context, SessionDataRequest currentRequest)
        {
            // Sets the repository for the current request; Repository and the authorization check
            // read this field.
            m_Repository = SessionDataModule.Context.GetRepositoryForRequest();
        }

        /// <summary>
        /// Check the current request and see if we're authorized to honor it.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="requireRepositoryId">True to require the repository id be sent when authenticating, false to allow the use of the GUID from the authentication token to be used for authentication.  No good will come of this.</param>
        /// <returns></returns>
        private bool IsRequestAuthorized(HttpContext context, SessionDataRequest currentRequest, bool requireRepositoryId)
        {
            // Starts false, so every branch that fails a check returns false without further work.
            bool authorized = false;

            // The empty-id check applies only when requireRepositoryId is true; otherwise an empty
            // id moves on to the hash check.
            if ((requireRepositoryId) && (currentRequest.RepositoryId == Guid.Empty))
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session.Security", "Request is not authorized because no repository id was specified", "A check was made to determine if the current request was authorized and it was determined to not be authorized because no repository id was specified.\r\nDetails:\r\n{0}", currentRequest);
            }
            else
            {
                if (String.IsNullOrEmpty(currentRequest.AuthenticationHash))
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session.Security", "Request is not authorized because no authentication hash was specified", "A check was made to determine if the current request was authorized and it was determined to not be authorized because no authentication hash was specified.\r\nDetails:\r\n{0}", currentRequest);
                }
                else
                {
                    // RawUrl includes the query string, so the hash is checked against the URL
                    // exactly as the client sent it.
                    string urlPath = context.Request.RawUrl;

                    // ClientTimestamp is nullable; the casts below are reached only after this
                    // null check.
                    if (currentRequest.ClientTimestamp == null)
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session.Security", "Request is not authorized because no client date was specified", "A check was made to determine if the current request was authorized and it was determined to not be authorized because no client date was specified.\r\nDetails:\r\n{0}", currentRequest);
                    }
                    else
                    {
                        switch (currentRequest.AuthenticationType)
                        {
                            case SessionDataRequestAuthType.SharedSecret:
                                // Shared-secret checks ignore the repository id and use only the
                                // hash, URL and timestamp.
                                authorized = Repository.IsAuthenticated(currentRequest.AuthenticationHash, urlPath, (DateTimeOffset)currentRequest.ClientTimestamp);
                                break;
                            case SessionDataRequestAuthType.ClientRepository:
                                // Client-repository checks also pass the request's repository id
                                // to the repository.
                                authorized = Repository.IsAuthenticated(currentRequest.RepositoryId, currentRequest.AuthenticationHash, urlPath, (DateTimeOffset)currentRequest.ClientTimestamp);
                                break;
                            default:
                                // An unknown authentication type throws instead of returning
                                // false; in SubmissionMetricsGet this call sits outside the try,
                                // so the exception leaves that method.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            }

            return authorized;
        }

        /// <summary>
        /// Determines if this repository (service instance) is in maintenance.  Doesn't matter how.
        /// </summary>
        private bool IsRepositoryAvailable
        {
            get
            {
                // Single-tenant deployments always count as available; only multitenant ones
                // consult the tenant.
                if (SessionDataModule.Context.Multitenant)
                {
                    Management.ITenant tenant = SessionDataModule.Context.GetCustomerForRequest();
                    // A tenant that is available but redirected still counts as unavailable, which
                    // yields the 503 response.
                    return ((tenant.IsAvailable) && (!tenant.IsRedirected));
                }

                return true;
            }
        }
        
        private static long GetSessionsVersion(HttpContext context)
        {
            // Returns -1 when the parameter is absent, but TryParse sets the value to 0 on
            // failure, so "abc" gives 0, not -1.
            long version = -1;

            string ageString = context.Request.QueryString["SessionsVersion"];
            if (!String.IsNullOrEmpty(ageString))
            {
                long.TryParse(ageString, out version);
            }

            return version;
        }

        private static Int32 GetSessionFileSize(HttpContext context)
        {
            Int32 size = 0;

            string ageString = context.Request.QueryString["FileSize"];
            if (!String.IsNullOrEmpty(ageString))
            {
                // Missing, unparsable and out-of-range values all give 0; for example
                // "99999999999" overflows Int32 and becomes 0.
                Int32.TryParse(ageString, out size);
            }
            return size;
        }

        private static Int32 GetStartOffset(HttpContext context)
        {
            Int32 start = 0;

            string startString = context.Request.QueryString["Start"];
            if (!String.IsNullOrEmpty(startString))
            {
                // Negative values are not filtered out: "Start=-5" returns -5.
                Int32.TryParse(startString, out start);
            }
            return start;
        }

        private static bool GetIsComplete(HttpContext context)
        {
            bool isComplete = false;

            string ageString = context.Request.QueryString["Complete"];
            if (!String.IsNullOrEmpty(ageString))
            {
                // bool.TryParse accepts only "true" or "false" (any case); "1" or "yes" fail and
                // give false.
                bool.TryParse(ageString, out isComplete);
            }

            return isComplete;
        }

        private static bool GetIsSessionComplete(HttpContext context)
        {
            bool isComplete = false;

            string ageString = context.Request.QueryString["SessionComplete"];
            if (!String.IsNullOrEmpty(ageString))
            {
                // Reads the SessionComplete key, separate from the Complete key read by
                // GetIsComplete.
                bool.TryParse(ageString, out isComplete);
            }

            return isComplete;
        }

        private RepositoryTransaction Transaction
        {
            get
            {
                // Created on first access and reused for every later access on this handler
                // instance.
                if (m_Transaction == null)
                {
                    // Reads the sender address from HttpContext.Current, not from a context
                    // parameter, so it must run on a thread with a current request.
                    string senderHostString = HttpContext.Current.Request.UserHostAddress;
                    IPAddress senderIpAddress = null;
                    if (!string.IsNullOrEmpty(senderHostString))
                    {
                        // On a parse failure TryParse sets the address to null, so the transaction
                        // starts with no sender address.
                        IPAddress.TryParse(senderHostString, out senderIpAddress);
                    }

                    // The first argument is always null here; only the sender address varies.
                    m_Transaction = Repository.StartTransaction(null, senderIpAddress);
                }

                return m_Transaction;
            }
        }
        private CentralRepository Repository
        {
            get { return m_Repository; }
        }

        /// <summary>
        /// Once the repository is not available, callers should be told... this just sends that message
        /// </summary>
        /// <remarks>Response code 503 (Service Unavailable) is the correct choice for returning planned maintenance.</remarks>
        /// <param name="context"></param>
        private void SendRepositoryNotAvailable(HttpContext context)
        {
            // Logged at Information level because maintenance is an expected state, not a fault.
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Repository is in maintenance, client request will not be processed.", "The caller will get an HTTP 503 (Unavailable) response.");
            // 503 tells clients the outage is temporary and they should retry later.
            ServerTools.SendResponse(context, HttpStatusCode.ServiceUnavailable, "Repository is not currently available, try again later");
        }
    }
}
