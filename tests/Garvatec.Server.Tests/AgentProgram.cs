using System;
using System.IO;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// A program that logs through the agent in an application domain of its own and ends its session
    /// there, leaving the session file in its product's log folder.
    /// </summary>
    public sealed class AgentProgram : MarshalByRefObject
    {
        /// <summary>The product the program belongs to; the agent takes it from the domain's name.</summary>
        public const string Product = "HubTestProgram";

        /// <summary>
        /// Runs a program that logs a warning and an error, and returns the path of its session file.
        /// </summary>
        public static string Run()
        {
            AppDomain domain = AppDomain.CreateDomain(Product + ".Run" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            Guid sessionId;
            try
            {
                AgentProgram program = (AgentProgram)domain.CreateInstanceAndUnwrap(typeof(AgentProgram).Assembly.FullName, typeof(AgentProgram).FullName);
                sessionId = program.LogAndEnd();
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            // The agent keeps its logs in a folder per product under the user's local application data.
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string folder = Path.Combine(string.IsNullOrEmpty(root) ? Path.GetTempPath() : root, "Garvatec");
            return Directory.GetFiles(folder, "*.glf", SearchOption.AllDirectories).Single(path => LocalRepository.LoadSessionHeader(path).Id == sessionId);
        }

        /// <summary>
        /// Logs inside the program's domain and ends its session.
        /// </summary>
        public Guid LogAndEnd()
        {
            Guid id = Log.SessionSummary.Id;
            Log.Write(LogMessageSeverity.Warning, "Hub Tests", "Disk nearly full");
            Log.Write(LogMessageSeverity.Error, "Hub Tests", "Upload failed", "Attempt {0}", 3);
            Log.EndSession(SessionStatus.Normal, 0, "Done");
            return id;
        }
    }
}
