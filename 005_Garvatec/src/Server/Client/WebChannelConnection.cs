/*
 * Carries one request's HTTP exchanges with the Hub. CreateRequest builds each request: it
 * resolves the url through the Hub connection, sets the timeouts, turns off redirects and adds the
 * Hub's headers and then any extra ones. GetResponse and the upload's write step send every
 * WebException through TranslateException. That turns 401 and 403 into
 * WebChannelAuthorizationException and 404 into WebChannelFileNotFoundException, and lets anything
 * else through unchanged. The download and upload methods then copy the response body into memory
 * or a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Carries one request's exchanges with the Hub over HTTP.
    /// </summary>
    internal class WebChannelConnection : IWebChannelConnection
    {
        /// <summary>
        /// The timeout used when a request asks for the default one. The Hub allows itself ten minutes
        /// for long requests, so the client waits at least as long.
        /// </summary>
        private const int DefaultTimeout = 11 * 60 * 1000;

        private readonly HubConnection m_Hub;
        private readonly bool m_SendCredentials;
        /// <summary>
        /// May be null. It is handed to the Hub connection with the credentials flag when each
        /// request's headers are added.
        /// </summary>
        private readonly string m_SharedSecret;

        /// <summary>
        /// Create a connection for one request.
        /// </summary>
        /// <param name="hub">The Hub connection that supplies the url and credentials.</param>
        /// <param name="sendCredentials">True to send the Hub connection's credentials.</param>
        /// <param name="sharedSecret">A shared secret to authenticate with instead, or null.</param>
        public WebChannelConnection(HubConnection hub, bool sendCredentials, string sharedSecret)
        {
            m_Hub = hub;
            m_SendCredentials = sendCredentials;
            m_SharedSecret = sharedSecret;
        }

        /// <inheritdoc/>
        public byte[] DownloadData(string relativeUrl, int timeout)
        {
            // Passes no extra headers, so only the Hub connection's headers go out.
            return DownloadData(relativeUrl, null, timeout);
        }

        /// <inheritdoc/>
        public byte[] DownloadData(string relativeUrl, IList<NameValuePair<string>> additionalHeaders, int timeout)
        {
            HttpWebRequest request = CreateRequest(relativeUrl, "GET", additionalHeaders, timeout);
            using (HttpWebResponse response = GetResponse(request))
            using (Stream responseStream = response.GetResponseStream())
            using (MemoryStream data = new MemoryStream())
            {
                // Buffers the whole body in memory before returning it.
                responseStream.CopyTo(data);
                return data.ToArray();
            }
        }

        /// <inheritdoc/>
        public void DownloadFile(string relativeUrl, string destinationFileName, int timeout)
        {
            // The file is opened only after GetResponse succeeds, so a refused or failed request
            // creates no file; FileMode.Create overwrites an existing one.
            HttpWebRequest request = CreateRequest(relativeUrl, "GET", null, timeout);
            using (HttpWebResponse response = GetResponse(request))
            using (Stream responseStream = response.GetResponseStream())
            using (FileStream file = new FileStream(destinationFileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                responseStream.CopyTo(file);
            }
        }

        /// <inheritdoc/>
        public byte[] UploadData(string relativeUrl, string method, string contentType, byte[] data, IList<NameValuePair<string>> additionalHeaders, int timeout)
        {
            HttpWebRequest request = CreateRequest(relativeUrl, method, additionalHeaders, timeout);
            request.ContentType = contentType;
            // A null body is sent as an empty one with ContentLength 0.
            byte[] body = data ?? new byte[0];
            request.ContentLength = body.Length;

            // Failures while writing the body are translated the same way as failures on the
            // response.
            try
            {
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(body, 0, body.Length);
                }
            }
            catch (WebException ex)
            {
                throw TranslateException(request, ex);
            }

            using (HttpWebResponse response = GetResponse(request))
            using (Stream responseStream = response.GetResponseStream())
            using (MemoryStream result = new MemoryStream())
            {
                responseStream.CopyTo(result);
                return result.ToArray();
            }
        }

        private HttpWebRequest CreateRequest(string relativeUrl, string method, IList<NameValuePair<string>> additionalHeaders, int timeout)
        {
            Uri uri = m_Hub.ResolveUri(relativeUrl);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            // A negative timeout picks the default. For example, -1 gives 11 * 60 * 1000 = 660000
            // ms, while 0 or a positive value is used as given.
            request.Timeout = (timeout < 0) ? DefaultTimeout : timeout;
            // Reading and writing the body get the same limit, so a stalled transfer is bounded
            // too, not only the wait for the response.
            request.ReadWriteTimeout = request.Timeout;
            request.AllowAutoRedirect = false;

            // The Hub connection's headers go first, so an additional header with the same name
            // replaces its value.
            m_Hub.AddRequestHeaders(request, m_SendCredentials, m_SharedSecret);

            if (additionalHeaders != null)
            {
                foreach (NameValuePair<string> header in additionalHeaders)
                {
                    // The indexer sets the header, so if a name appears twice in the list the
                    // later value wins.
                    request.Headers[header.Name] = header.Value;
                }
            }

            return request;
        }

        private static HttpWebResponse GetResponse(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                throw TranslateException(request, ex);
            }
        }

        /// <summary>
        /// Turns the answers the callers act on into the channel's own exceptions; anything else stays a
        /// WebException, which the Hub connection may retry.
        /// </summary>
        private static Exception TranslateException(HttpWebRequest request, WebException ex)
        {
            HttpWebResponse response = ex.Response as HttpWebResponse;
            // Timeouts, connection failures and answers without an HTTP response are returned
            // unchanged.
            if ((ex.Status != WebExceptionStatus.ProtocolError) || (response == null))
            {
                return ex;
            }

            // The message reads, for example, "GET <uri> was answered 404 (Not Found).".
            string message = string.Format("{0} {1} was answered {2} ({3}).", request.Method, request.RequestUri, (int)response.StatusCode, response.StatusDescription);
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden:
                    // The response is closed because the new exception replaces the WebException
                    // as what callers see. In the default case the response stays with the
                    // WebException that is returned.
                    response.Close();
                    return new WebChannelAuthorizationException(message, ex);
                case HttpStatusCode.NotFound:
                    response.Close();
                    return new WebChannelFileNotFoundException(message, request.RequestUri, ex);
                default:
                    return ex;
            }
        }
    }
}
