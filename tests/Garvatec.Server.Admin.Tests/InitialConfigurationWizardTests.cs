/*
 * Drives the initial configuration wizard page by page, through controls looked up by name, to
 * check that it takes a data path and then holds at the SQL Server connection page. Each test gets
 * a data folder of its own under the temp path, which is deleted afterwards if it exists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraWizard;
using Garvatec.Server.Admin.Controllers;
using Garvatec.Server.Admin.Controls;
using Garvatec.Server.Admin.Wizards;
using Xunit;

namespace Garvatec.Server.Admin.Tests
{
    /// <summary>
    /// The wizard the administrator runs when the server has no data path yet.
    /// </summary>
    public class InitialConfigurationWizardTests : IDisposable
    {
        private readonly string m_DataPath;

        public InitialConfigurationWizardTests()
        {
            m_DataPath = Path.Combine(Path.GetTempPath(), "AdminWizardTest" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            if (Directory.Exists(m_DataPath))
            {
                Directory.Delete(m_DataPath, true);
            }
        }

        [Fact]
        public void TheWizardTakesTheDataPathAndStopsAtAnIncompleteOrUnreachableDatabaseConnection()
        {
            // The service is given an executable path inside the test's data folder that does not
            // exist.
            using (InitialConfigurationWizard wizard = new InitialConfigurationWizard(new MonoService(Path.Combine(m_DataPath, "Missing.exe"))))
            {
                wizard.Show();
                WizardControl wizardControl = Find<WizardControl>(wizard, "wizardControl");
                // Moves past the first page to the one holding the data path selector.
                wizardControl.SetNextPage();

                Find<DataPathSelector>(wizard, "dataPathSelector").DataPath = m_DataPath;
                // With a data path set, the wizard moves on to the storage limits page and then to
                // the connection page.
                wizardControl.SetNextPage();
                Assert.True(Find<Control>(wizard, "storageLimitsWizardPage").Visible);
                wizardControl.SetNextPage();

                // The repository needs its SQL Server database, and a connection without a
                // server is refused before anything is written.
                Assert.True(Find<Control>(wizard, "sqlServerConnectionWizardPage").Visible);
                // Next, with the connection fields empty, stays on the page and sets a result text
                // other than a valid connection.
                wizardControl.SetNextPage();

                Assert.True(Find<Control>(wizard, "sqlServerConnectionWizardPage").Visible);
                Assert.False(string.IsNullOrEmpty(Find<Control>(wizard, "lblSqlConnectionTestResult").Text));
                Assert.NotEqual("Connection Valid", Find<Control>(wizard, "lblSqlConnectionTestResult").Text);

                // A complete connection to a server with nothing listening reports the failure.
                string incomplete = Find<Control>(wizard, "lblSqlConnectionTestResult").Text;
                // With server, database and user filled the connection is complete; the page still
                // holds, showing a result other than the one for empty fields.
                Find<Control>(wizard, "txtServer").Text = "127.0.0.1";
                Find<Control>(wizard, "txtDatabase").Text = "Garvatec";
                Find<Control>(wizard, "txtUserName").Text = "hub";
                wizardControl.SetNextPage();

                Assert.True(Find<Control>(wizard, "sqlServerConnectionWizardPage").Visible);
                Assert.NotEqual(incomplete, Find<Control>(wizard, "lblSqlConnectionTestResult").Text);
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls; a name matched twice or not at all fails the test
            // before the cast.
            Control[] found = parent.Controls.Find(name, true);
            Assert.Single(found);
            return (T)found[0];
        }
    }
}
