/*
 * Feeds messages that AgentProgram logged into the message and exception detail controls and
 * checks the text they show. The program's messages are read in logging order, so index 1 is the
 * formatted configuration message and index 2 is the warning that carries the wrapped exception.
 */
using System.Linq;
using System.Windows.Forms;
using Garvatec.Monitor;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    [Collection(UserRepositoryCollection.Name)]
    public class LogMessageDetailTests
    {
        private readonly UserRepositoryFixture m_Fixture;

        public LogMessageDetailTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        private LogMessage[] ReadProgramMessages()
        {
            // Keeps only the program's category, so indexes match the order of its Log.Write
            // calls.
            return m_Fixture.ReadSession().Messages.Cast<LogMessage>().Where(message => message.CategoryName == AgentProgram.Category).ToArray();
        }

        private static string ShownText(Control control)
        {
            // Single fails unless the control holds exactly one direct TextBox.
            return control.Controls.OfType<TextBox>().Single().Text;
        }

        [Fact]
        public void AMessageAndItsExceptionShowTheirDetails()
        {
            LogMessage[] messages = ReadProgramMessages();

            using (UILogMessage messageView = new UILogMessage())
            using (UIExceptionDetail exceptionView = new UIExceptionDetail())
            {
                messageView.LogMessage = messages[1];
                // The details format "{0} settings from {1}" with 3 and "app.config" gives this
                // text.
                Assert.Equal("3 settings from app.config", ShownText(messageView));

                exceptionView.ExceptionInfo = messages[2].Exception;
                Assert.Equal("Exception: System.InvalidOperationException", exceptionView.Title);
                string shown = ShownText(exceptionView);
                Assert.StartsWith("System.InvalidOperationException: Unable to load settings", shown);
                // The inner FileNotFoundException is shown under its own heading.
                Assert.Contains("Inner exception", shown);
                Assert.Contains("System.IO.FileNotFoundException", shown);
            }
        }

        [Fact]
        public void NoExceptionIsSaidSo()
        {
            using (UIExceptionDetail exceptionView = new UIExceptionDetail())
            {
                int titleChanges = 0;
                exceptionView.TitleChanged += (sender, e) => titleChanges++;
                // With no exception, the title keeps its plain default and TitleChanged is not
                // raised.
                exceptionView.ExceptionInfo = null;

                Assert.Equal("Exception", exceptionView.Title);
                Assert.Equal(0, titleChanges);
                Assert.Equal("No exception was recorded with this message.", ShownText(exceptionView));
            }
        }
    }
}
