// Stand-in Gemini server: the command line entry point.
using System;
using System.Linq;
using System.Threading;

namespace GeminiServer
{
    /// <summary>
    /// Runs the stand-in server with the sample data until Ctrl+C.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: the port, then optionally --refuse-put-delete.
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("Usage: GeminiServer.exe <port> [--refuse-put-delete]");
                return 2;
            }

            GeminiStore store = new GeminiStore();
            SampleData.Fill(store);

            using (ManualResetEvent stop = new ManualResetEvent(false))
            using (GeminiHttpServer server = new GeminiHttpServer(store, port, args.Skip(1).Contains("--refuse-put-delete")))
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };

                server.Start();
                Console.WriteLine("Gemini stand-in listening on {0} (site), {0}api/ (API)", server.Url);
                stop.WaitOne();
            }

            return 0;
        }
    }
}
