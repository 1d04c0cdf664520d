// Stand-in license web service: the command line entry point.
using System;
using System.Threading;

namespace LicensingServer
{
    /// <summary>
    /// Runs the stand-in license service until Ctrl+C.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Argument: the port to listen on (on 127.0.0.1).
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("Usage: LicensingServer.exe <port>");
                return 2;
            }

            using (ManualResetEvent stop = new ManualResetEvent(false))
            using (LicensingHttpServer server = new LicensingHttpServer(port))
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };

                server.RequestAnswered += (sender, e) => Console.WriteLine("{0:u} {1}", DateTime.UtcNow, e.Description);
                server.Start();
                Console.WriteLine("License service stand-in listening on {0} (refuses every request)", server.ServiceUrl);
                stop.WaitOne();
            }

            return 0;
        }
    }
}
