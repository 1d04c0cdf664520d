/*
 * Runs a local HTTP front end for an ASP.NET site hosted in its own application domain. Main reads
 * option pairs, writes the hub's Server.config where needed, starts the site and then accepts
 * connections without end, handing each to a thread-pool work item. Serve copies each HttpListener
 * request into a serializable HubRequest, Process passes it to the current SiteHost, and the
 * HubResponse that comes back is written to the client. The current host is shared through s_Site
 * under s_Lock; when its domain has been unloaded, Process starts a new one and retries the
 * request once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Hosting;
using System.Xml;
using Garvatec.Data;

namespace Garvatec.Server.Host
{
    /// <summary>
    /// Serves the hub site on a loopback address: <c>Garvatec.Server.Host.exe [--address A] [--port N] [--root SITE]
    /// [--data FOLDER]</c>. The site defaults to the folder above the one the program runs from (its bin folder).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Name of both the site's template configuration and the copy installed for the hub.
        /// </summary>
        private const string ConfigurationFileName = "Server.config";

        /// <summary>
        /// Guards s_Site, which request threads read while a restart may replace it.
        /// </summary>
        private static readonly object s_Lock = new object();
        /// <summary>
        /// Set once by Main before the first StartSite call, which needs it.
        /// </summary>
        private static string s_Root;
        private static SiteHost s_Site;

        /// <summary>
        /// Installs the hub's configuration if needed, starts the site and serves requests until the process ends.
        /// </summary>
        public static int Main(string[] args)
        {
            string address = "127.0.0.1";
            int port = 8080;
            // BaseDirectory ends with a separator, so it is trimmed first; otherwise
            // GetDirectoryName would return the bin folder itself instead of its parent.
            string root = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string dataPath = null;
            // Options are read as name-value pairs, and a trailing name without a value is
            // ignored, so --port 9000 --data reads only the pair at index 0. A port that is not a
            // number makes int.Parse throw, which ends the program.
            for (int index = 0; index + 1 < args.Length; index += 2)
            {
                switch (args[index])
                {
                    case "--address":
                        address = args[index + 1];
                        break;
                    case "--port":
                        port = int.Parse(args[index + 1]);
                        break;
                    case "--root":
                        root = Path.GetFullPath(args[index + 1]);
                        break;
                    case "--data":
                        dataPath = Path.GetFullPath(args[index + 1]);
                        break;
                    default:
                        Console.Error.WriteLine("Unknown option {0}", args[index]);
                        // Any unknown name stops the program with exit code 1 before anything is
                        // installed or started.
                        return 1;
                }
            }

            // Runs before the site starts so that the configuration file is in place when it does.
            InstallConfiguration(root, dataPath);

            s_Root = root;
            StartSite();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", address, port));
            listener.Start();
            Console.WriteLine("Serving {0} on http://{1}:{2}/", root, address, port);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // Each context is declared inside the loop, so each work item serves its own
                // request while the loop goes back to waiting for the next.
                ThreadPool.QueueUserWorkItem(state => Serve(context));
            }
        }

        /// <summary>
        /// The hub reads Server.config from the configuration folder PathManager picks; the site's copy is put there
        /// when none is there yet, or always when a data folder is given.
        /// </summary>
        private static void InstallConfiguration(string root, string dataPath)
        {
            string target = Path.Combine(PathManager.FindBestPath(PathType.Configuration), ConfigurationFileName);
            // An existing configuration is kept unless a data folder was given, in which case it
            // is always overwritten.
            if (File.Exists(target) && dataPath == null)
            {
                return;
            }

            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(root, ConfigurationFileName));
            XmlElement storage = (XmlElement)document.DocumentElement.SelectSingleNode("serverStorage");
            if (dataPath == null)
            {
                // Without --data, the template's own dataPath is kept; if that is empty too, a Hub
                // folder under the local data path is used.
                dataPath = storage.GetAttribute("dataPath");
            }
            if (string.IsNullOrEmpty(dataPath))
            {
                dataPath = Path.Combine(PathManager.FindBestPath(PathType.LocalData), "Hub");
            }
            storage.SetAttribute("dataPath", dataPath);
            document.Save(target);
            Console.WriteLine("Configuration {0} keeps the hub's data in {1}", target, dataPath);
        }

        /// <summary>
        /// Starts the site's application domain; ASP.NET ends it when web.config or bin changes, and then it is started
        /// again for the next request.
        /// </summary>
        private static SiteHost StartSite()
        {
            lock (s_Lock)
            {
                // Creates a new domain rooted at s_Root with the virtual path / and a SiteHost
                // proxy in it; the returned host replaces the shared one.
                s_Site = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", s_Root);
                return s_Site;
            }
        }

        private static HubResponse Process(HubRequest request)
        {
            SiteHost site;
            lock (s_Lock)
            {
                site = s_Site;
            }

            try
            {
                // Called outside the lock, so requests run concurrently; the lock only protects
                // reading the reference.
                return site.Process(request);
            }
            catch (AppDomainUnloadedException)
            {
                // The domain was unloaded, so a fresh one is started and the request is retried
                // once; a second failure propagates to Serve, which answers 500.
                return StartSite().Process(request);
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            try
            {
                HttpListenerRequest request = context.Request;
                // The leading slash and question mark are removed because HubWorkerRequest adds
                // them back; a ProtocolVersion of 1.1 becomes HTTP/1.1.
                HubRequest hubRequest = new HubRequest
                {
                    Method = request.HttpMethod,
                    Page = request.Url.AbsolutePath.TrimStart('/'),
                    Query = request.Url.Query.TrimStart('?'),
                    Protocol = "HTTP/" + request.ProtocolVersion,
                    RemoteAddress = request.RemoteEndPoint.Address.ToString(),
                    RemotePort = request.RemoteEndPoint.Port,
                    LocalAddress = request.LocalEndPoint.Address.ToString(),
                    LocalPort = request.LocalEndPoint.Port
                };
                foreach (string name in request.Headers.AllKeys)
                {
                    // The indexer returns all values of a repeated header joined by commas, so
                    // each name is passed on once.
                    hubRequest.Headers.Add(new KeyValuePair<string, string>(name, request.Headers[name]));
                }
                using (MemoryStream body = new MemoryStream())
                {
                    // The body is read whole into memory because the worker request reports it as
                    // fully preloaded.
                    request.InputStream.CopyTo(body);
                    hubRequest.Body = body.ToArray();
                }

                HubResponse hubResponse = Process(hubRequest);

                HttpListenerResponse response = context.Response;
                response.StatusCode = hubResponse.Status;
                // An empty description leaves the listener's default text for the status code.
                if (!string.IsNullOrEmpty(hubResponse.StatusDescription))
                {
                    response.StatusDescription = hubResponse.StatusDescription;
                }
                foreach (KeyValuePair<string, string> header in hubResponse.Headers)
                {
                    CopyHeader(response, header.Key, header.Value);
                }
                // The content length is set from the body before writing, which is why CopyHeader
                // drops the site's own Content-Length.
                response.ContentLength64 = hubResponse.Body.Length;
                response.OutputStream.Write(hubResponse.Body, 0, hubResponse.Body.Length);
                response.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try
                {
                    // Setting the status fails if the response has already started, so this step
                    // is guarded as well.
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client may have gone; there is no one left to tell.
                }
            }
        }

        private static void CopyHeader(HttpListenerResponse response, string name, string value)
        {
            // Names are compared in lower case because HTTP header names are case-insensitive.
            switch (name.ToLowerInvariant())
            {
                // The listener sets these itself from the body it sends and its own connection handling.
                case "content-length":
                case "transfer-encoding":
                case "connection":
                case "keep-alive":
                case "date":
                case "server":
                    return;
                case "content-type":
                    // The content type is set through its property rather than appended as a
                    // header.
                    response.ContentType = value;
                    return;
                default:
                    response.AppendHeader(name, value);
                    return;
            }
        }
    }
}
