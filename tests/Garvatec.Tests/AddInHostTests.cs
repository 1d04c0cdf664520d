/*
 * Drives the add-in manager the way the desktop program does, over the user repository and
 * computer that the shared fixture prepared once for the class. xUnit makes a new instance of the
 * class, and so a new manager, for each test and disposes it afterwards. The fixture's add-in
 * files, configuration and logged session are shared by all three tests. After each path is
 * driven, the tests expect entries in Calls.All named after the command or analyzer and its
 * arguments.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Tests.TestAddIn;

using Xunit;

namespace Garvatec.Tests
{
    /// <summary>
    /// The add-in host as the desktop program creates it.
    /// </summary>
    public class AddInHostTests : IClassFixture<AddInHostFixture>, IDisposable
    {
        private readonly AddInHostFixture m_Fixture;
        private readonly AddInManager m_Manager;

        public AddInHostTests(AddInHostFixture fixture)
        {
            m_Fixture = fixture;
            // The manager works over the same user repository the fixture added its session to.
            m_Manager = new AddInManager(GarvatecEnvironment.Analyst, (IRepository)RepositoryManager.User, null);
        }

        public void Dispose()
        {
            m_Manager.Dispose();
        }

        [Fact]
        public void EnabledAddInIsLoadedAndItsCommandsReachTheCommandManagers()
        {
            // Both configured add-ins are found, but only the enabled one is loaded.
            Assert.Equal(new[] { typeof(DisabledController).FullName, typeof(TestController).FullName },
                m_Manager.GetAddIns().Select(addIn => addIn.Name).OrderBy(name => name));
            GlobalAddIn loaded = Assert.Single(m_Manager.GetLoadedAddIns());
            Assert.Equal(typeof(TestController).FullName, loaded.Name);

            GlobalCommandManager globalCommands = m_Manager.GlobalCommands;
            // Commands are filled in by UpdateCommands, so it runs before the single command is
            // taken and processed. The session and message managers below follow the same order.
            globalCommands.UpdateCommands();
            globalCommands.Process(Assert.Single(globalCommands.Commands.Values));

            RepositoryAddInManager repositoryAddIns = m_Manager.GetRepositoryManager(RepositoryManager.User);
            // The repository is refreshed so its session list includes the session the fixture
            // added.
            RepositoryManager.User.Refresh(false, true);
            ISessionSummary[] summaries = { RepositoryManager.User.Sessions.Single(summary => summary.Id == m_Fixture.SessionId) };
            repositoryAddIns.SessionCommands.UpdateCommands(summaries);
            repositoryAddIns.SessionCommands.Process(Assert.Single(repositoryAddIns.SessionCommands.Commands.Values), summaries);

            ISession session = AddInManager.WrapSession(RepositoryManager.User.GetSession(m_Fixture.SessionId));
            LogMessageCommandManager messageCommands = repositoryAddIns.GetSessionManager(session, null).LogMessageCommands;
            ILogMessage[] messages = session.Messages.ToArray();
            messageCommands.UpdateCommands(messages);
            messageCommands.Process(Assert.Single(messageCommands.Commands.Values), messages);

            Assert.Contains("global:" + TestCommand.Name, Calls.All);
            // The ":1" is the number of session summaries passed. The message entry ends with the
            // number of messages the session holds.
            Assert.Contains("session:" + TestSessionCommand.Name + ":1", Calls.All);
            Assert.Contains("messages:" + TestLogMessageCommand.Name + ":" + messages.Length, Calls.All);
        }

        [Fact]
        public void ConfigurationAndUserCredentialsRoundTripThroughTheirFiles()
        {
            GlobalAddIn addIn = m_Manager.GetLoadedAddIn(typeof(TestController).FullName);
            AddInConfiguration configuration = addIn.GetConfiguration();
            configuration.Load();
            configuration.User = new TestUserConfig { Value = "kept" };
            configuration.SetUserCredentials("site", "someone", "secret-word");
            configuration.Save();

            // A new configuration object is loaded after Save, so the values checked come from the
            // files rather than from the object that set them.
            AddInConfiguration reread = addIn.GetConfiguration();
            reread.Load();
            string account;
            string password;
            Assert.Equal("kept", ((TestUserConfig)reread.User).Value);
            Assert.True(reread.GetUserCredentials("site", out account, out password));
            Assert.Equal("someone", account);
            Assert.Equal("secret-word", password);
            // Credentials are found by the key they were saved under; another key finds none.
            Assert.False(reread.GetUserCredentials("other", out account, out password));

            // The credentials are stored encrypted: the password is nowhere in the file.
            string credentialsFile = Directory.GetFiles(m_Manager.ConfigurationPath, "credentials_user_*.bin", SearchOption.AllDirectories).Single();
            Assert.DoesNotContain("secret-word", Encoding.UTF8.GetString(File.ReadAllBytes(credentialsFile)));
        }

        [Fact]
        public void SessionAnalysisGroupsRecurringMessagesAndRunsTheAddInAnalyzers()
        {
            Repository repository = RepositoryManager.User;
            SessionAnalyzer analyzer = new SessionAnalyzer(repository, m_Manager.GetRepositoryManager(repository), repository.GetSession(m_Fixture.SessionId));
            SessionAnalysis builtIn = null;
            // The handler keeps the built-in analysis as it stands when that stage reports
            // completion, during Process.
            analyzer.BuiltInAnalysisComplete += (sender, e) => builtIn = (SessionAnalysis)analyzer.Session.Analysis;

            analyzer.Process();

            Assert.NotNull(builtIn);
            // The error is expected first after ordering by severity. The two "Disk nearly full"
            // warnings, logged with different values, are grouped into one event with two
            // occurrences.
            SessionLogEvent[] events = builtIn.LogEvents.Values.OrderBy(logEvent => logEvent.Severity).ToArray();
            Assert.Equal(2, events.Length);
            Assert.Equal(LogMessageSeverity.Error, events[0].Severity);
            Assert.Equal(1, events[0].Occurrences);
            Assert.Equal("Disk nearly full", events[1].Title);
            Assert.Equal(2, events[1].Occurrences);
            Assert.All(events, logEvent => Assert.NotNull(logEvent.SessionEvent));
            // The add-in's analyzer is expected to have run for this session as well.
            Assert.Contains("analyzed:" + m_Fixture.SessionId, Calls.All);
        }
    }
}
