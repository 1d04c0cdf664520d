using System;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Reporting.Data.Tests
{
    /// <summary>
    /// A program of a product, run in an application domain of its own so that its agent writes a
    /// session of its own; the domain's name names the program and, by its first part, the product.
    /// </summary>
    public sealed class ProductProgram : MarshalByRefObject
    {
        /// <summary>
        /// Runs a program once: it logs the errors given and ends its session with the status given.
        /// </summary>
        public static void Run(string applicationName, int errors, SessionStatus status)
        {
            AppDomain domain = AppDomain.CreateDomain(applicationName, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                ProductProgram program = (ProductProgram)domain.CreateInstanceAndUnwrap(typeof(ProductProgram).Assembly.FullName, typeof(ProductProgram).FullName);
                program.LogAndEnd(errors, status);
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
        public void LogAndEnd(int errors, SessionStatus status)
        {
            Log.Write(LogMessageSeverity.Information, "Report Tests", "Program started", null);
            for (int error = 0; error < errors; error++)
            {
                Log.Write(LogMessageSeverity.Error, "Report Tests", "Step failed", "Step {0}", error);
            }

            Log.EndSession(status, 0, "Program finished");
        }
    }
}
