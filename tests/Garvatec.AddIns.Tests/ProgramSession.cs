using System;
using System.IO;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;

namespace Garvatec.AddIns.Tests
{
    /// <summary>
    /// A program using the agent, run in an application domain of its own: it logs an order's progress with a
    /// warning, the same error twice and a critical, ends its session and exits, leaving its session file behind.
    /// </summary>
    public sealed class ProgramSession : MarshalByRefObject
    {
        /// <summary>The product the program belongs to (the first part of its domain's name).</summary>
        public const string Product = "AddInTestProgram";

        /// <summary>The category of the program's messages.</summary>
        public const string Category = "AddIn Tests.Orders";

        /// <summary>
        /// Runs a new program and returns its session file.
        /// </summary>
        public static byte[] Record()
        {
            Guid sessionId;
            AppDomain domain = AppDomain.CreateDomain(Product + ".Run" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                ProgramSession program = (ProgramSession)domain.CreateInstanceAndUnwrap(typeof(ProgramSession).Assembly.FullName, typeof(ProgramSession).FullName);
                sessionId = program.LogAndEnd();
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            // The agent keeps each product's sessions in a folder of its own in the log folder.
            foreach (string path in Directory.GetFiles(Path.Combine(PathManager.FindBestPath(PathType.DefaultLogFolder), Product), "*.glf"))
            {
                byte[] bytes = File.ReadAllBytes(path);
                GLFReader reader = new GLFReader(new MemoryStream(bytes));
                if (reader.IsSessionStream && (reader.SessionHeader.Id == sessionId))
                {
                    return bytes;
                }
            }

            throw new FileNotFoundException("The program's session file was not written.", sessionId.ToString());
        }

        /// <summary>
        /// The program's work, run inside its domain; returns its session's id.
        /// </summary>
        public Guid LogAndEnd()
        {
            Guid sessionId = Log.SessionSummary.Id;
            Log.Write(LogMessageSeverity.Information, Category, "Order accepted", "Order {0} for {1} items", 17, 3);
            Log.Write(LogMessageSeverity.Warning, Category, "Slow response", "The store answered after {0} seconds", 9);
            Log.Write(LogMessageSeverity.Error, Category, "Disk full", "Unable to save order {0}", 17);
            Log.Write(LogMessageSeverity.Error, Category, "Disk full", "Unable to save order {0}", 18);
            Log.Write(LogMessageSeverity.Critical, Category, "Database lost", "The connection dropped");
            Log.EndSession(SessionStatus.Normal, 0, "Program finished");
            return sessionId;
        }
    }
}
