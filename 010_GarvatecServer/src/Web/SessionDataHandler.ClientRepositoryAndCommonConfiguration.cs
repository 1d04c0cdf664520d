/*
 * Handles HTTP requests that read, store or delete a client repository definition and that read or
 * replace an add-in's common configuration. Each result or failure goes back through
 * ServerTools.SendResponse or WriteXmlToResponse. Every handler checks in the same order: it
 * validates the identifier on the SessionDataRequest, confirms IsRepositoryAvailable, requires
 * IsRequestAuthorized with true as its third argument, and only then touches stored data. Get and
 * Delete also check that the client repository exists, before the availability check. Exceptions
 * thrown inside each try block are logged in queued mode and turned into an HTTP status. The
 * add-in handlers lock the GlobalAddIn instance while reading or replacing its configuration.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Xml;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Server.Data;

namespace Garvatec.Server.Web
{
    /// <summary>
    /// Receives all incoming sessions from clients
    /// </summary>
    public partial class SessionDataHandler : IHttpHandler
    {
        /// <summary>
        /// Processes a request for current and previous Client Repository definitions.
        /// </summary>
        /// <remarks>Client repository information is returned using the ClientRepositoryXml serializable class.</remarks>
        /// <param name="context">The web context.</param>
        /// <param name="currentRequest">A SessionDataRequest instance with the current request information.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ClientRepositoryGet(HttpContext context, SessionDataRequest currentRequest)
        {

            //- process a request for a previous (or the current) definition of a client repository
            if (currentRequest.RepositoryId.Equals(Guid.Empty))
            {
                // Guid.Empty is refused before any lookup, so nothing in the repository is touched
                // and the caller gets 400.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Client Repository Get request made without Repository Id", "A request to get the definition of a client repository was made without a repository id.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A repository Id must be provided to get a repository definition.");
                return;
            }

            // The existence check runs before the availability and authorization checks, so an
            // unknown id gets 404 without IsRequestAuthorized being consulted.
            if (!Repository.ClientRepositoryExists(currentRequest.RepositoryId))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Client Repository Get request made with a Repository Id that doesn't exist", "A request to get the definition of a client repository was made for a repository Id that doesn't exist in the repository.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not found:  No repository could be found with the id " + currentRequest.RepositoryId);
                return;
            }

            // SendRepositoryNotAvailable writes the whole response, so this method only has to
            // return.
            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }            

            //make sure we're authorized
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // Authorization is the last check, so a caller reaching this 401 has already
                // passed the id and existence checks.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Client Repository Get Request", "A client made a request to get a repository definition but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to access the details for your repository.");
                return;
            }

            // Logged at Verbose, while the Delete and Put paths log at Information.
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Client Repository Get Request", "A request has been made by a repository to get the current definition for their repository.\r\nDetails:\r\n{0}", currentRequest);

            try
            {
                //attempt to get the repository definition.
                ClientRepositoryXml clientRepositoryXml;
                // GetClientRepository fills the out parameter. ClientRepositoryPut calls it the
                // same way after storing, so both methods return the same document shape.
                Repository.GetClientRepository(currentRequest.RepositoryId, out clientRepositoryXml);

                // A failure while serializing into the response also falls into the catch below
                // and becomes a 500.
                WriteXmlToResponse(context, clientRepositoryXml);
            }
            catch (Exception caughtException)
            {
                // The exception object is attached to the log entry, and only its Message goes
                // into the text alongside the request details.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, caughtException, "Loupe.Server.Session", "Failed to process client repository get", "While attempting to get a client repository from the database an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", caughtException.Message, currentRequest);

                // The response text stays generic; the exception message is kept only in the log.
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
                return;
            }
        }

        /// <summary>
        /// Processes a request to delete a client repository definition.
        /// </summary>
        /// <param name="context">The web context.</param>
        /// <param name="currentRequest">A SessionDataRequest instance with the current request information.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ClientRepositoryDelete(HttpContext context, SessionDataRequest currentRequest)
        {
            //process a request to delete a client repository
            if (currentRequest.RepositoryId.Equals(Guid.Empty))
            {
                // The same empty-id rule as the Get handler: nothing is looked up and the caller
                // gets 400.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Client Repository Delete request made without Repository Id", "A request to delete a client repository was made without a repository id.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A repository Id must be provided to delete a client repository.");
                return;
            }

            if (!Repository.ClientRepositoryExists(currentRequest.RepositoryId))
            {
                // Deleting an id that is not stored is answered with 404, not treated as already
                // done.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Client Repository Delete request made with a Repository Id that doesn't exist", "A request to delete a client repository was made for a repository Id that doesn't exist in the repository.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not found:  No repository could be found with the id " + currentRequest.RepositoryId);
                return;
            }

            if (!IsRepositoryAvailable)
            {
                // Returns after the not-available response, before any authorization check or
                // removal.
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // A 401 here means the id exists but the caller may not remove it.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Client Repository Delete Request", "A client made a request to delete a client repository but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to delete a client repository from the repository.");
                return;
            }

            // Logged at Information, above the Verbose level used for reads.
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Processing Client Repository Delete Request", "A request has been made to delete a client repository.\r\nDetails:\r\n{0}", currentRequest);

            // On success no body is written, so the caller gets only the status code.
            try
            {
                //attempt to delete the repository definition.
                Repository.RemoveClientRepository(currentRequest.RepositoryId);
                
                //don't return anything, we'll just have the result code.
            }
            catch (Exception caughtException)
            {
                // The request details are logged with the exception; the caller only learns that
                // the delete failed.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, caughtException, "Loupe.Server.Session", "Failed to process client repository delete", "While attempting to delete a client repository an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", caughtException.Message, currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
                return;
            }
        }

        /// <summary>
        /// Processes a request to add or update a client repository definition.
        /// </summary>
        /// <param name="context">The web context.</param>
        /// <param name="currentRequest">A SessionDataRequest instance with the current request information.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ClientRepositoryPut(HttpContext context, SessionDataRequest currentRequest)
        {
            // The verb is read once and put into every log message, because this handler serves
            // both adding and updating.
            string httpMethod = context.Request.HttpMethod;

            //process a request to add or update a client repository
            if (currentRequest.RepositoryId.Equals(Guid.Empty))
            {
                // Put has no existence check, because an unknown id is added rather than refused.
                // The empty id is still rejected.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Client Repository Put request made without Repository Id", "A request to {0} a client repository was made without a repository id.\r\nDetails:\r\n{1}", httpMethod, currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A repository Id must be provided to delete a client repository.");
                return;
            }

            if (!IsRepositoryAvailable)
            {
                // Nothing has been read from the body yet, so the upload is left unread when the
                // repository is not available.
                SendRepositoryNotAvailable(context);
                return;
            }            

            //make sure we're authorized
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // The body is not read before authorization passes, so an unauthorized upload is
                // never deserialized.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Client Repository Put Request", "A client made a {0} request to add or update a client repository but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{1}", httpMethod, currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be authenticated to add or update a client repository in the repository.");
                return;
            }

            // The log records which verb arrived, taken from httpMethod.
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Processing Client Repository Put Request", "A {0} request has been made to add or update a client repository.\r\nDetails:\r\n{1}", httpMethod, currentRequest);

            // Declared outside the try so the same variable first holds the uploaded document and
            // then the stored record read back.
            ClientRepositoryXml clientRepositoryXml;
            try
            {
                //attempt to add or update the client repository
                using (TextReader inputStream = new StreamReader(context.Request.InputStream, System.Text.Encoding.UTF8))
                {
                    // The StreamReader decodes the body as UTF-8 before the XML reader sees it,
                    // whatever encoding the document declares.
                    using (XmlTextReader inputStreamXml = new XmlTextReader(inputStream))
                    {
                        // With DTDs prohibited, a body with a document type declaration makes
                        // deserialization throw. That exception is not InvalidDataException, so it
                        // ends in the general catch as a 500.
                        inputStreamXml.DtdProcessing = DtdProcessing.Prohibit;

                        //a new instance each time through here - definitely potentially too many instances.
                        System.Xml.Serialization.XmlSerializer clientRepositoryXmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ClientRepositoryXml));

                        // The as cast gives null instead of throwing when the result is not a
                        // ClientRepositoryXml. Malformed XML makes Deserialize throw
                        // InvalidOperationException, which is answered with 500, not 400.
                        clientRepositoryXml = clientRepositoryXmlSerializer.Deserialize(inputStreamXml) as ClientRepositoryXml;
                     }
                }

                //makes sure we actually loaded something
                if (clientRepositoryXml == null)
                {
                    // InvalidDataException is the one exception type this method maps to 400, and
                    // its message is echoed to the caller.
                    throw new InvalidDataException("No session Xml document could be deserialized from the input stream.");
                }

                // The request was authorized for its own repository id only, so a document for any
                // other repository is refused as bad data rather than stored under that id.
                if (new Guid(clientRepositoryXml.id) != currentRequest.RepositoryId)
                {
                    // The parsed Guid values are compared, not the text, so an id in upper case
                    // still matches the request's id. Text that is not a GUID makes new Guid throw
                    // FormatException, and a null id throws ArgumentNullException; both reach the
                    // general catch as 500.
                    throw new InvalidDataException("The repository id in the document does not match the repository id of the request.");
                }

                // Storing happens only after both checks pass, so a mismatched document never
                // reaches AddOrUpdateClientRepository.
                Repository.AddOrUpdateClientRepository(clientRepositoryXml);

                //fill out our clientRepositoryXml to return with the same data we'd return from ClientRepositoryGet()
                Repository.GetClientRepository(currentRequest.RepositoryId, out clientRepositoryXml);

                // The response carries the record as the repository now holds it, not the uploaded
                // document.
                WriteXmlToResponse(context, clientRepositoryXml);
            }
            catch (InvalidDataException invalidDataException)
            {
                // Logged at Error even though the fault lies in the uploaded data.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, invalidDataException, "Loupe.Server.Session", "Client Repository upload was invalid", "While attempting to add or update a client repository to the database during a {0} operation an exception was thrown:\r\n{1}\r\nDetails:\r\n{2}", httpMethod, invalidDataException.Message, currentRequest);

                // The caller sees "Bad Request.  " followed by the exception text, for example the
                // repository id mismatch message.
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  " + invalidDataException.Message);
                return;
            }
            catch (Exception caughtException)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, caughtException, "Loupe.Server.Session", "Failed to process client repository update", "While attempting to add or update a client repository to the database during a {0} operation an exception was thrown:\r\n{1}\r\nDetails:\r\n{2}", httpMethod, caughtException.Message, currentRequest);

                // Any other failure, including a store or read-back error after a successful
                // upload, gets this generic 500 text.
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
                return;
            }
        }

        /// <summary>
        /// Processes a request to get the common configuration of an Add In.
        /// </summary>
        /// <param name="context">The web context.</param>
        /// <param name="currentRequest">A SessionDataRequest instance with the current request information.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AddInCommonConfigurationGet(HttpContext context, SessionDataRequest currentRequest)
        {
            //process a request for a previous or the current configuration
            if (String.IsNullOrEmpty(currentRequest.AddInName))
            {
                // IsNullOrEmpty refuses both a missing and an empty add-in name with 400.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Add In Common Configuration Get request made without an Add In Name", "A request to get the commmon configuration of an Add In but no name was provided.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  The name of the Add In must be provided to get its common configuration.");
                return;
            }

            if (!IsRepositoryAvailable)
            {
                // Checked after the name, so a request with no name gets 400 even when the
                // repository is not available.
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                // Refused before the add-in is looked up, so an unauthorized caller cannot tell
                // whether the add-in is loaded.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Add In Common Configuration Get Request", "A client made a request to get the common configuration of an Add In but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be an authenticated client to access add in configuration.");
                return;
            }

            // Logged at Verbose, like the client repository Get.
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Add In Common Configuration Get", "A request has been made to get the current add in common configuration from the repository.\r\nDetails:\r\n{0}", currentRequest);
            // Starts as null so that a failed lookup leaves it null and the block below is
            // skipped.
            GlobalAddIn addIn = null;
            try
            {
                // The add-in is resolved through m_Repository, while the client repository
                // handlers call Repository.
                addIn = m_Repository.AddInManager.GetLoadedAddIn(currentRequest.AddInName);
            }
            catch (Exception caughtException)
            {
                // Any exception from the lookup is treated as the add-in not being found and
                // logged at Warning, not Error.
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, caughtException, "Loupe.Server.Session", "No Add In found to get configuration", "While attempting to get the add in common configuration an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", caughtException.Message, currentRequest);

                // No return follows. The method goes on, but addIn is still null, so the next
                // block is skipped and this 404 is the whole answer.
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  No Add In found to get configuration");
            }
            // Only a successful lookup reaches the configuration read.
            if (addIn != null)
            {
                // Exceptions from the read or from writing the response are caught here,
                // separately from the lookup failures above.
                try
                {
                    //Lock the addIn to get the configuration
                    lock (addIn)
                    {
                        // CommonConfiguration holds the type of the add-in's common configuration.
                        // Null means the add-in declares none, and the caller gets 404 rather than
                        // an empty document.
                        if (addIn.AddInAttribute.CommonConfiguration == null)
                        {
                            ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  The add in does not have any common configuration");
                            return;
                        }
                        // The response is written while the lock is held, so
                        // AddInCommonConfigurationPut, which locks the same add-in, cannot replace
                        // the configuration halfway through.
                        WriteXmlToResponse(context, addIn.GetConfiguration().Common);
                    }
                }
                catch (Exception caughtException)
                {
                    // This failure is logged at Error because the add-in was found but its
                    // configuration could not be read or sent.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, caughtException, "Loupe.Server.Session", "Unable to get addin common configuration", "While attempting to get the add in common configuration an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", caughtException.Message, currentRequest);

                    // Unlike the client repository handlers, this response includes the exception
                    // message.
                    ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  " + caughtException.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// Processes a request to update the common configuration of an Add In.
        /// </summary>
        /// <param name="context">The web context.</param>
        /// <param name="currentRequest">A SessionDataRequest instance with the current request information.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AddInCommonConfigurationPut(HttpContext context, SessionDataRequest currentRequest)
        {
            //process a request to update the current configuration
            if (String.IsNullOrEmpty(currentRequest.AddInName))
            {
                // The same name rule as the Get handler: a missing or empty name gets 400.
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Add In Common Configuration Put request made without an Add In Name", "A request to update the commmon configuration of an Add In but no name was provided.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  The name of the Add In must be provided to update its common configuration.");
                return;
            }

            if (!IsRepositoryAvailable)
            {
                // Returns before the body is read.
                SendRepositoryNotAvailable(context);
                return;
            }

            //make sure we're authorized
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Add In Common Configuration Put Request", "A client made a request to update the common configuration of an Add In but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);

                // The body is read only after authorization passes.
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be an authenticated client to access add in configuration.");
                return;
            }

            // Logged at Verbose, even though this path replaces stored configuration.
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Add In Common Configuration Put", "A request has been made to update the current add in common configuration from the repository.\r\nDetails:\r\n{0}", currentRequest);
            // Starts as null so that a failed lookup skips the update block.
            GlobalAddIn addIn = null;
            try
            {
                // GetLoadedAddIn finds the add-in by the name from the request, as in the Get
                // handler.
                addIn = m_Repository.AddInManager.GetLoadedAddIn(currentRequest.AddInName);
            }
            catch (Exception caughtException)
            {
                // A lookup exception is logged at Warning and answered as not found.
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, caughtException, "Loupe.Server.Session", "No Add In found to put configuration", "While attempting to put the add in common configuration an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", caughtException.Message, currentRequest);

                // As in the Get handler, there is no return. The null addIn skips the update, so
                // this 404 is the only response.
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  No Add In found to put configuration");
            }
            if (addIn != null)
            {
                // This try covers reading the body, deserializing it and UpdateConfiguration.
                try
                {
                    //Lock the addIn to put the configuration
                    lock (addIn)
                    {
                        // The declared type is needed below to build the serializer, so without it
                        // the body cannot be read and the caller gets 404.
                        if (addIn.AddInAttribute.CommonConfiguration == null)
                        {
                            ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not Found.  The add in does not have any common configuration");
                            return;
                        }
                        //Get the configuration from the addIn so that we get our propper deserialized common config object.
                        AddInConfiguration configuration = addIn.GetConfiguration();
                        // This reader works on the raw input stream with no StreamReader, so the
                        // encoding comes from the document itself instead of being fixed to UTF-8.
                        using (XmlTextReader inputStreamXml = new XmlTextReader(context.Request.InputStream))
                        {
                            // A body carrying a DTD fails here, and the catch turns that into a
                            // 500 that includes the message.
                            inputStreamXml.DtdProcessing = DtdProcessing.Prohibit;

                            // The serializer is built from the add-in's declared type, so the body
                            // must be a document of exactly that type.
                            var configSerializer = new System.Xml.Serialization.XmlSerializer(addIn.AddInAttribute.CommonConfiguration);

                            // Only Common is replaced; the other parts returned by
                            // GetConfiguration are kept and passed back unchanged.
                            configuration.Common = configSerializer.Deserialize(inputStreamXml);
                        }
                        // If deserialization throws, this call is not reached and the add-in keeps
                        // its previous configuration. On success no body is written, so the caller
                        // gets only the status code.
                        addIn.UpdateConfiguration(configuration);
                    }
                }
                catch (Exception caughtException)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, caughtException, "Loupe.Server.Session", "Unable to put common addin configuration", "While attempting to put the add in common configuration an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", caughtException.Message, currentRequest);

                    // Malformed or wrongly typed XML also lands here, so a bad upload is answered
                    // with 500 plus the exception message, not 400.
                    ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  " + caughtException.Message);
                    return;
                }
            }
        }
    }
}
