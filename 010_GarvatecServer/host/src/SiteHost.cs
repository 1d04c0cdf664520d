using System;
using System.Web;

namespace Garvatec.Server.Host
{
    /// <summary>
    /// Lives in the site's application domain and runs the requests the listener passes in.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        /// <summary>
        /// Runs a request through ASP.NET and returns its response.
        /// </summary>
        public HubResponse Process(HubRequest request)
        {
            HubWorkerRequest worker = new HubWorkerRequest(request);
            HttpRuntime.ProcessRequest(worker);

            // Uploads of large sessions may take minutes to store; the module allows ten.
            if (!worker.Done.WaitOne(TimeSpan.FromMinutes(10)))
            {
                return new HubResponse { Status = 504, StatusDescription = "Gateway Timeout", Body = new byte[0] };
            }
            return worker.Response;
        }

        /// <summary>
        /// Keeps the host alive for as long as the listener runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
