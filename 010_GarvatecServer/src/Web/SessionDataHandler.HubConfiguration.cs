/*
 * Serves the hub-facing HTTP endpoints of the session data handler. They read and replace an
 * add-in's hub configuration as XML, export and import its hub credentials as bytes, and describe
 * the hub's own state to clients. Each add-in handler follows one sequence: reject a missing
 * add-in name with 400, stop when the repository is unavailable, and reject unauthorized callers
 * with 401. It then looks up the loaded add-in and does its work while holding a lock on that
 * add-in object, turning lookup failures into 404 and processing failures into 500. The Put
 * handlers persist the changed configuration before asking the service to reload it, and
 * HubConfigurationGet merges context status, repository availability, expiration and any tenant
 * redirect into one XML reply.
 */
using System;
using System.Net;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Licensing;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Server.Data;
using Garvatec.Server.Management;
using Garvatec.Server.Management.Entity;
using Garvatec.Server.Messaging;
using Garvatec.Messaging;

namespace Garvatec.Server.Web
{
    /// <summary>
    /// Provides a mechanism to communicate with the Hub via HTTP GET and POST methods with JSON encoding.
    /// </summary>
    public partial class SessionDataHandler : IHttpHandler
    {
        /// <summary>
        /// Handles an HTTP Get to get the hub configuration of the specified add in
        /// </summary>
        private void AddInHubConfigurationGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // Validation runs cheapest first: the name check needs no repository, so a malformed
            // request gets 400 even while the repository is unavailable.
            if (String.IsNullOrEmpty(currentRequest.AddInName))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Add In Common Configuration Get request made without an Add In Name", "A request to get the hub configuration of an Add In but no name was provided.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  The name of the Add In must be provided to get its hub configuration.");
                return;
            }

            // SendRepositoryNotAvailable writes its own response; returning here keeps the lookup
            // below from touching m_Repository while IsRepositoryAvailable is false.
            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            // Authorization is checked after availability, so an unauthorized caller against an
            // unavailable repository gets the unavailable response rather than 401.
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Add In Hub Configuration Get Request", "A client made a request to get the hub configuration of an Add In but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be an authenticated client to access addin configuration.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Add In Hub Configuration Get", "A request has been made to get the current add in hub configuration from the repository.\r\nDetails:\r\n{0}", currentRequest);

            // Starts null so that a lookup that throws leaves it null; the block below is then
            // skipped, because the catch has already sent a 404.
            GlobalAddIn addIn = null;
            try
            {
                // A lookup that throws is reported as 404 Not Found, with the exception message
                // appended to the response text.
                addIn = m_Repository.AddInManager.GetLoadedAddIn(currentRequest.AddInName);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "No Add In found to get configuration", "While attempting to get the add in hub configuration an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  " + ex.Message);
            }

            // The work below runs only when the lookup produced an add-in.
            if (addIn != null)
            {
                try
                {
                    // Locking the add-in instance serializes this read against the Put handlers in
                    // this class, which lock the same object around their read-modify-write of the
                    // configuration.
                    lock (addIn)
                    {
                        // HubConfiguration holds the type of the add-in's hub settings (the Put
                        // handler passes it to XmlSerializer); an add-in that declares none has
                        // nothing to return, so the reply is 404 rather than an empty document.
                        if (addIn.AddInAttribute.HubConfiguration == null)
                        {
                            ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  The add in does not have any hub configuration");
                        }
                        else
                        {
                            // Takes the Hub object from a fresh GetConfiguration call and hands it
                            // to WriteXmlToResponse as the reply body.
                            WriteXmlToResponse(context, addIn.GetConfiguration().Hub);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while reading the configuration becomes a 500 whose body carries
                    // the exception message.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to get add in configuration", "While attempting to get the add in hub configuration an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                    ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  " + ex.Message);
                }
            }
        }


        /// <summary>
        /// Handles an HTTP Put to update the hub configuration of the specified add in
        /// </summary>
        private void AddInHubConfigurationPut(HttpContext context, SessionDataRequest currentRequest)
        {
            // Same precondition order as the Get handler: name, then repository, then
            // authorization, each ending the request with its own response.
            if (String.IsNullOrEmpty(currentRequest.AddInName))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Add In Hub Configuration Put request made without an Add In Name", "A request to update the hub configuration of an Add In but no name was provided.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  The name of the Add In must be provided to update its hub configuration.");
                return;
            }

            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Add In Hub Configuration Put Request", "A client made a request to update the hub configuration of an Add In but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be an authenticated client to access add in configuration.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Add In Hub Configuration Put", "A request has been made to update the current add in hub configuration in the repository.\r\nDetails:\r\n{0}", currentRequest);

            GlobalAddIn addIn = null;
            try
            {
                // Lookup failures are answered with 404 and the exception text just as in the Get
                // handler, and nothing is changed.
                addIn = m_Repository.AddInManager.GetLoadedAddIn(currentRequest.AddInName);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "No Add In found to update configuration", "While attempting to put the add in hub configuration an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  " + ex.Message);
            }

            if (addIn != null)
            {
                try
                {
                    lock (addIn)
                    {
                        // Without a declared hub configuration type there is nothing to
                        // deserialize the body into, so the request is rejected before the input
                        // stream is read.
                        if (addIn.AddInAttribute.HubConfiguration == null)
                        {
                            ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  The add in does not have any hub configuration");
                        }
                        else
                        {
                            // The whole configuration is fetched so that only its Hub part is
                            // replaced; the rest is passed back unchanged to UpdateConfiguration.
                            AddInConfiguration addInConfiguration = addIn.GetConfiguration();

                            // The request body is read as XML directly from the input stream, and
                            // the reader is disposed whether deserialization finishes or throws.
                            using (XmlTextReader textReader = new XmlTextReader(context.Request.InputStream))
                            {
                                // With DTDs prohibited the reader throws on any document type
                                // declaration, and with no resolver it fetches no external
                                // resources; such an exception lands in the catch below as a 500.
                                textReader.DtdProcessing = DtdProcessing.Prohibit;
                                textReader.XmlResolver = null;
                                // The serializer is built for the add-in's declared hub
                                // configuration type, so a body whose root element does not match
                                // that type throws before Hub is assigned and nothing is updated.
                                XmlSerializer serializer = new XmlSerializer(addIn.AddInAttribute.HubConfiguration);
                                addInConfiguration.Hub = serializer.Deserialize(textReader);
                            }

                            // Persisting comes before the reload notice so the service reloads the
                            // new values; if UpdateConfiguration throws, no reload is requested
                            // and the caller gets a 500.
                            addIn.UpdateConfiguration(addInConfiguration);
                            //Normally, when a regular user makes the changes through the UI this is also done.  But in this
                            //special/hidden case we're configuring it remotely so make sure the service handles it.
                            SessionDataModule.Context.NotifyServiceToReloadAddInConfiguration(addIn.Name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to update configuration", "While attempting to put the add in hub configuration an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                    ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles an HTTP Get to get the hub credentials of the specified add in
        /// </summary>
        private void AddInHubCredentialsGet(HttpContext context, SessionDataRequest currentRequest)
        {
            if (String.IsNullOrEmpty(currentRequest.AddInName))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Add In Common Credentials Get request made without an Add In Name", "A request to get the hub credentials of an Add In but no name was provided.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  The name of the Add In must be provided to get its hub credentials.");
                return;
            }

            // The public key is required because the credentials are exported for that key. This
            // check comes before the repository check, so both client mistakes are reported as 400
            // without touching the repository.
            if (string.IsNullOrEmpty(currentRequest.PublicKey))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Add In Common Credentials Get request made without a client public key", "A request to get the hub credentials of an Add In but no public key to encrypt with was provided.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A public key must be provided to get hub credentials.");
                return;
            }

            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Add In Hub Credentials Get Request", "A client made a request to get the hub credentials of an Add In but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be an authenticated client to access addin configuration.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Add In Hub Credentials Get", "A request has been made to get the current add in hub credentials from the repository.\r\nDetails:\r\n{0}", currentRequest);

            GlobalAddIn addIn = null;
            try
            {
                // Unlike the configuration handlers, a failed lookup here is logged as a warning,
                // and the 404 body uses a fixed message instead of the exception text.
                addIn = m_Repository.AddInManager.GetLoadedAddIn(currentRequest.AddInName);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Session", "No Add In found to get credentials", "While attempting to get the add in hub credentials an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  No Add In found to get credential");
            }

            if (addIn != null)
            {
                try
                {
                    lock (addIn)
                    {
                        // The export reads the configuration as currently stored, taken under the
                        // add-in lock so that a credentials Put from this class cannot interleave
                        // with it.
                        AddInConfiguration addInConfiguration = addIn.GetConfiguration();

                        //Prepare the binary export file
                        byte[] bytes = addInConfiguration.ExportHubCredentials(currentRequest.PublicKey);
                        //Write it to the outgoing response binary stream
                        HttpResponse response = context.Response;
                        // The exported credentials go out as a raw binary body with this content
                        // type, not through WriteXmlToResponse like the configuration replies.
                        response.ContentType = "binary/octet-stream";
                        response.BinaryWrite(bytes);
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to retrieve credentials", "While attempting to get the add in hub credentials an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                    ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles an HTTP Put to update the hub credentials of the specified add in
        /// </summary>
        private void AddInHubCredentialsPut(HttpContext context, SessionDataRequest currentRequest)
        {
            // Unlike the credentials Get, no public key is needed, because the body itself carries
            // the credential bytes to import.
            if (String.IsNullOrEmpty(currentRequest.AddInName))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Add In Hub Credentials Put request made without an Add In Name", "A request to update the hub credentials of an Add In but no name was provided.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  The name of the Add In must be provided to update its hub credentials.");
                return;
            }

            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Add In Hub Credentials Put Request", "A client made a request to update the hub credentials of an Add In but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be an authenticated client to access add in credentials.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Add In Hub Credentials Put", "A request has been made to update the current add in hub credentials in the repository.\r\nDetails:\r\n{0}", currentRequest);

            GlobalAddIn addIn = null;
            try
            {
                addIn = m_Repository.AddInManager.GetLoadedAddIn(currentRequest.AddInName);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Session", "No Add In found to update credentials", "While attempting to put the add in hub credentials an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                // As in the credentials Get, a failed lookup gets a warning log and a fixed 404
                // message.
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  No Add In found to update credentials");
            }

            if (addIn != null)
            {
                try
                {
                    lock (addIn)
                    {
                        // Fetched before the body is read so the imported credentials are applied
                        // to the existing configuration, which UpdateConfiguration then writes
                        // back as a whole.
                        AddInConfiguration addInConfiguration = addIn.GetConfiguration();

                        //Read data into the binary config
                        byte[] bytes = context.Request.BinaryRead(context.Request.ContentLength);

                        //Import the credentials into the config file
                        addInConfiguration.ImportHubCredentials(bytes);

                        // The body is read as exactly ContentLength bytes and passed to
                        // ImportHubCredentials; if that throws, this update and the reload notice
                        // are skipped and the caller gets a 500.
                        addIn.UpdateConfiguration(addInConfiguration);
                        //Normally, when a regular user makes the changes through the UI this is also done.  But in this
                        //special/hidden case we're configuring it remotely so make sure the service handles it.
                        SessionDataModule.Context.NotifyServiceToReloadAddInConfiguration(addIn.Name);
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to update credentials", "While attempting to put the add in hub credentials an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                    ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles an HTTP Get to get the hub configuration for the server
        /// </summary>
        private void HubConfigurationGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // Unlike the add-in handlers, this one checks no name or authorization and never
            // returns early; its answer is carried in the status field of the XML.
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Hub Configuration Get", "A request has been made to get the current hub configuration from the repository.\r\nDetails:\r\n{0}", currentRequest);

            //Generate data file
            HubConfigurationXml xml = new HubConfigurationXml();
            // Starts from the status held by the shared context; the steps below can only replace
            // it with Inert or Disabled.
            xml.status = SessionDataModule.Context.Status;
            // Fixed protocol version string reported by this handler on every call.
            xml.protocolVersion = "1.2";
            xml.publicKey = SessionDataModule.Context.PublicKey;

            //This is required for backwards compatibility with Analyst, but is unused now so we can just return something
            //and it will be ignored.
            xml.timeToLive = 3600;

            //Determine if we have a redirect requested
            xml.redirectRequested = false;

            //Evaluate repository-specific conditions; otherwise we'll use the inherited "available" status
            if (xml.status == HubStatusXml.Available)
            {
                // The repository check runs only when the context reports Available, so an
                // existing non-available status is never overwritten with Inert.
                try
                {
                    //Determine if the repository is inert
                    if (!IsRepositoryAvailable)
                    {
                        // Inert still allows the live stream block below, since only Disabled
                        // suppresses it.
                        xml.status = HubStatusXml.Inert;
                    }
                }
                catch (Exception ex)
                {
                    //This code block is specific to repository availability, so we shouldn't get in this position for the multi-tenant hubs which have their license
                    //confirmed seperately elsewhere.  But that said, if we do get an exception, we have to return, and marking it as inert seems the least bad way to go.
                    xml.status = HubStatusXml.Inert;
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Unable to check if repository for request is available, will assume it's not.", "While checking the repository's administrative maintenance status an exception was thrown.  We'll assume it couldn't be mounted and is not available.\r\nMessage: {0}", ex.Message);
                }
            }

            //Now check license for disable/restrict conditions; if we didn't identify any, we'll just use the above status (which may be disable or restrict, or available)

            //Get the settings object appropriate for this context (multi- or single-tenant license check)
            DateTimeOffset? expirationDate = null;
            Tenant customer;

            // Multi-tenant hubs take expiration and redirect data from the tenant tied to this
            // request; single-tenant hubs take expiration from the server license and never set a
            // redirect.
            if (SessionDataModule.MultiTennant)
            {
                //This is a multi-tenant hub, check the license for this customer
                customer = SessionDataModule.Context.GetCustomerForRequest() as Tenant;
                // Unlike the single-tenant branch, the tenant's expiration is used without any
                // check on whether the license is marked as expiring.
                expirationDate = customer.ServiceExpirationDt;

                //If we have a redirect, set it up
                xml.redirectRequested = customer.IsRedirected;
                if (customer.IsRedirected)
                {
                    RepositoryRedirect redirect = customer.Redirect;
                    // Which fields follow depends on the flag just copied: only the customer name
                    // when it is true, otherwise the host name and the optional SSL, port and base
                    // directory values.
                    xml.redirectUseGarvatecSds = redirect.UseGarvatecSds;
                    xml.redirectUseGarvatecSdsSpecified = true; //We ALWAYS have to send a value due to the idiosyncracies of XML serialization here.
                    if (redirect.UseGarvatecSds)
                    {
                        xml.redirectCustomerName = redirect.CustomerName;
                    }
                    else
                    {
                        xml.redirectHostName = redirect.HostName;
                        // XmlSerializer writes a value-type member only when its matching
                        // Specified field is true. SSL and port are therefore emitted only when
                        // the redirect has them, and unset ones are left out rather than sent as
                        // false or zero.
                        if (redirect.UseSsl.HasValue)
                        {
                            xml.redirectUseSsl = redirect.UseSsl.Value;
                            xml.redirectUseSslSpecified = true;
                        }
                        if (redirect.Port.HasValue)
                        {
                            xml.redirectPort = redirect.Port.Value;
                            xml.redirectPortSpecified = true;
                        }
                        // A blank or whitespace-only base directory is left unset rather than
                        // sent.
                        if (!string.IsNullOrWhiteSpace(redirect.ApplicationBaseDirectory))
                        {
                            xml.redirectApplicationBaseDirectory = redirect.ApplicationBaseDirectory;
                        }
                    }
                }
            }
            else
            {
                //This is a single-tenant hub, check the license for the server
                ApplicationFeatureLicense license = ServerContext.LicenseKey;
                // With no license, the expiration is set to the current time, so expirationDt is
                // still reported and the comparison below can mark the hub Disabled.
                if (license == null)
                {
                    //not sure how this could happen, but hey, let's go ahead and cover the scenario
                    expirationDate = DateTimeOffset.Now;
                }
                else if (license.IsExpiring)
                {
                    // Only an expiring license reports a date; a non-expiring one leaves
                    // expirationDate null, so the status is kept and no expirationDt is written.
                    expirationDate = license.ExpirationDt;
                }
            }

            // Example: an expiration one day in the past sets expirationDt and then Disabled; one
            // day in the future sets expirationDt but keeps the earlier status.
            if (expirationDate != null)
            {
                //Set the result in the xml
                xml.expirationDt = DataConverter.ToDateTimeOffsetXml(expirationDate.Value);

                // The comparison is strict and overrides whatever status the earlier steps
                // produced, including Inert.
                if (expirationDate.Value < DateTimeOffset.Now)
                {
                    xml.status = HubStatusXml.Disabled;
                }
            }

            // A Disabled hub gets no live stream settings, so clients of an expired hub are not
            // given agent or client ports.
            if (xml.status != HubStatusXml.Disabled)
            {
                //We're good if we get here, proceed to send back values
                LiveStreamConfiguration liveStreamConfig = SessionDataModule.Context.Configuration.LiveStream;
                // When live streaming is off, liveStream stays unset; when it is on, the ports and
                // SSL flag are copied from the context configuration.
                if (liveStreamConfig.Enabled)
                {
                    xml.liveStream = new LiveStreamServerXml(){agentPort = liveStreamConfig.AgentPort, clientPort = liveStreamConfig.ClientPort, useSsl = liveStreamConfig.UseSsl};
                }
            }

            //Return the data
            WriteXmlToResponse(context, xml);
        }
    }
}
