using System.ServiceProcess;
using Garvatec.Analyst.Data;

namespace Garvatec.Server.Service
{
    /// <summary>
    /// Entry point used when the service controller launches the process.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new CoreService() 
			};
            // Blocks until every listed service has stopped; returns only at process shutdown.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
