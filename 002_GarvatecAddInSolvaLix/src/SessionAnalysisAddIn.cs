using System;
using System.Collections.Generic;

using Garvatec.AddIn.SolvaLix.Internal;
using Garvatec.AddIn.SolvaLix.Properties;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Files the errors of sessions in Gemini: automatically for each session the host analyses (when automatic analysis
    /// is enabled), and on request for the sessions a user selects.
    /// </summary>
    public class SessionAnalysisAddIn : ISessionAnalyzer, ISessionCommand
    {
        private const string LogCategory = "AddIn.SolvaLix.Session Analysis";
        private const string AnalyzeCommandName = "analyzeSessions";

        private IRepositoryAddInContext m_Context;
        private AddInController m_Controller;

        /// <summary>
        /// Nothing is held between calls.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Takes the add-in's controller from the context.
        /// </summary>
        public void Initialize(IRepositoryAddInContext context)
        {
            m_Context = context;
            m_Controller = (AddInController)context.Controller;
        }

        /// <summary>
        /// The configuration is read from the controller on each use, so there is nothing to reload.
        /// </summary>
        public void ConfigurationChanged()
        {
        }

        /// <summary>
        /// Files the session's errors when automatic analysis is enabled where this host runs: on the Hub by the Hub's
        /// configuration, anywhere else by the user's.
        /// </summary>
        public void Process(ISession session)
        {
            bool onHub = (m_Context.Environment == GarvatecEnvironment.Hub) || (m_Context.Environment == GarvatecEnvironment.DevelopmentHub);
            bool enabled = onHub
                ? (m_Controller.HubConfiguration != null) && m_Controller.HubConfiguration.EnableAutomaticAnalysis
                : (m_Controller.UserConfiguration != null) && m_Controller.UserConfiguration.EnableAutomaticAnalysis;

            if (enabled == false)
            {
                return;
            }

            SubmitErrors(session);
        }

        /// <summary>
        /// Registers the command that files the selected sessions' errors.
        /// </summary>
        public void RegisterCommands(IUserInterfaceContext controller)
        {
            controller.RegisterCommand(AnalyzeCommandName, false, "Send Errors to Gemini", "File the errors of the selected sessions as Gemini issues", null, Resources.favicon);
        }

        /// <summary>
        /// The command needs a selection and a configured server.
        /// </summary>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller, IList<ISessionSummary> sessionSummaries)
        {
            bool configured = (m_Controller.CommonConfiguration != null) && (string.IsNullOrEmpty(m_Controller.CommonConfiguration.Url) == false);
            controller.UpdateCommand(AnalyzeCommandName, configured && (sessionSummaries != null) && (sessionSummaries.Count > 0));
        }

        /// <summary>
        /// Files the errors of each selected session, whatever the automatic analysis setting.
        /// </summary>
        public void Process(IUserInterfaceContext controller, string commandName, IList<ISessionSummary> sessionSummaries)
        {
            if (commandName != AnalyzeCommandName)
            {
                return;
            }

            foreach (ISessionSummary summary in sessionSummaries)
            {
                try
                {
                    SubmitErrors(m_Context.Repository.LoadSession(summary.Id));
                }
                catch (Exception ex)
                {
                    // One session that cannot be loaded or filed leaves the others to be filed.
                    m_Context.Log.Error(ex, LogCategory, "Unable to send session errors to Gemini", "Session Id: {0}\r\nException: {1}", summary.Id, ex.Message);
                }
            }
        }

        /// <summary>
        /// Files each distinct error (error and critical messages, one issue per fingerprint) of the session in the
        /// project its mapping names; sessions no mapping matches are skipped.
        /// </summary>
        private void SubmitErrors(ISession session)
        {
            Mapping target = m_Controller.FindTarget(session);
            if (target == null)
            {
                m_Context.Log.Information(LogCategory, "Session not sent to Gemini because no mapping matches it", "Session Id: {0}\r\nProduct: {1}\r\nApplication: {2}\r\nVersion: {3}",
                    session.Id, session.Summary.Product, session.Summary.Application, session.Summary.ApplicationVersion);
                return;
            }

            HashSet<string> fingerprints = new HashSet<string>(StringComparer.Ordinal);
            int submitted = 0;
            foreach (ILogMessage message in session.Messages)
            {
                if ((message.Severity != LogMessageSeverity.Critical) && (message.Severity != LogMessageSeverity.Error))
                {
                    continue;
                }

                // ErrorInfo gathers every occurrence of the error in the session, so each fingerprint is filed once.
                ErrorInfo error = new ErrorInfo(message);
                if (fingerprints.Add(error.Fingerprint) == false)
                {
                    continue;
                }

                new IssueWriter(m_Context.Log, error).Submit(m_Controller, target);
                submitted++;
            }

            m_Context.Log.Verbose(LogCategory, "Session errors sent to Gemini", "Session Id: {0}\r\nDistinct errors: {1}\r\nProject Id: {2}", session.Id, submitted, target.ProjectId);
        }
    }
}
