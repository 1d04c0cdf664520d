/*
 * Adapts a HubRequest, which the listener has already read in full, to ASP.NET's worker request
 * contract and records what ASP.NET sends back. SiteHost creates one per request, passes it to
 * HttpRuntime.ProcessRequest and waits on Done. ASP.NET calls the Get overrides to read the
 * method, paths, headers and body, and the Send overrides to fill in the status, headers and body
 * buffer. EndOfRequest sets Done, after which Response returns the HubResponse with the buffered
 * body attached. The base class is given a writer that discards output, so the response reaches
 * the caller only through these overrides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Garvatec.Server.Host
{
    /// <summary>
    /// Hands one <see cref="HubRequest"/> to ASP.NET, with its method, headers and body, and gathers the response.
    /// </summary>
    internal class HubWorkerRequest : SimpleWorkerRequest
    {
        /// <summary>
        /// The request this instance serves; every Get override reads from it and none changes it.
        /// </summary>
        private readonly HubRequest m_Request;
        private readonly HubResponse m_Response = new HubResponse();
        /// <summary>
        /// Collects the body from every SendResponse call in call order; Response copies it out.
        /// </summary>
        private readonly MemoryStream m_Body = new MemoryStream();
        /// <summary>
        /// Starts unset and is set only by EndOfRequest, so a wait on Done ends when ASP.NET
        /// finishes the request.
        /// </summary>
        private readonly ManualResetEvent m_Done = new ManualResetEvent(false);

        /// <summary>
        /// Creates the worker request of a received request.
        /// </summary>
        public HubWorkerRequest(HubRequest request)
            : base(request.Page, request.Query, TextWriter.Null)
        {
            m_Request = request;
        }

        /// <summary>
        /// Set once ASP.NET has ended the request.
        /// </summary>
        public WaitHandle Done
        {
            get { return m_Done; }
        }

        /// <summary>
        /// The response gathered so far.
        /// </summary>
        public HubResponse Response
        {
            get
            {
                // Copies the buffered bytes into the response on each read, so a read before Done
                // is set gives only what has been sent so far.
                m_Response.Body = m_Body.ToArray();
                return m_Response;
            }
        }

        // The whole path is the file path: the simple request would take all after the first folder as path info.

        /// <inheritdoc />
        public override string GetUriPath()
        {
            // Page has no leading slash, so a Page of reports/list.aspx gives /reports/list.aspx.
            return "/" + m_Request.Page;
        }

        /// <inheritdoc />
        public override string GetFilePath()
        {
            return GetUriPath();
        }

        /// <inheritdoc />
        public override string GetPathInfo()
        {
            // Empty because the whole path is taken as the file path.
            return string.Empty;
        }

        /// <inheritdoc />
        public override string GetFilePathTranslated()
        {
            return Path.Combine(HttpRuntime.AppDomainAppPath, m_Request.Page);
        }

        /// <inheritdoc />
        public override string GetRawUrl()
        {
            // An empty or null query yields the bare path, so no lone question mark is added.
            return string.IsNullOrEmpty(m_Request.Query) ? GetUriPath() : GetUriPath() + "?" + m_Request.Query;
        }

        /// <inheritdoc />
        public override string GetHttpVerbName()
        {
            return m_Request.Method;
        }

        /// <inheritdoc />
        public override string GetHttpVersion()
        {
            return m_Request.Protocol;
        }

        /// <inheritdoc />
        public override string GetRemoteAddress()
        {
            return m_Request.RemoteAddress;
        }

        /// <inheritdoc />
        public override int GetRemotePort()
        {
            return m_Request.RemotePort;
        }

        /// <inheritdoc />
        public override string GetLocalAddress()
        {
            return m_Request.LocalAddress;
        }

        /// <inheritdoc />
        public override int GetLocalPort()
        {
            return m_Request.LocalPort;
        }

        /// <inheritdoc />
        public override string GetKnownRequestHeader(int index)
        {
            // Maps ASP.NET's index of a known header to its name and looks that name up among the
            // received headers.
            return FindHeader(GetKnownRequestHeaderName(index));
        }

        /// <inheritdoc />
        public override string GetUnknownRequestHeader(string name)
        {
            return FindHeader(name);
        }

        /// <inheritdoc />
        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> unknown = new List<string[]>();
            foreach (KeyValuePair<string, string> header in m_Request.Headers)
            {
                // A negative index means ASP.NET has no slot for this header name, so only such
                // headers are reported here; known ones are read through GetKnownRequestHeader.
                if (GetKnownRequestHeaderIndex(header.Key) < 0)
                {
                    unknown.Add(new[] { header.Key, header.Value });
                }
            }
            return unknown.ToArray();
        }

        /// <inheritdoc />
        public override byte[] GetPreloadedEntityBody()
        {
            return m_Request.Body;
        }

        /// <inheritdoc />
        public override int GetPreloadedEntityBodyLength()
        {
            // A missing body counts as zero bytes.
            return (m_Request.Body == null) ? 0 : m_Request.Body.Length;
        }

        /// <inheritdoc />
        public override int GetTotalEntityBodyLength()
        {
            // The preloaded body is the whole body, so the total equals its length.
            return GetPreloadedEntityBodyLength();
        }

        /// <inheritdoc />
        public override bool IsEntireEntityBodyIsPreloaded()
        {
            return true;
        }

        /// <inheritdoc />
        public override int ReadEntityBody(byte[] buffer, int size)
        {
            // The whole body was preloaded, so there is never more to read.
            return 0;
        }

        /// <inheritdoc />
        public override void SendStatus(int statusCode, string statusDescription)
        {
            m_Response.Status = statusCode;
            m_Response.StatusDescription = statusDescription;
        }

        /// <inheritdoc />
        public override void SendKnownResponseHeader(int index, string value)
        {
            // Headers are kept in the order they are sent; a header sent twice appears twice.
            m_Response.Headers.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value));
        }

        /// <inheritdoc />
        public override void SendUnknownResponseHeader(string name, string value)
        {
            m_Response.Headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <inheritdoc />
        public override void SendResponseFromMemory(byte[] data, int length)
        {
            m_Body.Write(data, 0, length);
        }

        /// <inheritdoc />
        public override void SendResponseFromMemory(IntPtr data, int length)
        {
            byte[] copy = new byte[length];
            // Unmanaged memory is copied into a managed array first because the stream only writes
            // from byte arrays.
            Marshal.Copy(data, copy, 0, length);
            m_Body.Write(copy, 0, length);
        }

        /// <inheritdoc />
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                // Only the requested range of the file is sent: reading starts at offset and asks
                // for length bytes, and only the bytes actually read are appended.
                file.Position = offset;
                byte[] buffer = new byte[length];
                int read = file.Read(buffer, 0, buffer.Length);
                m_Body.Write(buffer, 0, read);
            }
        }

        /// <inheritdoc />
        public override void FlushResponse(bool finalFlush)
        {
        }

        /// <inheritdoc />
        public override void EndOfRequest()
        {
            m_Done.Set();
        }

        /// <summary>
        /// Returns the value of the first received header whose name matches without regard to
        /// case, or null when none matches.
        /// </summary>
        private string FindHeader(string name)
        {
            foreach (KeyValuePair<string, string> header in m_Request.Headers)
            {
                if (string.Equals(header.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return header.Value;
                }
            }
            return null;
        }
    }
}
