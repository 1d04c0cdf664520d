using System;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Repository.Tests
{
    /// <summary>
    /// A program run in an application domain of its own, so that its agent writes a session file of
    /// its own; the domain's name names the program and, by its first part, the product.
    /// </summary>
    public sealed class AgentProgram : MarshalByRefObject
    {
        /// <summary>
        /// Runs a program once: it logs an error and ends its session with the status given.
        /// </summary>
        public static void Run(string applicationName, SessionStatus status)
        {
            AppDomain domain = AppDomain.CreateDomain(applicationName, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                AgentProgram program = (AgentProgram)domain.CreateInstanceAndUnwrap(typeof(AgentProgram).Assembly.FullName, typeof(AgentProgram).FullName);
                program.LogAndEnd(status);
            }
            finally
            {
                // Unloading the domain ends the program as a process exit would, closing its file.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Logs inside the program's domain.
        /// </summary>
        public void LogAndEnd(SessionStatus status)
        {
            Log.Write(LogMessageSeverity.Error, "Repository Tests", "Step failed", null);
            Log.EndSession(status, 0, "Program finished");
        }
    }
}
