using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Garvatec.Agent;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Server.Client;
using Garvatec.Server.Client.TcpSocket;
using Garvatec.Server.Data;
using Garvatec.Server.Messaging;
using Garvatec.Server.Messaging.Net;
using Xunit;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// The live sessions view, fed by the Hub's live stream relay.
    /// </summary>
    public class LiveSessionsViewTests
    {
        [Fact]
        public void TheViewListsASessionStillBeingWritten()
        {
            // The domain's name is what the agent reports as the program. The copied setup
            // information lets the new domain load the same assemblies and configuration.
            AppDomain domain = AppDomain.CreateDomain(LiveProgram.Application, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The result is a proxy, so LogAndKeepRunning runs inside the other domain.
                LiveProgram program = (LiveProgram)domain.CreateInstanceAndUnwrap(typeof(LiveProgram).Assembly.FullName, typeof(LiveProgram).FullName);
                SessionHeader header = LocalRepository.LoadSessionHeader(program.LogAndKeepRunning());
                Assert.Equal(SessionStatus.Running, header.Status);

                // Agents send on one free port and viewers connect on the other.
                LiveStreamConfiguration configuration = new LiveStreamConfiguration(new LiveStreamElement
                {
                    Enabled = true, AgentPort = RefusingHub.FreePort(), ClientPort = RefusingHub.FreePort()
                });
                using (LiveMonitorServer relay = new LiveMonitorServer(configuration))
                using (LiveSessionsClient client = new LiveSessionsClient(new LiveStreamClientOptions("127.0.0.1", configuration.ClientPort, false), Guid.NewGuid(), null))
                using (Form window = new Form())
                {
                    relay.Start();
                    client.Start();
                    UILiveSessionsView view = new UILiveSessionsView { Dock = DockStyle.Fill, Client = client };
                    window.Controls.Add(view);
                    window.Show();

                    // The session's header reaches the relay as an agent sends it, and the relay passes it to the viewers
                    // connected by then.
                    GridView rows = (GridView)((GridControl)view.Controls.Find("sessionsGrid", true).Single()).MainView;
                    // The header is sent again on each attempt because the relay passes it only to
                    // viewers that are already connected. At 50 attempts of 5 passes of 40 ms
                    // each, the wait is about 10 seconds at most.
                    for (int attempt = 0; (attempt < 50) && (rows.RowCount == 0); attempt++)
                    {
                        using (TcpClient agent = new TcpClient("127.0.0.1", configuration.AgentPort))
                        {
                            LiveStreamFrame.Write(agent.GetStream(), LiveStreamFrame.SessionHeader, new IndexUpdate(header).ToByteArray());
                        }

                        for (int pass = 0; (pass < 5) && (rows.RowCount == 0); pass++)
                        {
                            // DoEvents lets the view handle the client's updates on this thread
                            // while the test waits.
                            Application.DoEvents();
                            Thread.Sleep(40);
                        }
                    }

                    UISessionsMasterDetail list = (UISessionsMasterDetail)view.Controls.Find("sessionsMasterDetailView", true).Single();
                    Assert.Equal("Live Sessions", list.SessionListLabel);
                    // There must be exactly one row, so repeated sends of the same header do not
                    // add rows.
                    Assert.Equal(1, rows.RowCount);
                    Assert.Equal(LiveProgram.Application, rows.GetRowCellValue(0, "Application"));
                    Assert.Equal(SessionStatus.Running, client.FindLiveSession(header.Id).SessionHeader.Status);
                }
            }
            finally
            {
                // Unloading the domain ends the program whether or not the test passed.
                AppDomain.Unload(domain);
            }
        }
    }
}
