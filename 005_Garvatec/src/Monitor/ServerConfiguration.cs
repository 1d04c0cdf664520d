using System;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Where the agent and the desktop program find the Hub: the hosted service for a customer, or a server of one's own.
    /// </summary>
    public class ServerConfiguration
    {
        /// <summary>
        /// True to use the hosted service (found by <see cref="CustomerName"/>), false for the server at <see cref="Server"/>.
        /// </summary>
        public bool UseGarvatecService { get; set; }

        /// <summary>
        /// The customer's name on the hosted service.
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// The host name of one's own server.
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// The port of one's own server; 0 for the default port of the protocol.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// True to connect to one's own server over SSL.
        /// </summary>
        public bool UseSsl { get; set; }

        /// <summary>
        /// The folder of the Hub's web application on one's own server, if it is not at the root.
        /// </summary>
        public string ApplicationBaseDirectory { get; set; }

        /// <summary>
        /// Checks that a set of settings names a server that can be connected to.
        /// </summary>
        /// <exception cref="ArgumentException">A setting the chosen kind of server needs is missing or out of range.</exception>
        public static void ValidateConfiguration(bool useGarvatecService, string customerName, string server, int port, bool useSsl, string applicationBaseDirectory)
        {
            if (useGarvatecService)
            {
                if (string.IsNullOrWhiteSpace(customerName))
                {
                    throw new ArgumentException("A customer name is required to use the hosted service.", "customerName");
                }

                return;
            }

            if (string.IsNullOrWhiteSpace(server))
            {
                throw new ArgumentException("A server name is required when the hosted service isn't used.", "server");
            }

            if (Uri.CheckHostName(server.Trim()) == UriHostNameType.Unknown)
            {
                throw new ArgumentException("The server name is not a valid host name.", "server");
            }

            if ((port < 0) || (port > 65535))
            {
                throw new ArgumentOutOfRangeException("port", port, "The port must be between 0 and 65535.");
            }
        }
    }
}
