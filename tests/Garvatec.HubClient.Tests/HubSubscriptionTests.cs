using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Core.Windows.UI;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Backstage;
using Garvatec.Server.Client;
using Garvatec.Windows.UI;
using Xunit;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// The desktop's Hub subscription: the wizard the ribbon's Connect to Server opens on the user repository's
    /// subscription engine, and the subscription and engine it sets up.
    /// </summary>
    public class HubSubscriptionTests : IClassFixture<DesktopUserRepository>
    {
        private readonly RepositorySubscriptionEngine m_Engine;

        public HubSubscriptionTests(DesktopUserRepository userRepository)
        {
            m_Engine = userRepository.Repository.SubscriptionEngine;
        }

        [Fact]
        public void TheWizardKeepsTheUserOnTheServerPageWhileTheServerCannotBeReached()
        {
            string[] messageBox = null;
            string title = RunWizard(RefusingHub.FreePort(), dialog =>
            {
                // The page tests the connection when the user presses Next and says why it failed.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => (form != dialog) && !form.Controls.OfType<Options>().Any());
                if (box != null)
                {
                    messageBox = box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(field => field.FieldType == typeof(string)).Select(field => (string)field.GetValue(box))
                        .Concat(new[] { box.Text }).ToArray();
                    box.Close();
                }
            });

            Assert.Equal("Subscribe to your private Server", title);
            Assert.Contains("Unable to Connect to Loupe Server", messageBox);
            Assert.Contains(messageBox, text => (text != null) && text.StartsWith("Unable to establish a connection to the server because:\r\nThe hub couldn't be reached: "));
        }

        [Fact]
        public void TheWizardsFinishIsRefusedByTheLicensingCode()
        {
            using (RefusingHub hub = new RefusingHub())
            {
                AsyncTaskResultEventArgs result = null;
                string title = RunWizard(hub.Port, dialog => result = dialog.Result);

                // The finish page asks the licensing code for the computer's details, which this build is refused.
                Assert.Equal("Unable to Complete", title);
                Assert.Equal(AsyncTaskResult.Error, result.Result);
                Assert.IsType<GarvatecLicenseException>(result.Exception);
                Assert.StartsWith("Unable to complete configuration changes\r\nError: Invalid call stack", result.Message);
                Assert.False(m_Engine.HasSubscription);
            }
        }

        [Fact]
        public void ASubscriptionTheHubRefusesIsNotSaved()
        {
            using (RefusingHub hub = new RefusingHub())
            {
                // Past the licence check the finish page connects the user repository's subscription as the user asked.
                RepositorySubscriptionRequest request = new RepositorySubscriptionRequest(m_Engine) { HostName = "127.0.0.1", Port = hub.Port, Password = "wrong" };
                RepositorySubscription subscription = m_Engine.GetSubscription();
                subscription.HostName = request.HostName;
                subscription.Port = request.Port;
                subscription.SyncMode = request.SyncMode;

                WebChannelAuthorizationException refusal = Assert.Throws<WebChannelAuthorizationException>(
                    () => subscription.Connect(request.Password, Environment.MachineName, Guid.NewGuid().ToString(), null));

                Assert.Equal("PUT http://127.0.0.1:" + hub.Port + "/Hub/Repositories/" + subscription.RepositoryId + "/Repository.xml was answered 401 (Unauthorized).", refusal.Message);
                Assert.False(subscription.IsConnected);
                Assert.False(m_Engine.HasSubscription);
            }
        }

        [Fact]
        public void TheEngineOfASubscriptionWhoseHubCannotBeReachedIsOffline()
        {
            // A subscription the wizard made earlier, to a Hub that is gone now.
            RepositorySubscription subscription = m_Engine.GetSubscription();
            subscription.HostName = "127.0.0.1";
            subscription.Port = RefusingHub.FreePort();
            subscription.ComputerKey = Guid.NewGuid().ToString();
            subscription.Save();

            ChannelConnectionState[] states = new ChannelConnectionState[0];
            SubscriptionDataStateChangedEventHandler stateChanged = (sender, e) => { lock (m_Engine) states = states.Concat(new[] { e.ConnectionState }).ToArray(); };
            m_Engine.StateChanged += stateChanged;
            try
            {
                m_Engine.BackgroundCheckInterval = TimeSpan.FromMinutes(5);
                m_Engine.RefreshSubscription();
                m_Engine.Start();

                // The status bar shows an Offline or Unknown connection as Disconnected.
                DateTime giveUp = DateTime.UtcNow.AddSeconds(30);
                while (!states.Contains(ChannelConnectionState.Offline) && (DateTime.UtcNow < giveUp))
                {
                    Thread.Sleep(100);
                }

                Assert.Contains(ChannelConnectionState.Offline, states);
                Assert.DoesNotContain(ChannelConnectionState.Connected, states);
                Assert.Equal(SubscriptionDataState.Unknown, m_Engine.DataState);
            }
            finally
            {
                m_Engine.StateChanged -= stateChanged;
                m_Engine.GetSubscription().Disconnect();
                m_Engine.RefreshSubscription();
            }
        }

        [Fact]
        public void ASessionQueuedForItsDataIsKeptOnDisk()
        {
            // A subscription the wizard made earlier.
            RepositorySubscription subscription = m_Engine.GetSubscription();
            subscription.HostName = "127.0.0.1";
            subscription.Save();
            RepositorySubscriptionState state = subscription.State;
            Guid sessionId = Guid.NewGuid();
            try
            {
                // The queue's version is not raised by this session, which still has to be stored.
                state.QueueSessionData(sessionId, 0);

                // The next start reads the queue back from disk.
                state.RefreshSessionDataQueue();
                Assert.True(state.HasPendingSessionData(sessionId));
            }
            finally
            {
                state.DequeueSessionData();
                subscription.Disconnect();
                m_Engine.RefreshSubscription();
            }
        }

        /// <summary>
        /// Opens the wizard from the options backstage, enters a server on a loopback port and a password, presses
        /// Next, and returns the title of the page the wizard then shows.
        /// </summary>
        /// <param name="port">The server's port.</param>
        /// <param name="whileOpen">Called on the wizard's thread every tenth of a second while the user waits.</param>
        private static string RunWizard(int port, Action<UIRepositorySyncConfigurationDialog> whileOpen)
        {
            using (Form window = new Form())
            using (System.Windows.Forms.Timer opened = new System.Windows.Forms.Timer { Interval = 100 })
            using (System.Windows.Forms.Timer waiting = new System.Windows.Forms.Timer { Interval = 100 })
            {
                Options options = new Options { Dock = DockStyle.Fill };
                window.Controls.Add(options);
                options.InitializeRepository();
                window.Show();
                Button connect = (Button)Find(options, "btnServerWizard");
                Assert.Equal("Connect to Server...", ((UICommandLink)connect).Label);

                string title = null;
                opened.Tick += (sender, e) =>
                {
                    UIRepositorySyncConfigurationDialog dialog = Application.OpenForms.OfType<UIRepositorySyncConfigurationDialog>().FirstOrDefault();
                    if ((dialog == null) || !dialog.Visible)
                    {
                        return;
                    }

                    opened.Stop();
                    Find(dialog, "txtPrivateHostName").Text = "127.0.0.1";
                    Find(dialog, "cboServerPort").Text = port.ToString();
                    ((CheckBox)Find(dialog, "chkOverridePort")).Checked = true;
                    Find(dialog, "txtPassword").Text = "wrong";

                    waiting.Tick += (s, a) => whileOpen(dialog);
                    waiting.Start();
                    ((Button)Find(dialog, "btnNext")).PerformClick();
                    waiting.Stop();
                    whileOpen(dialog);

                    title = Find(dialog, "lblTitle").Text;
                    dialog.Close();
                };

                opened.Start();
                connect.PerformClick();
                return title;
            }
        }

        private static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single();
        }
    }
}
