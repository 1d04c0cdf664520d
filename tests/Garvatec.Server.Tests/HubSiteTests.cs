/*
 * Runs the hub's host under Mono as a separate process over a fresh copy of the built site, then
 * checks from outside that both the desktop client's connection probe and a plain HTTP request for
 * a hub session file end in an HTTP 500 error page. The site folder is assembled first and the
 * host is started on a free loopback port. Requests are made only after the host has written its
 * two startup lines. The finally block kills the host and waits for it to exit before the folder
 * is deleted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Garvatec.Server.Client;
using Xunit;

namespace Garvatec.Server.Tests
{
    public class HubSiteTests
    {
        [Fact]
        public void DesktopClientReachesTheSiteWhichRefusesEveryHubRequestAtTheLicenseCheck()
        {
            string site = Path.Combine(Path.GetTempPath(), "GarvatecServerTests", "site-" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            // The test's own output folder becomes the site's bin, so the host executable and the
            // assemblies beside it are the ones just built.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
            }
            // Files from the output's site subfolder go to the site root, beside bin.
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site")))
            {
                File.Copy(file, Path.Combine(site, Path.GetFileName(file)));
            }

            int port = FreePort();
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --data \"{2}\"", Path.Combine(bin, "Garvatec.Server.Host.exe"), port, Path.Combine(site, "Data")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process host = Process.Start(start))
            {
                try
                {
                    // The host says so once it listens.
                    Assert.StartsWith("Configuration", host.StandardOutput.ReadLine());
                    Assert.StartsWith("Serving", host.StandardOutput.ReadLine());

                    HubStatus status;
                    string reason;
                    // The probe is expected to return false rather than throw, with an error
                    // status and a reason carrying the 500 code of the server's answer.
                    Assert.False(HubConnection.CanConnect(false, null, "127.0.0.1", port, false, null, out status, out reason));
                    Assert.Equal(HubStatus.Error, status);
                    Assert.Contains("(500)", reason);

                    // Every hub request stops where the module reads the hub status, which validates the license.
                    WebException refused = Assert.Throws<WebException>(() => new WebClient().DownloadString(string.Format("http://127.0.0.1:{0}/HUB/Sessions/{1}/session.glf", port, Guid.NewGuid())));
                    // The response is read because the server did answer; its error page names the
                    // step that threw.
                    Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)refused.Response).StatusCode);
                    using (StreamReader body = new StreamReader(refused.Response.GetResponseStream()))
                    {
                        string page = body.ReadToEnd();
                        Assert.Contains("The server could not initialize successfully", page);
                        Assert.Contains("SessionDataModule.OnBeginRequest", page);
                    }
                }
                finally
                {
                    host.Kill();
                    host.WaitForExit();
                    Directory.Delete(site, true);
                }
            }
        }

        /// <summary>
        /// Binding port 0 makes the system choose an unused loopback port, which is read back and
        /// released so the host can bind it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
