using System;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A wrapper for all session analyzer extensions.
    /// </summary>
    /// <remarks>Only a single instance of each session analyzer extension is loaded at any given time, as analyzers are
    /// expected to process all open session repositories at the same time.</remarks>
    public class SessionAnalyzerExtension : LoadedExtension<ISessionAnalyzer>
    {
        /// <summary>
        /// Kept so it can be passed into the analyzer's Initialize, which runs when the extension
        /// is created.
        /// </summary>
        private readonly RepositoryAddIn m_RepositoryAddIn; //the addin this is part of.

        /// <summary>
        /// Create a new session analyzer wrapper
        /// </summary>
        /// <param name="registeredType"> </param>
        /// <param name="repositoryAddIn"></param>
        public SessionAnalyzerExtension(RegisteredExtensionType<ISessionAnalyzer> registeredType, RepositoryAddIn repositoryAddIn)
            : base (registeredType)
        {
            m_RepositoryAddIn = repositoryAddIn;
        }

        /// <summary>
        /// Process a session.  Invokes the extension.
        /// </summary>
        /// <param name="session"></param>
        public void Process(ISession session)
        {
            // The property is read once so the same instance is used for the whole call. There is
            // no null check here, unlike in SessionCommandExtension.
            ISessionAnalyzer extension = Extension;
            extension.Process(session);
        }

        /// <inheritdoc />
        protected override void OnInitialize(ISessionAnalyzer newExtension)
        {
            newExtension.Initialize(m_RepositoryAddIn);
        }

        /// <inheritdoc />
        protected override void OnConfigurationChanged(object sender, EventArgs args)
        {
            // Exceptions from add-in code are logged, not rethrown, so one add-in cannot break the
            // configuration-change notification for the host.
            try
            {
                Extension.ConfigurationChanged();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update", "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Session Analyzer", Name, ex.Message);
            }
        }
    }
}
