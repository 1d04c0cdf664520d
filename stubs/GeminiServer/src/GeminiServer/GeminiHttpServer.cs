// Stand-in Gemini server: answers the Gemini REST API from a GeminiStore over HTTP on the loopback address.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Solvalix.Foundation.Commons.Extensions;
using Solvalix.Gemini.Commons.Entity;

namespace GeminiServer
{
    /// <summary>
    /// Serves "http://127.0.0.1:{port}/api/..." with basic authentication and JSON bodies. A POST
    /// carrying X-HTTP-Method-Override is served as the method the header names. Requests are
    /// served one at a time, in the order they arrive.
    /// </summary>
    public sealed class GeminiHttpServer : IDisposable
    {
        private const string MethodOverrideHeader = "X-HTTP-Method-Override";

        private readonly GeminiStore m_Store;
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly bool m_RefusePutAndDelete;
        private Thread m_Thread;

        /// <summary>
        /// A server for the store on the port. With refusePutAndDelete the PUT and DELETE verbs
        /// are answered with 405, as by a proxy that blocks them, so only tunnelled requests get
        /// through.
        /// </summary>
        public GeminiHttpServer(GeminiStore store, int port, bool refusePutAndDelete)
        {
            m_Store = store;
            m_RefusePutAndDelete = refusePutAndDelete;
            Url = "http://127.0.0.1:" + port + "/";
        }

        /// <summary>The address the server listens on, ending in '/'.</summary>
        public string Url { get; private set; }

        /// <summary>
        /// Starts listening and serving on a background thread.
        /// </summary>
        public void Start()
        {
            m_Listener.Prefixes.Add(Url);
            m_Listener.Start();
            m_Thread = new Thread(Serve);
            m_Thread.IsBackground = true;
            m_Thread.Name = "Gemini stand-in server";
            m_Thread.Start();
        }

        /// <summary>
        /// Stops listening; a request being served is finished first.
        /// </summary>
        public void Dispose()
        {
            if (m_Listener.IsListening)
            {
                m_Listener.Stop();
            }

            m_Listener.Close();
            if (m_Thread != null)
            {
                m_Thread.Join();
            }
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    // GetContext fails once the listener is stopped, which ends the server.
                    return;
                }

                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            try
            {
                string method = request.HttpMethod.ToUpperInvariant();
                if (m_RefusePutAndDelete && (method == "PUT" || method == "DELETE"))
                {
                    throw new HttpError(HttpStatusCode.MethodNotAllowed, method + " is not allowed here; send POST with " + MethodOverrideHeader);
                }

                string overrideMethod = request.Headers[MethodOverrideHeader];
                if (method == "POST" && !string.IsNullOrEmpty(overrideMethod))
                {
                    method = overrideMethod.Trim().ToUpperInvariant();
                }

                UserAccount caller = Authenticate(request);
                string[] path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
                if (path.Length < 2 || path[0] != "api")
                {
                    throw new HttpError(HttpStatusCode.NotFound, "No such resource");
                }

                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                object result = Route(method, path[1], path.Skip(2).ToArray(), body, caller);
                Write(context.Response, HttpStatusCode.OK, "application/json; charset=utf-8", result.ToJson());
            }
            catch (HttpError error)
            {
                if (error.Status == HttpStatusCode.Unauthorized)
                {
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Gemini\"");
                }

                Write(context.Response, error.Status, "text/plain; charset=utf-8", error.Message);
            }
            catch (Exception ex)
            {
                // The client reads a 500 body as a serialized exception.
                Write(context.Response, HttpStatusCode.InternalServerError, "application/json; charset=utf-8", ex.ToJson());
            }
        }

        /// <summary>
        /// The account named in the basic authorization header, if its secret is right.
        /// </summary>
        private UserAccount Authenticate(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string pair;
                try
                {
                    pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                }
                catch (FormatException)
                {
                    pair = string.Empty;
                }

                int colon = pair.IndexOf(':');
                if (colon > 0)
                {
                    UserAccount account = m_Store.Authenticate(pair.Substring(0, colon), pair.Substring(colon + 1));
                    if (account != null)
                    {
                        return account;
                    }
                }
            }

            throw new HttpError(HttpStatusCode.Unauthorized, "Invalid user name or password");
        }

        private object Route(string method, string resource, string[] path, string body, UserAccount caller)
        {
            switch (resource)
            {
                case "users":
                    if (method == "GET" && path.Length == 0)
                    {
                        return m_Store.GetUsers();
                    }

                    // The client sends '!' for '\' so that a domain account fits in one segment.
                    if (method == "GET" && path.Length == 2 && path[0] == "username")
                    {
                        return m_Store.GetUser(path[1].Replace('!', '\\'));
                    }

                    break;

                case "projects":
                    if (method == "GET" && path.Length == 0)
                    {
                        return m_Store.GetProjects();
                    }

                    if (method == "GET" && path.Length == 1)
                    {
                        return m_Store.GetProject(Id(path[0]));
                    }

                    if (method == "GET" && path.Length == 2 && path[1] == "components")
                    {
                        return m_Store.GetComponents(Id(path[0]));
                    }

                    if (method == "GET" && path.Length == 2 && path[1] == "versions")
                    {
                        return m_Store.GetVersions(Id(path[0]));
                    }

                    break;

                case "type":
                    return Get(method, () => m_Store.GetTypes(path));
                case "priority":
                    return Get(method, () => m_Store.GetPriorities(path));
                case "severity":
                    return Get(method, () => m_Store.GetSeverities(path));
                case "status":
                    return Get(method, () => m_Store.GetStatuses(path));
                case "resolution":
                    return Get(method, () => m_Store.GetResolutions(path));

                case "customfields":
                    if (method == "GET" && path.Length == 0)
                    {
                        return m_Store.GetCustomFields();
                    }

                    if (method == "GET" && path.Length == 1)
                    {
                        return m_Store.GetCustomField(Id(path[0]));
                    }

                    if (method == "POST" && path.Length == 0)
                    {
                        return m_Store.CreateCustomField(Read<CustomField>(body));
                    }

                    if (method == "PUT" && path.Length == 0)
                    {
                        return m_Store.UpdateCustomField(Read<CustomField>(body));
                    }

                    if (method == "DELETE" && path.Length == 1)
                    {
                        m_Store.DeleteCustomField(Id(path[0]));
                        return true;
                    }

                    break;

                case "items":
                    if (method == "POST" && path.Length == 0)
                    {
                        return m_Store.CreateIssue(Read<Issue>(body), caller);
                    }

                    if (method == "PUT" && path.Length == 0)
                    {
                        return m_Store.UpdateIssue(Read<Issue>(body), caller);
                    }

                    if (method == "POST" && path.Length == 1 && path[0] == "filtered")
                    {
                        return m_Store.GetFilteredIssues(Read<IssuesFilter>(body));
                    }

                    if (method == "GET" && path.Length == 1)
                    {
                        return m_Store.GetIssue(Id(path[0]));
                    }

                    if (method == "PUT" && path.Length == 3 && path[1] == "customfield" && path[2] == "data")
                    {
                        return m_Store.UpdateCustomFieldData(Id(path[0]), Read<CustomFieldData>(body), caller);
                    }

                    break;
            }

            throw new HttpError(HttpStatusCode.NotFound, "No such resource");
        }

        private static object Get(string method, Func<object> read)
        {
            if (method != "GET")
            {
                throw new HttpError(HttpStatusCode.NotFound, "No such resource");
            }

            return read();
        }

        private static int Id(string text)
        {
            int id;
            if (!int.TryParse(text, out id))
            {
                throw new HttpError(HttpStatusCode.NotFound, "Not an id: " + text);
            }

            return id;
        }

        private static T Read<T>(string body) where T : class
        {
            T value;
            try
            {
                value = body.FromJson<T>();
            }
            catch (JsonException ex)
            {
                throw new HttpError(HttpStatusCode.BadRequest, "The body is not valid JSON: " + ex.Message);
            }

            if (value == null)
            {
                throw new HttpError(HttpStatusCode.BadRequest, "The request has no body");
            }

            return value;
        }

        private static void Write(HttpListenerResponse response, HttpStatusCode status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = (int)status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }
    }
}
