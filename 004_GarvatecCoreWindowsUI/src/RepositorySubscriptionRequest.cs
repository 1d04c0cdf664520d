using System;
using System.Diagnostics;
using System.Text;
using Garvatec.Data;
using Garvatec.Server.Client;

namespace Garvatec.Core.Windows.UI
{
    /// <summary>
    /// The choices the pages of the repository sync wizard gather before the finish page applies them.
    /// </summary>
    public class RepositorySubscriptionRequest
    {
        /// <summary>
        /// The page offering a trial account of the hosted service.
        /// </summary>
        private const string SdsTrialPage = "http://www.vendor-site.example/";

        /// <summary>
        /// Start a request for the subscription engine, prefilled from its current subscription.
        /// </summary>
        public RepositorySubscriptionRequest(RepositorySubscriptionEngine subscriptionEngine)
        {
            if (subscriptionEngine == null)
                throw new ArgumentNullException("subscriptionEngine");

            SubscriptionEngine = subscriptionEngine;
            SyncMode = SessionSynchronizationMode.Automatic;

            // Without a subscription the wizard starts on a new connection; otherwise it keeps the
            // current one until the user picks another operation.
            Operation = RepositorySyncConnectionOperation.Change;
            if (subscriptionEngine.HasSubscription)
            {
                RepositorySubscription subscription = subscriptionEngine.GetSubscription();
                if (subscription != null && subscription.IsConnected)
                {
                    Operation = RepositorySyncConnectionOperation.None;
                    UseGarvatecSds = subscription.UseGarvatecSds;
                    CustomerName = subscription.CustomerName;
                    HostName = subscription.HostName;
                    Port = subscription.Port;
                    UseSsl = subscription.UseSsl;
                    ApplicationBaseDirectory = subscription.ApplicationBaseDirectory;
                    SyncMode = subscription.SyncMode;
                }
            }
        }

        /// <summary>
        /// The engine whose subscription is changed.
        /// </summary>
        public RepositorySubscriptionEngine SubscriptionEngine { get; private set; }

        /// <summary>
        /// What to do with the connection.
        /// </summary>
        public RepositorySyncConnectionOperation Operation { get; set; }

        /// <summary>
        /// True to connect to the hosted service, false for a private server.
        /// </summary>
        public bool UseGarvatecSds { get; set; }

        /// <summary>
        /// The account name on the hosted service.
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// The host name of a private server.
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// The port of a private server; zero for the standard port.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// True to talk to a private server over SSL.
        /// </summary>
        public bool UseSsl { get; set; }

        /// <summary>
        /// The virtual directory of a private server.
        /// </summary>
        public string ApplicationBaseDirectory { get; set; }

        /// <summary>
        /// The password shared with the server.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Which sessions are retrieved from the server.
        /// </summary>
        public SessionSynchronizationMode SyncMode { get; set; }

        /// <summary>
        /// Ask the server named by this request whether it can be used.
        /// </summary>
        /// <param name="message">Why not, when it cannot.</param>
        /// <returns>True when the server is available.</returns>
        public bool CanConnect(out string message)
        {
            HubStatus status;
            return HubConnection.CanConnect(UseGarvatecSds, CustomerName, HostName, Port, UseSsl, ApplicationBaseDirectory, out status, out message);
        }

        /// <summary>
        /// Open the page offering a trial account of the hosted service.
        /// </summary>
        public static void DisplaySDSTrialPage()
        {
            Process.Start(SdsTrialPage);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // The password stays out: the request is written to the log.
            StringBuilder text = new StringBuilder();
            text.AppendFormat("Operation: {0}\r\n", Operation);
            if (UseGarvatecSds)
            {
                text.AppendFormat("Service account: {0}\r\n", CustomerName);
            }
            else
            {
                text.AppendFormat("Server: {0}, port {1}, SSL {2}, path {3}\r\n", HostName, Port, UseSsl, ApplicationBaseDirectory);
            }
            text.AppendFormat("Sync mode: {0}\r\n", SyncMode);
            return text.ToString();
        }
    }
}
