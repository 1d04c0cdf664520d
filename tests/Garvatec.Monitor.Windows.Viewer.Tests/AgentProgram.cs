using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.Windows.Viewer.Tests
{
    /// <summary>
    /// A program run in an application domain of its own, so that its agent writes a session file of its own;
    /// the domain's name names the program and, by its first part, the product.
    /// </summary>
    public sealed class AgentProgram : MarshalByRefObject
    {
        public const string Product = "ViewerTestProgram";
        public const string Application = Product + ".Service";

        /// <summary>
        /// Runs the program once; its session ends when it finishes.
        /// </summary>
        public static void Run()
        {
            AppDomain domain = AppDomain.CreateDomain(Application, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                AgentProgram program = (AgentProgram)domain.CreateInstanceAndUnwrap(typeof(AgentProgram).Assembly.FullName, typeof(AgentProgram).FullName);
                program.LogAndEnd();
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Logs a warning inside the program's domain and ends the session.
        /// </summary>
        public void LogAndEnd()
        {
            Log.Write(LogMessageSeverity.Warning, "Viewer Tests.Program", "Queue is filling up", "{0} items waiting", 12);
            Log.EndSession(SessionStatus.Normal, 0, "Program finished");
        }
    }
}
