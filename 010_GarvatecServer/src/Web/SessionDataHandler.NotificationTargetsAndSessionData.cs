/*
 * Serves the session-data part of the web handler's HTTP API: notification target put and list, a
 * client host's requested sessions, session headers, and download, upload and removal of session
 * data files. Each method runs its guards in a fixed order. On the first guard that fails, it
 * sends a status through ServerTools.SendResponse and returns. Reads finish by passing an XML
 * object to WriteXmlToResponse or by streaming a file with TransmitFile. Uploads are read into
 * memory and handed to Repository.MergeTempSessionData with the shared Transaction. The two
 * notification target endpoints still check availability and authorization, but every path through
 * them ends in an error status, 501 for callers who pass.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using Garvatec.Analyst.Data;
using Garvatec.Server.Data;
using Log = Garvatec.Monitor.Log;
using LogWriteMode = Garvatec.Monitor.LogWriteMode;

namespace Garvatec.Server.Web
{
    public partial class SessionDataHandler : IHttpHandler
    {
        /// <summary>
        /// Handle a notification target API put
        /// </summary>
        private void NotificationTargetPut(HttpContext context, SessionDataRequest currentRequest)
        {
            // The content type is checked before availability or authorization, so a non-XML body
            // gets 400 even when the repository is down or the caller is unauthorized. The
            // comparison ignores case, so "Text/XML" passes.
            if (!context.Request.ContentType.Equals("text/xml", StringComparison.OrdinalIgnoreCase))
            {
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  The input document must be text/xml.");
                return;
            }

            //If our repository isn't available right now, we can't take additional data or write data.
            if (IsRepositoryAvailable == false)
            {
                // Returning here keeps the later steps from reaching a repository that cannot be
                // used.
                SendRepositoryNotAvailable(context);
                return;
            }

            // Authorization is checked only after the availability check, so while the repository
            // is unavailable every caller gets the unavailable response rather than 401.
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Rule Put Request", "A client made a request to add or update a notification rule but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to set a notification rule.");
                return;
            }
            // An authorized caller still reaches this point, because the request body is never
            // read or stored. The reply is 501 Not Implemented, even though its text begins "Bad
            // Request".
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request", "A request has been made to add or update a notification target on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handle a notification target API get
        /// </summary>
        private void NotificationTargetsListGet(HttpContext context, SessionDataRequest currentRequest)
        {
            //If our repository isn't available right now, we can't take additional data or write data.
            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            //auth
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Notification Targets List Get", "A client made a request to list the notification targets but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to list notification targets.");
                return;
            }
            // As with the put, passing every check only leads to a logged warning and a 501
            // response; no targets are ever listed.
            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Obsolete Notification Rules Request", "A request has been made to get the list of notification targets on behalf of a client repository which is no longer supported.\r\nDetails:\r\n{0}", currentRequest);
            ServerTools.SendResponse(context, HttpStatusCode.NotImplemented, "Bad Request.  Notification rules can no longer be accessed remotely.");
        }

        /// <summary>
        /// Handle a requested sessions list API GET
        /// </summary>
        private void RequestedSessionsListGet(HttpContext context, SessionDataRequest currentRequest)
        {
            // The client host Id is the only key for the lookup below, so an empty Guid is
            // rejected with 400 before the repository's availability is even consulted.
            if (currentRequest.ClientHostId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Requested Sessions Request made without Client Host Id", "A session data request was made to get the requested sessions for a client host but no client host Id was provided.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A client host Id must be provided to get a list of requested sessions.");
                return;
            }

            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Requested Sessions List Get", "A request has been made by a client to get their requested sessions.\r\nDetails:\r\n{0}", currentRequest);

            // GetRequestedSessions fills this through its out parameter, and the result goes to
            // WriteXmlToResponse unchanged.
            SessionsListXml requestedSessions;
            Repository.GetRequestedSessions(currentRequest.ClientHostId, out requestedSessions);
            WriteXmlToResponse(context, requestedSessions);
        }

        /// <summary>
        /// Runs its checks in this order: repository Id, session Id, availability, that the client
        /// repository exists (404), authorization (401), and only then reads the summary. For
        /// example, a request with a repository Id but an empty session Id gets 400 before the
        /// repository is touched.
        /// </summary>
        private void SessionHeaderGet(HttpContext context, SessionDataRequest currentRequest)
        {
            if (currentRequest.RepositoryId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Session Header Get request made without Repository Id", "A request to get session header was made without a repository id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A repository Id must be provided to get session headers.");
                return;
            }

            if (currentRequest.SessionId == Guid.Empty)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Session Header Get request made without Session Id", "A request to get session header was made without a session id.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  A session Id must be provided to get session headers.");
                return;
            }

            if (!IsRepositoryAvailable)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            // The existence check comes before authorization, so an unknown repository Id yields
            // 404 even for a caller who would not be authorized.
            if (!Repository.ClientRepositoryExists(currentRequest.RepositoryId))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Session Header Get request made with a Repository Id that doesn't exist", "A request to get session header for a client repository was made for a repository Id that doesn't exist in the repository.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "Not found:  No repository could be found with the id " + currentRequest.RepositoryId);
                return;
            }

            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Session Header Get Request", "A client made a request to get the session header for a repository but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be the authenticated repository to get the session header for the repository.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Header Get", "A request has been made to get the session header from the repository.\r\nDetails:\r\n{0}", currentRequest);

            // The summary is looked up by session Id alone; the repository Id serves only the
            // existence and authorization checks above.
            SessionXml session = Repository.GetSessionSummary(currentRequest.SessionId);
            WriteXmlToResponse(context, session);
        }

        /// <summary>
        /// Handle a session data API request for a GET.
        /// </summary>
        private void SessionDataGet(HttpContext context, SessionDataRequest currentRequest)
        {
            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            // Unlike the header request, there is no check that a repository Id or session Id is
            // present. An empty or unknown session simply ends in the 404 below.
            if (!IsRequestAuthorized(context, currentRequest, true))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Unauthorized Session Data Get Request", "A client made a request to get session data for a repository but is not authorized.  The caller will get an HTTP Status 401 (Unauthorized) status code.\r\nDetails:\r\n{0}", currentRequest);
                ServerTools.SendResponse(context, HttpStatusCode.Unauthorized, "Unauthorized: You must be authenticated to retrieve session data from the repository.");
                return;
            }

            // Both values stay null unless the lookup below finds a file, so any path that skips
            // or fails the lookup falls through to the 404 response.
            String sessionFilePath = null;
            String fileContentType = null;

            try
            {
                // Only requests without a client host Id are served from the session store. When a
                // client host Id is set, nothing in this block assigns the path, and the request
                // ends as 404.
                if (currentRequest.ClientHostId == Guid.Empty)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Data Get", "A request has been made to get the data for session {0}.\r\nDetails:\r\n{1}", currentRequest.SessionId, currentRequest);

                    // With no FileId, the session's file is looked up by session Id alone; with a
                    // FileId, that specific file of the session is requested.
                    string foundPath = currentRequest.FileId == null? Repository.GetSessionFileNamePath(currentRequest.SessionId) : Repository.GetSessionFileNamePath(currentRequest.SessionId, currentRequest.FileId.Value);

                    sessionFilePath = foundPath;
                    // The file must exist on disk before a cache is chosen, so a stale path
                    // recorded for the session never reaches a cache.
                    if ((sessionFilePath != null) && File.Exists(sessionFilePath))
                    {
                        FileCache fileCache = null;

                        // The compression setting picks both the response MIME type and the cache
                        // that produces the file to send. For example, GZip gives
                        // "application/gzip" and GZipFileCache, and ZipFile gives
                        // "application/zipfile" and ZippedFileCache.
                        switch (currentRequest.Compression)
                        {
                            case ContentCompression.None:
                                fileContentType = "application/octet-stream";
                                // Uncompressed requests use FileCache only for the session's main
                                // file. With a FileId, the cache stays null and the repository
                                // path is sent as it is.
                                if (currentRequest.FileId == null)
                                {
                                    fileCache = SessionDataModule.FileCache;
                                }
                                break;
                            case ContentCompression.GZip:
                                fileContentType = "application/gzip";
                                fileCache = SessionDataModule.GZipFileCache;
                                break;
                            case ContentCompression.ZipFile:
                                fileContentType = "application/zipfile";
                                fileCache = SessionDataModule.ZippedFileCache;
                                break;
                            default:
                                // An unrecognised compression value throws here. The catch below
                                // logs it without rethrowing, and the response is then decided by
                                // the existence check after it.
                                throw new ArgumentOutOfRangeException("currentRequest");

                        }

                        // If there's a file cache defined use it - otherwise, just use the original path
                        sessionFilePath = fileCache == null ? sessionFilePath : fileCache[sessionFilePath];
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception from the lookup or a cache is logged at Information level in
                // queued mode and not rethrown. The response is then decided by the check below.
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Session Data File Not Found", "A client requested the session data file, but it could not be found in the database indicating we never had the data requested.\r\nDetails:\r\n{0}", currentRequest);
            }

            // This second check covers the path returned by a cache as well as the null case. A
            // lookup that found nothing and a lookup that threw both end up here with 404.
            if ((sessionFilePath == null) || (!File.Exists(sessionFilePath)))
            {
                ServerTools.SendResponse(context, HttpStatusCode.NotFound, "File Not Found.  The session does not exist or the session file is not available.");
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Sending Session Data", "The session file {0} is being streamed to the client as a result of a session data request.\r\nDetails:\r\n{1}", sessionFilePath, currentRequest);
            
            // The content type must be set before TransmitFile, which writes the file to the
            // response without loading it into managed memory.
            context.Response.ContentType = fileContentType;
            context.Response.TransmitFile(sessionFilePath);
        }

        /// <summary>
        /// Handle a session data API request for a POST.
        /// </summary>
        private void SessionDataPost(HttpContext context, SessionDataRequest currentRequest)
        {
            // Uploads are accepted only on behalf of a client host. A missing host Id gets 403
            // Forbidden before availability is checked.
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

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Data Post", "A request has been made to post data for a session to the server.  Posts are used to incrementally upload data.\r\nDetails:\r\n{0}", currentRequest);

            try
            {
                string contentType = context.Request.ContentType;
                
                // The type is compared in lower case, so "Application/GZip" is accepted. The
                // original casing is what MergeTempSessionData receives. Any other type throws
                // InvalidDataException, which the matching catch turns into 400 with the type in
                // the message.
                switch (contentType.ToLowerInvariant())
                {
                    case ("application/octet-stream"): // A raw binary file.
                    case ("application/zipfile"): // A zip file
                    case ("application/gzip"): // A gzip file
                        //allow this
                        break;
                    default:
                        throw new InvalidDataException(String.Format("The file is not a recognized content type: {0}", contentType));
                }

                // The buffer is sized from the declared ContentLength, so the whole chunk is held
                // in memory before it is merged.
                byte[] requestBytes = new byte[context.Request.ContentLength];
                context.Request.InputStream.Read(requestBytes, 0, requestBytes.Length);

                // Size, offset and the two completion flags come from the request through these
                // helpers, not from currentRequest. Together they tell the repository where this
                // chunk belongs and whether the file and the session are finished.
                int fileSize = GetSessionFileSize(context);
                Int32 startOffset = GetStartOffset(context);
                bool isComplete = GetIsComplete(context);
                bool isSessionComplete = GetIsSessionComplete(context);

                // The stream only wraps the buffer already read, and it is disposed once the merge
                // returns.
                using(var sessionDataStream = new MemoryStream(requestBytes))
                {
                    // The merge receives the host, session and optional file Ids, the SHA1 hash
                    // carried by the request, and the shared Transaction.
                    Repository.MergeTempSessionData(currentRequest.ClientHostId, currentRequest.SessionId, currentRequest.FileId, contentType, sessionDataStream, fileSize, startOffset, currentRequest.SHA1Hash, isComplete, isSessionComplete, Transaction);
                }
            }
            catch (GarvatecServerException serverException)
            {
                // Server exceptions are treated as a problem with the request, so the caller gets
                // 400 with the exception message, while the log records the exception type.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, serverException, "Loupe.Server.Session", "Failed to process session data because of " + serverException.GetType() + " exception.", "While attempting to write a session data file to disk during a POST operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", serverException.Message, currentRequest);
                 
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  " + serverException.Message);
            }
            catch (InvalidDataException iex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, iex, "Loupe.Server.Session", "Session Data Uploaded was Invalid", "While attempting to write a session data file to disk during a POST operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", iex.Message, currentRequest);
                // Invalid data, including an unsupported content type, is reported to the caller
                // with its message and 400.
                ServerTools.SendResponse(context, HttpStatusCode.BadRequest, "Bad Request.  " + iex.Message);
            }
            catch (IOException ioEx)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ioEx, "Loupe.Server.Session", "Failed to write session data file to disk", "While attempting to write a session data file to disk during a POST operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ioEx.Message, currentRequest);
                // IO failures while writing get 500, and the exception's message is kept out of
                // the response text.
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A File IO exception prevented writing the entire file to disk.");
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Failed to process session data file", "While attempting to write a session data file to disk during a POST operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                // Every other exception is logged and answered with a generic 500. These catch
                // clauses are tried top to bottom, so this general one must stay last.
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
            }
        }

        /// <summary>
        /// Removes any temporary data held for a session's upload through a client host. The FileId
        /// is passed through as given, possibly null. Its guards match the upload: host Id first
        /// (403), then availability.
        /// </summary>
        private void SessionDataDelete(HttpContext context, SessionDataRequest currentRequest)
        {
            if (currentRequest.ClientHostId == Guid.Empty)
            {
                ServerTools.SendResponse(context, HttpStatusCode.Forbidden, "Forbidden.  Deleting a session file can't be done to the session store directly, it must be done through a client directory.");
                return;
            }

            if (IsRepositoryAvailable == false)
            {
                SendRepositoryNotAvailable(context);
                return;
            }

            try
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Session", "Processing Session Data Delete",
                    "A request has been made by a client to remove any temporary session data for a sesion, typically due to a client-side retry of sending the session data.\r\nDetails:\r\n{0}",
                    currentRequest);

              // This delete targets only the temporary upload data for the host and session, not a
              // session file already in the store.
              Repository.RemoveTempSessionDataFile(currentRequest.ClientHostId, currentRequest.SessionId, currentRequest.FileId);
            }
            catch (IOException ioEx)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ioEx, "Loupe.Server.Session", "Failed to remove session data file", "While attempting to remove a session data file from disk during a DELETE operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ioEx.Message, currentRequest);
                // An IO failure while removing gets 500 without the exception message in the
                // response.
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A File IO exception prevented removing the file from disk.");
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Failed to remove session data file", "While attempting to remove a session data file from disk during a DELETE operation an exception was thrown:\r\n{0}\r\nDetails:\r\n{1}", ex.Message, currentRequest);
                // Any other failure is logged in queued mode and answered with a generic 500,
                // matching the upload's general case.
                ServerTools.SendResponse(context, HttpStatusCode.InternalServerError, "Internal Server Error.  A general exception prevented the request from completing.");
            }
        }
    }
}
