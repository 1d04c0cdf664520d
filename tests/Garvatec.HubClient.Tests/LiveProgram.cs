using System;
using System.IO;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// A program running in an application domain of its own, so that its agent writes a session file of its own;
    /// the domain's name names the program and, by its first part, the product.
    /// </summary>
    public sealed class LiveProgram : MarshalByRefObject
    {
        public const string Product = "HubTestProgram";
        public const string Application = Product + ".Desktop";

        /// <summary>
        /// Logs inside the program's domain without ending its session, and says which file the agent writes it to.
        /// </summary>
        public string LogAndKeepRunning()
        {
            Log.Write(LogMessageSeverity.Information, "Hub Tests.Program", "Program started");

            string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), Product);
            return Directory.GetFiles(productFolder, "*.glf").Single(file => LocalRepository.LoadSessionHeader(file).Id == Log.SessionSummary.Id);
        }
    }
}
