/*
 * Lets an HttpContext run in memory without a web server. The request side returns the method,
 * path, query, content type and body passed to the constructor. The response side records
 * SendStatus and appends every response write to a memory stream, and HandlerChannel reads
 * StatusCode and ResponseBody after flushing the context.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// One HTTP exchange held in memory: the request a client sends to the hub's handler, and the status and body
    /// the handler answers with.
    /// </summary>
    internal sealed class HandlerWorkerRequest : SimpleWorkerRequest
    {
        private readonly string m_Method;
        private readonly string m_Path;
        private readonly string m_Query;
        private readonly string m_ContentType;
        private readonly byte[] m_Body;
        private readonly MemoryStream m_Response = new MemoryStream();

        /// <summary>
        /// The base gets "/" as the virtual root, the temp folder as its physical path and a null
        /// writer, because the overrides below capture all output.
        /// </summary>
        public HandlerWorkerRequest(string method, string path, string query, string contentType, byte[] body)
            : base("/", Path.GetTempPath(), path.TrimStart('/'), query, TextWriter.Null)
        {
            m_Method = method;
            m_Path = path;
            // A null query becomes empty, so GetQueryString never returns null and GetRawUrl can
            // test its length.
            m_Query = query ?? string.Empty;
            m_ContentType = contentType;
            m_Body = body ?? new byte[0];
            // Stays 200 unless the handler calls SendStatus, so a response with no explicit status
            // reads as success.
            StatusCode = 200;
        }

        public int StatusCode { get; private set; }

        public string StatusDescription { get; private set; }

        public byte[] ResponseBody
        {
            get { return m_Response.ToArray(); }
        }

        public string ResponseText
        {
            get { return Encoding.UTF8.GetString(ResponseBody); }
        }

        public override string GetHttpVerbName()
        {
            return m_Method;
        }

        public override string GetUriPath()
        {
            return m_Path;
        }

        public override string GetQueryString()
        {
            return m_Query;
        }

        public override string GetRawUrl()
        {
            // Path "/HUB/x" with query "a=1" gives "/HUB/x?a=1"; HandlerChannel computes the
            // request's signature hash from this string.
            return (m_Query.Length == 0) ? m_Path : m_Path + "?" + m_Query;
        }

        public override string GetRemoteAddress()
        {
            // The address is fixed at loopback; HandlerChannel parses it to start the repository
            // transaction.
            return "127.0.0.1";
        }

        /// <summary>
        /// Only content type and content length are answered; every other known header reads as
        /// null.
        /// </summary>
        public override string GetKnownRequestHeader(int index)
        {
            switch (index)
            {
                case HeaderContentType:
                    return m_ContentType;
                case HeaderContentLength:
                    return m_Body.Length.ToString();
            }

            return null;
        }

        public override byte[] GetPreloadedEntityBody()
        {
            return m_Body;
        }

        public override int GetPreloadedEntityBodyLength()
        {
            return m_Body.Length;
        }

        public override int GetTotalEntityBodyLength()
        {
            return m_Body.Length;
        }

        /// <summary>
        /// The whole body is reported as preloaded, so it is read only through
        /// GetPreloadedEntityBody and never from a stream.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded()
        {
            return true;
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            StatusCode = statusCode;
            StatusDescription = statusDescription;
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            m_Response.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            byte[] content = File.ReadAllBytes(filename);
            // A negative length means the rest of the file from offset, so a 10-byte file with
            // offset 4 and length -1 writes 6 bytes.
            m_Response.Write(content, (int)offset, (length < 0) ? content.Length - (int)offset : (int)length);
        }
    }
}
