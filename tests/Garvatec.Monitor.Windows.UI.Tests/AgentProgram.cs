using System;
using System.IO;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// A program run in an application domain of its own, so that its agent writes a session file of its own;
    /// the domain's name names the program and, by its first part, the product.
    /// </summary>
    public sealed class AgentProgram : MarshalByRefObject
    {
        public const string Product = "UITestProgram";
        public const string Application = Product + ".Desktop";
        public const string Category = "UI Tests.Program";

        /// <summary>
        /// Runs the program once; it ends as a process exits when its domain is unloaded.
        /// </summary>
        public static void Run()
        {
            RunInDomain<AgentProgram>(Application, program => program.LogAndEnd());
        }

        /// <summary>
        /// Makes a program in a new application domain of the given name, runs it, and unloads the domain.
        /// </summary>
        internal static void RunInDomain<TProgram>(string domainName, Action<TProgram> run) where TProgram : MarshalByRefObject
        {
            AppDomain domain = AppDomain.CreateDomain(domainName, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                run((TProgram)domain.CreateInstanceAndUnwrap(typeof(TProgram).Assembly.FullName, typeof(TProgram).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Logs inside the program's domain as the product's programs do: plain and formatted messages, an
        /// exception with its cause, an error from a worker thread; then ends the session.
        /// </summary>
        public void LogAndEnd()
        {
            Log.Write(LogMessageSeverity.Information, Category, "Program started");
            Log.Write(LogMessageSeverity.Verbose, Category, "Configuration loaded", "{0} settings from {1}", 3, "app.config");

            try
            {
                try
                {
                    throw new FileNotFoundException("Settings file missing", "settings.xml");
                }
                catch (FileNotFoundException inner)
                {
                    throw new InvalidOperationException("Unable to load settings", inner);
                }
            }
            catch (InvalidOperationException ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, Category, "Falling back to defaults", "Exception: {0}", ex.Message);
            }

            Thread worker = new Thread(() => Log.Write(LogMessageSeverity.Error, Category, "Worker failed", "Step {0}", 7));
            worker.Name = "Worker";
            worker.Start();
            worker.Join();

            Log.EndSession(SessionStatus.Normal, 0, "Program finished");
        }
    }
}
