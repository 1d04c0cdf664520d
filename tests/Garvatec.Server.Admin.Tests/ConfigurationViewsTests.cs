/*
 * Each test saves settings to its own configuration file in the temporary folder and builds a
 * Windows Forms view over a ServerContext loaded from that file. The test sets the view's controls
 * by name, clicks its save or test button, and then loads the file again into a new
 * ServerConfiguration to check what was stored. Find looks up controls through the whole control
 * tree and requires exactly one match. Dialogs.Answer closes the message boxes that a click opens,
 * so the test does not stop waiting for a user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Xunit;

namespace Garvatec.Server.Admin.Tests
{
    /// <summary>
    /// The views that show and save sections of the server's configuration file.
    /// </summary>
    public class ConfigurationViewsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test gets its own file name,
        /// and Dispose deletes that file afterwards.
        /// </summary>
        private readonly string m_FileName;

        public ConfigurationViewsTests()
        {
            m_FileName = Path.Combine(Path.GetTempPath(), "AdminViewTest" + Guid.NewGuid().ToString("N") + ".config");
        }

        public void Dispose()
        {
            // File.Delete does not throw when the file is missing, so a test that never saves can
            // still be disposed.
            File.Delete(m_FileName);
        }

        [Fact]
        public void TheMailServerViewShowsAndSavesTheMailServer()
        {
            // The settings are saved through one configuration object, and the view reads them
            // through another, so it shows only what was written to the file.
            ServerConfiguration configuration = new ServerConfiguration(m_FileName);
            configuration.Email.Server = "mail.example.test";
            configuration.Email.FromAddress = "hub@example.test";
            configuration.Save();

            using (MailServerView view = new MailServerView())
            {
                view.Initialize(new ServerContext(true, new ServerConfiguration(m_FileName)));
                Assert.Equal("mail.example.test", Find<Control>(view, "txtEmailServer").Text);

                Find<Control>(view, "txtEmailServer").Text = "smtp.example.test";
                Find<Control>(view, "txtEmailPort").Text = "2525";
                // Only the server and port are changed, so the from address read back below checks
                // that saving keeps the fields the view did not change.
                Find<Button>(view, "btnSave").PerformClick();
            }

            ServerConfiguration saved = new ServerConfiguration(m_FileName);
            Assert.Equal("smtp.example.test", saved.Email.Server);
            // The port box holds text, and it is saved as the number 2525.
            Assert.Equal(2525, saved.Email.Port);
            Assert.Equal("hub@example.test", saved.Email.FromAddress);
        }

        [Fact]
        public void TheMailServerViewReportsATestThatCanNotBeMade()
        {
            // A from address, then a test address, that is no address.
            foreach (string[] addresses in new[] { new[] { "hub", "admin@example.test" }, new[] { "hub@example.test", "admin" } })
            {
                using (MailServerView view = new MailServerView())
                {
                    view.Initialize(new ServerContext(true, new ServerConfiguration(m_FileName)));
                    Find<Control>(view, "txtEmailServer").Text = "mail.example.test";
                    Find<Control>(view, "txtEmailFromAddress").Text = addresses[0];
                    Find<Control>(view, "txtTestAddress").Text = addresses[1];
                    // The test button is already enabled, so the invalid address is only found
                    // when the button is clicked.
                    Assert.True(Find<Button>(view, "btnTest").Enabled);

                    List<string> captions = new List<string>();
                    // Each dialog's caption is recorded and the dialog is closed with OK; a single
                    // caption means the click showed one report and no other dialog.
                    Dialogs.Answer(Find<Button>(view, "btnTest").PerformClick, dialog =>
                    {
                        captions.Add(dialog.Text);
                        dialog.DialogResult = DialogResult.OK;
                    });
                    Assert.Equal(new[] { "Test Message" }, captions);
                }
            }
        }

        [Fact]
        public void TheLiveSessionsViewShowsAndSavesTheLiveSessionPorts()
        {
            using (LiveSessionsView view = new LiveSessionsView())
            {
                // The view takes null as its second argument.
                view.Initialize(new ServerContext(true, new ServerConfiguration(m_FileName)), null);

                // Both check boxes are set, so the enable and disable options agree when the view
                // saves.
                Find<CheckBox>(view, "optLiveStreamEnable").Checked = true;
                Find<CheckBox>(view, "optLiveStreamDisable").Checked = false;
                Find<Control>(view, "txtLiveAgentPort").Text = "39971";
                Find<Control>(view, "txtLiveClientPort").Text = "39970";
                Find<Button>(view, "btnSave").PerformClick();
            }

            ServerConfiguration saved = new ServerConfiguration(m_FileName);
            Assert.True(saved.LiveStream.Enabled);
            Assert.Equal(39971, saved.LiveStream.AgentPort);
            Assert.Equal(39970, saved.LiveStream.ClientPort);
        }

        [Fact]
        public void TheServerViewSavesTheWebSiteAndCannotStartAServiceItCannotControl()
        {
            using (ServerView view = new ServerView(null, null))
            {
                view.Initialize(new ServerContext(true, new ServerConfiguration(m_FileName)));
                // The view is built with no service to control, so it disables both the start and
                // stop buttons.
                Assert.False(Find<Button>(view, "btnServiceStart").Enabled);
                Assert.False(Find<Button>(view, "btnServiceStop").Enabled);

                Find<Control>(view, "txtPrivateHostName").Text = "hub.example.test";
                Find<Control>(view, "txtPrivateAppPath").Text = "Hub";
                Find<Button>(view, "btnSiteSave").PerformClick();
            }

            ServerConfiguration saved = new ServerConfiguration(m_FileName);
            Assert.Equal("hub.example.test", saved.Site.HostName);
            // The plain application path is saved with a slash added at each end.
            Assert.Equal("/Hub/", saved.Site.ApplicationBaseDirectory);
            // BaseAddress joins the scheme, the host name and the application base directory.
            Assert.Equal("http://hub.example.test/Hub/", saved.Site.BaseAddress());
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find with true searches every child control at any depth; Assert.Single
            // fails when a name matches no control or more than one, so a renamed control fails
            // here and not later with a null reference.
            Control[] found = parent.Controls.Find(name, true);
            Assert.Single(found);
            return (T)found[0];
        }
    }
}
