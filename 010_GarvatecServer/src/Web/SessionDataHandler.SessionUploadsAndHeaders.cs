using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;


namespace Garvatec.Server.Web
{
    /// <summary>
    /// Handler for session data requests, which include stuff like uploading sessions, getting sessions, getting session fragments, etc.
    /// </summary>
    public partial class SessionDataHandler : IHttpHandler
    {
        /// <summary>
        /// Handler for ProcessRequest - processes an HTTP request to store a session file on our server.
        /// 
        /// We don't serialize a session here because one individual session may take a long time to deserialize.  We accept a request to save a
        /// session file as of a version and immediately return the new version.  The session will still be available in the download queue.
        /// </summary>
        /// <param name="context">The HttpRequest object that contains the session to be uploaded</param>
        /// <param name="currentRequest">The descriptor of the request being processed</param>
        private void SessionDataPut(HttpContext context, SessionDataRequest currentRequest)
        {
            // Session files are only accepted through a client directory, so an empty ClientHostId
            // means the request targets the session store directly and is refused with 403 instead
            // of 400.
            if (currentRequest.ClientHostId == Guid.Empty)
            {
                ServerTools.SendResponse(context, HttpStatusCode.Forbidden, "Forbidden.  Writing a new session file can't be done to the session store directly, it must be done through a client directory.");
                return;
            }

            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Data Put", "A request has been made to put data for a session to the server.  Puts are used to overwrite all of the data for a session in one call.\r\nDetails:\r\n{0}", currentRequest);

            try
            {
                string contentType = context.Request.ContentType;
                // Only the content type is checked, not the bytes. The string is lowercased, so
                // matching ignores case, but parameters such as "; charset=" make the type fail to
                // match. A missing ContentType throws and is reported as a 500 by the general
                // catch.
                switch(contentType.ToLowerInvariant())
                {
                    case "application/octet-stream":
                    case "application/zipfile":
                    case "application/gzip":
                        break;
                    default:
                        throw new InvalidDataException(string.Format("The file is not a recognized content type: {0}", contentType));
                }

                //read the session data from the HTTP request
                byte[] sessionBytes = ReadRequestContent(context);

                //Set our flag to indicate if the session is complete
                bool isComplete = GetIsSessionComplete(context);

                //create a memory stream the repository can use to read the data.
                using (MemoryStream sessionStream = new MemoryStream(sessionBytes))
                {
                    //merge the session data into the repository
                    Repository.MergeTempSessionData(currentRequest.ClientHostId, currentRequest.SessionId,
                        currentRequest.FileId, context.Request.ContentType, sessionStream, sessionBytes.Length, 0, currentRequest.SHA1Hash, true, isComplete, Transaction);    
                }

                context.Response.StatusCode = (int)HttpStatusCode.Created;
                context.Response.StatusDescription = string.Format("Created.  A new session file {0} bytes long was stored on the server.", sessionBytes.Length);
            }
            catch (GarvatecServerException serverException)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, serverException, "Loupe.Server.Session", "Failed to process session data because " + serverException.Message, "While attempting to write a session data file to disk during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", serverException.Message, currentRequest);
                // In this PUT handler a GarvatecServerException is reported as 400. The header PUT
                // reports the same exception as 500.
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  " + serverException.Message);
            }
            catch (InvalidDataException idEx)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, idEx, "Loupe.Server.Session", "Session Data Uploaded was Invalid", "While attempting to write a session data file to disk during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", idEx.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  " + idEx.Message);
            }
            catch (IOException ioEx)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ioEx, "Loupe.Server.Session", "Failed to write session data file to disk", "While attempting to write a session data file to disk during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ioEx.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A File IO exception prevented writing the entire file to disk.");
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Failed to process session data file", "While attempting to write a session data file to disk during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
            }
        }

        /// <summary>
        /// Reads the entire body of the HTTP request as it was actually received.
        /// </summary>
        private static byte[] ReadRequestContent(HttpContext context)
        {
            using (MemoryStream contentStream = new MemoryStream())
            {
                // The request body is buffered fully into memory so its exact length is known and
                // the data can be re-read from a seekable stream. Memory use grows with the upload
                // size.
                context.Request.InputStream.CopyTo(contentStream);
                return contentStream.ToArray();
            }
        }

        /// <summary>
        /// Handler for HTTP GET to provide a list of session files for a session.
        /// </summary>
        /// <param name="context">The HttpRequest object that contains the session to be uploaded</param>
        /// <param name="currentRequest">The descriptor of the request being processed</param>
        private void SessionFilesListGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // An empty SessionId has no files to list, so it is rejected with 400 before the
            // repository is touched.
            if (currentRequest.SessionId == Guid.Empty)
            {
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  No session ID was provided to get the files list for.");
                return;
            }

            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Files List get", "A request has been made to get the list of session fragment files on the server for a session id.\r\nDetails:\r\n{0}", currentRequest);

            try
            {
                SessionFilesListXml sessionFilesList;

                //retrieve the files list and return it
                Repository.GetSessionFiles(currentRequest.SessionId, out sessionFilesList);

                WriteXmlToResponse(context, sessionFilesList);
            }
            catch (Exception ex)
            {
                // Any failure while listing files is logged and returned as a 500. The caller gets
                // no partial list.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Failed to process session data file", "While attempting to write a session data file to disk during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
            }
        }

        /// <summary>
        /// Handler for HTTP GET to provide a list of session summaries for a repository.
        /// </summary>
        /// <param name="context">The HttpRequest object that contains the session to be uploaded</param>
        /// <param name="currentRequest">The descriptor of the request being processed</param>
        private void SessionHeadersGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // The session headers list is scoped to a client repository, so an empty RepositoryId
            // is a 400, and it is logged as a warning to help trace misbehaving clients.
            if (currentRequest.RepositoryId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Session Headers Get request made without Repository Id", "A request to get session headers was made without a repository id.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A repository Id must be provided to get session headers.");
                return;
            }

            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            // Authorization is checked only after the repository availability check. An
            // unavailable repository therefore answers the same way whether or not the caller is
            // authorized.
            if(IsRequestAuthorized(context, currentRequest, true) == false)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Session Headers Get Request", "A client made a request to get the session headers for a repository but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to get the session headers for the repository.");
                return;
            }

            // If the client repository doesn't exist, the response is 404 rather than an empty
            // list, so callers can tell "unknown repository" apart from "no sessions".
            if(Repository.ClientRepositoryExists(currentRequest.RepositoryId) == false)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Session Headers Get request made with a Repository Id that doesn't exist", "A request to get session headers for a client repository was made for a repository Id that doesn't exist in the repository.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not found:  No repository could be found with the id " + currentRequest.RepositoryId);
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Headers Get", "A request has been made to get the session headers from the repository.\r\nDetails:\r\n{0}", currentRequest);

            //Get the Version to retrieve from - if a specific version was passed use that, but otherwise use the latest version known at the time of the request
            long sessionsVersion = GetSessionsVersion(context);

            SessionsListXml sessionList;

            // The summaries are read for the version taken from the request, or for the latest
            // version if none was given. This lets a client ask only for changes since a version
            // it already has.
            Repository.GetSessionSummaries(sessionsVersion, true, out sessionList);

            WriteXmlToResponse(context, sessionList);
        }

        /// <summary>
        /// Handler for HTTP PUT to add a summary (header) document to the repository.
        /// </summary>
        /// <param name="context">The HttpRequest object that contains the session to be uploaded</param>
        /// <param name="currentRequest">The descriptor of the request being processed</param>
        private void SessionHeaderPut(HttpContext context, SessionDataRequest currentRequest)
        {
            if (currentRequest.ClientHostId == Guid.Empty)
            {
                ServerTools.SendResponse(context, HttpStatusCode.Forbidden, "Forbidden.  Writing a new session header can't be done to the session store directly, it must be done through a client directory.");
                return;
            }

            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Header Put", "A request has been made to put session summary (headers) into the repository.\r\nDetails:\r\n{0}", currentRequest);

            try
            {
                //This is a request to Save a Session fragment file - These include IndexUpdate and Xml document versions, which we automatically determine

                bool isXmlDocument = !context.Request.ContentType.Contains("xml") == false;

                if(isXmlDocument == false)
                {
                    //This is a binary document
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Header Document as Binary HDR", "We believe the session summary document being written is our proprietary binary IndexUpdate format based on its content type of '{0}'\r\nDetails:\r\n{1}", context.Request.ContentType, currentRequest);

                    //we have to read the contents from the input stream because the input stream doesn't necessarily support
                    // seek so it can't be used to create an IndexUpdate instant directly.
                    byte[] sessionBytes = ReadRequestContent(context);
                    IndexUpdate sessionIndexUpdate;

                    using (MemoryStream memoryStream = new MemoryStream(sessionBytes))
                    {
                        // IndexUpdate is built from a byte array rather than the input stream,
                        // because the request stream may not support seeking.
                        sessionIndexUpdate = new IndexUpdate(memoryStream.ToArray());
                    }

                    if (sessionIndexUpdate.IsValid == false)
                    {
                        throw new InvalidDataException("The binary data provided isn't a valid session header file.");
                    }

                    // The header inside the binary must be for the session named by the request.
                    // Without this check a client could save a header under one session id while
                    // uploading another session's data.
                    if (sessionIndexUpdate.SessionHeader.Id != currentRequest.SessionId)
                    {
                        throw new InvalidDataException("The binary data is not for the same session as the session data request.");
                    }

                    Repository.SaveSession(currentRequest.ClientHostId, sessionIndexUpdate.SessionHeader, false, Transaction);
                }
                else
                {
                    //It's an xml document
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Summary Document as Xml", "We believe the session summary document being written is an Xml document based on its content type of '{0}'\r\nDetails:\r\n{1}", context.Request.ContentType, currentRequest);

                    SessionXml sessionSummary;

                    using (StreamReader sr = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    using(XmlTextReader xtr = new XmlTextReader(sr))
                    {
                        // DTDs are prohibited and the resolver is cleared so an uploaded document
                        // cannot pull in external entities or expand entity definitions.
                        xtr.DtdProcessing = DtdProcessing.Prohibit;
                        xtr.XmlResolver = null;
                        XmlSerializer serializer = new XmlSerializer(typeof(SessionXml));
                        // An "as" cast gives null instead of throwing when the root deserializes
                        // to another type. The null check that follows turns that case into a 400.
                        sessionSummary = serializer.Deserialize(xtr) as SessionXml;
                    }

                    if(sessionSummary == null)
                    {
                        throw new InvalidDataException("No session Xml document could be deserialized from the input stream.");
                    }
                    
                    bool isComplete = sessionSummary.sessionDetail != null && sessionSummary.sessionDetail.isComplete;
                    // An explicit isComplete on the summary overrides the detail flag. The detail
                    // flag is only used when isCompleteSpecified is false, and a missing
                    // sessionDetail counts as incomplete.
                    isComplete = sessionSummary.isCompleteSpecified ? sessionSummary.isComplete : isComplete;

                    Repository.SaveSession(currentRequest.ClientHostId, sessionSummary, isComplete, Transaction);
                }

                context.Response.StatusCode = (int)HttpStatusCode.Created;
                // The size reported is the Content-Length header, not a count of bytes actually
                // read. It can differ from what was parsed.
                context.Response.StatusDescription = string.Format("Created.  A new session header {0} bytes long was stored on the server.", context.Request.ContentLength);
            }
            catch (GarvatecServerException serverException)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, serverException, "Loupe.Server.Session", "Failed to process session header put because " + serverException.Message, "While attempting to write a ession header to the database during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", serverException.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  " + serverException.Message);
            }
            catch (InvalidDataException idEx)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, idEx, "Loupe.Server.Session", "Session header Uploaded was Invalid", "While attempting to write a session header to the database during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", idEx.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  " + idEx.Message);
            }
            catch (IOException ioEx)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ioEx, "Loupe.Server.Session", "Failed to write session header to disk", "While attempting to write a session header to the database during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ioEx.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A File IO exception prevented writing the entire file to disk.");
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Failed to process session header put", "While attempting to write a session header to the database during a PUT operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
            }
        }

        /// <summary>
        /// Handler for HTTP GET to provide the current SessionsVersion.
        /// </summary>
        /// <param name="context">The HttpRequest object that contains the session to be uploaded</param>
        /// <param name="currentRequest">The descriptor of the request being processed</param>
        private void SessionsVersionGet(HttpContext context, SessionDataRequest currentRequest)
        {
            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            //Return the current Session Version
            long sessionsVersion = Repository.GetSessionsVersion();

            //return the version as the only field
            SessionsListXml sessionsVersionXml = new SessionsListXml();
            // Only version is set. The list carries no sessions and is used only to carry the
            // version number.
            sessionsVersionXml.version = sessionsVersion;

            WriteXmlToResponse(context, sessionsVersionXml);
        }

        /// <summary>
        /// Handler for HTTP PUT to set the SessionsVersion of a client repository (only the specific repository - not the whole repository).
        /// </summary>
        /// <param name="context">The HttpRequest object that contains the session to be uploaded</param>
        /// <param name="currentRequest">The descriptor of the request being processed</param>
        private void SessionsVersionPut(HttpContext context, SessionDataRequest currentRequest)
        {
            if (currentRequest.RepositoryId == Guid.Empty)
            {
                // Setting the version only applies to one client repository, so an empty
                // RepositoryId is refused with 403.
                ServerTools.SendResponse(context, HttpStatusCode.Forbidden, "Forbidden.  Setting the sessions version is only supported for a specific repository.");
                return;
            }

            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            // The content type must equal "text/xml", ignoring case. Variants such as
            // "application/xml", or a value with a charset parameter, are rejected.
            if (context.Request.ContentType.Equals("text/xml", StringComparison.OrdinalIgnoreCase) == false)
            {
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  The input document must be text/xml.");
                return;
            }

            if(IsRequestAuthorized(context, currentRequest, true) == false)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Sessions Version Put Request", "A client made a request to update the sessions version for a repository but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);

                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to set a sessions version for the repository.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Sessions Versions Put", "A request has been made to put the sessions versions in the repository on behalf of a client repository.\r\nDetails:\r\n{0}", currentRequest);

            // This reader has no try/catch. A malformed document or a repository failure escapes
            // this method uncaught, and no success status is set here.
            using(XmlTextReader sessionsVersionsReader = new XmlTextReader(context.Request.InputStream))
            {
                sessionsVersionsReader.DtdProcessing = DtdProcessing.Prohibit;
                sessionsVersionsReader.XmlResolver = null;

                Guid repositoryId = currentRequest.RepositoryId;

                XmlSerializer serializer = new XmlSerializer(typeof(SessionsListXml));
                // If the root element doesn't deserialize as SessionsListXml, the result is null,
                // and that null is passed on to the repository unchecked.
                SessionsListXml versionsXml = serializer.Deserialize(sessionsVersionsReader) as SessionsListXml;

                Repository.SaveRepositorySessionsVersion(repositoryId, versionsXml);
            }
        }
    }
}
