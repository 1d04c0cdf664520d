using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// Handles commands that find the Repository and loads sessions into it.
    /// </summary>
    public class LogMessageAnalyzer : ISessionAnalyzer, ISessionCommand
    {
        /// <summary>
        /// Set once by Initialize and read by every indexing and exclusion path, so Initialize must
        /// run before any Process call.
        /// </summary>
        private IRepositoryAddInContext m_Context;

        #region IDisposable Members

        /// <summary>
        /// Performs standard dispose pattern operations.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region ISessionAnalyzer Members

        /// <summary>
        /// Called immediately after the analyzer is created.  This allows it to save its context for
        /// later use.
        /// </summary>
        /// <param name="context">The current context of the repository add-in.</param>
        public void Initialize(IRepositoryAddInContext context)
        {
            m_Context = context;
        }

        /// <summary>
        /// Called when the configuration is changed in some way.
        /// </summary>
        public void ConfigurationChanged()
        {
        }

        #endregion

        #region ISessionCommand Members

        /// <summary>
        /// Register the commands provided by this object with the Analyst user interface
        /// </summary>
        /// <param name="controller"></param>
        public void RegisterCommands(IUserInterfaceContext controller)
        {
            // The command names registered here must match the case labels in Process exactly, or
            // the command is silently ignored.
            controller.RegisterCommand("ExcludeSession", false, "Exclude From Search", "Remove this session from the log message search index so its content won't show up in searches", "LogMessageSearch", null);
            controller.RegisterCommand("IndexSession", false, "Index For Search", "Reindex this session into the log message search index so the latest content can be searched", "LogMessageSearch", null);
        }

        /// <summary>
        /// Called before the Analyst user interface enables commands and presents them to the user so that
        /// the commands can be modified (such as refreshing them, hiding them, etc).
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="sessionSummaries"></param>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller, IList<ISessionSummary> sessionSummaries)
        {
        }

        /// <summary>
        /// Handles the command - by removing sessions from the search index or reindexing them.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="commandName"></param>
        /// <param name="sessionSummaries"></param>
        public void Process(IUserInterfaceContext controller, string commandName, IList<ISessionSummary> sessionSummaries)
        {
            //we wind up getting called here for every command
            switch(commandName)
            {
                // Any other command name falls through the switch and does nothing, since Process
                // is called for every command.
                case "ExcludeSession":
                    ExcludeSessions(sessionSummaries);
                    break;

                case "IndexSession":
                    IndexSessions(sessionSummaries);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Processes a session for inclusion in the search index.
        /// </summary>
        /// <param name="session">The session being processed for inclusion in the repository.</param>
        public void Process(ISession session)
        {
            //figure out whether the session should be indexed or not
            IndexRule containingRule = null;
            // Configuration.Common is cast directly, so it must be a CommonConfig or null; a
            // different type throws InvalidCastException.
            CommonConfig config = (CommonConfig)m_Context.Configuration.Common;

            // When IndexAllSessions is true, containingRule stays null, which IndexSession reads
            // as "index every severity".
            if(config == null || config.IndexAllSessions == false)
            {
                //we're not just flat out including all sessions, so figure out if we're supposed to use rules or not
                if (config == null || config.IndexRules == null || config.IndexRules.Count == 0)
                {
                    //no index rules and told us not to index everything... so don't index anything
                    m_Context.Log.Verbose("Log Message Search.Indexer", "Search indexer is skipping session because it doesn't match a current index rule", "There are no index rules configured, and index all sessions is turned off.");
                    return;
                }

                //OK, so we check to see if any of our rules match
                containingRule = config.IndexRules.FindMatch(session.Summary.Product, session.Summary.Application, session.Summary.ApplicationVersion.ToString());

                // FindMatch matches on product, application and version text; no match means the
                // session is skipped without touching the index.
                if(containingRule == null)
                {
                    //no matching index rules, so we skip indexing
                    m_Context.Log.Verbose("Log Message Search.Indexer", "Search indexer is skipping session because it doesn't match a current index rule", "There are {0} rules configured.", config.IndexRules.Count);
                    return;
                }
            }
            
            // Reached either with all sessions indexed (null rule) or with the first matching
            // rule, whose MinSeverity then filters messages.
            IndexSession(session, containingRule);
        }

        /// <summary>
        /// Builds one SearchRepository for the whole batch; an empty list removes nothing and
        /// writes no log entries.
        /// </summary>
        private void ExcludeSessions(IList<ISessionSummary> sessionSummaries)
        {
            Garvatec.AddIn.Search.Internal.SearchRepository searchIndex = new Garvatec.AddIn.Search.Internal.SearchRepository(m_Context);

            foreach (ISessionSummary sessionSummary in sessionSummaries)
            {
                m_Context.Log.Information("Log Message Search.Indexer", "Removing session from index at user request", 
                                           "The session {0} is being deleted from the index so it won't show in search results.", sessionSummary.Id);
                searchIndex.RemoveSession(sessionSummary.Id);
            }
        }

        /// <summary>
        /// Passes a null rule, so a user-requested reindex skips the index rules and includes every
        /// severity.
        /// </summary>
        private void IndexSessions(IList<ISessionSummary> sessionSummaries)
        {
            foreach(ISessionSummary sessionSummary in sessionSummaries)
            {
                //we originally tried to do nice aggregate stuff for multiple summaries... but since we have to load the individual sessions to index
                //them (only way to get the list of log messages), there wasn't much point to trying to group them together.  Also we don't have enough
                //of an indexing rule level of detail to know whether we should index all sessions or not - that would have to have happened earlier
                IndexSession(sessionSummary.Session(), null);
            }
        }

        /// <summary>
        /// A null restrictionRule means no severity filter; the old session content is removed
        /// first so reindexing replaces it rather than adding duplicates.
        /// </summary>
        private void IndexSession(ISession session, IndexRule restrictionRule)
        {
            // Counts distinct index rows written across all four element kinds, not messages; a
            // session of 10 messages that all share one caption and have no description, details
            // or exception gives 1.
            long resultsCount = 0;

            //Now we have a selected session and now we need to index it
            Stopwatch timer = Stopwatch.StartNew();
            // session.MessageCount is the unfiltered total, so it can be larger than the number of
            // messages actually indexed under a severity rule.
            m_Context.Log.Verbose("Log Message Search.Indexer", "Indexing session for log message searching", "Name: {0} - {1}\r\nComputer: {2}\r\nSession Started: {3}\r\nId: {4}\r\nTotal Messages: {5:N0}\r\n",
                                  session.Summary.Product, session.Summary.Application, session.Summary.HostName, session.Summary.StartDateTime, session.Id, session.MessageCount);

            Garvatec.AddIn.Search.Internal.SearchRepository searchIndex = new Garvatec.AddIn.Search.Internal.SearchRepository(m_Context);

            //remove the prior session contents from the index
            searchIndex.RemoveSession(session.Id);

            //Figure out the filtered message collection we're actually going to index
            var messages = (restrictionRule == null || restrictionRule.MinSeverity == LogMessageSeverity.Verbose) ? session.Messages : 
                                    session.Messages.Where(message => message.Severity <= restrictionRule.MinSeverity);
            
            //index unique log messages
            var results = messages.GroupBy(message => message.Caption).Select(uniqueMessages => new {
                                                                                                     Message = uniqueMessages.Key,
                                                                                                     Occurrences = uniqueMessages.Count(),
                                                                                                     FirstOccurrence = uniqueMessages.Min(message => message.Timestamp),
                                                                                                     LastOccurrence = uniqueMessages.Max(message => message.Timestamp)
                                                                                                     });
            // One row per distinct caption, holding the occurrence count and the earliest and
            // latest timestamp; for example, three messages with the same caption at 10:00, 10:05
            // and 10:02 give Occurrences 3, First 10:00, Last 10:05.
            foreach(var result in results)
            {
                searchIndex.AddLogContent(session.Id, Garvatec.AddIn.Search.Internal.LogDataElement.Caption, result.Message, result.FirstOccurrence, result.LastOccurrence, result.Occurrences);
                resultsCount++;
            }

            //index message descriptions
            results = messages.Where(message => !String.IsNullOrEmpty(message.Description)).GroupBy(message => message.Description).Select(uniqueMessages => new {
                                                                                                                                                            Message = uniqueMessages.Key,
                                                                                                                                                            Occurrences = uniqueMessages.Count(),
                                                                                                                                                            FirstOccurrence = uniqueMessages.Min(message => message.Timestamp),
                                                                                                                                                            LastOccurrence = uniqueMessages.Max(message => message.Timestamp)
                                                                                                                                                            });
            // Empty or null descriptions are dropped before grouping, so blank text never becomes
            // an index row.
            foreach (var result in results)
            {
                searchIndex.AddLogContent(session.Id, Garvatec.AddIn.Search.Internal.LogDataElement.Description, result.Message, result.FirstOccurrence, result.LastOccurrence, result.Occurrences);
                resultsCount++;
            }

            //index message details
            results = messages.Where(message => !String.IsNullOrEmpty(message.Details)).GroupBy(message => message.Details).Select(uniqueMessages => new {
                                                                                                                                                     Message = uniqueMessages.Key,
                                                                                                                                                     Occurrences = uniqueMessages.Count(),
                                                                                                                                                     FirstOccurrence = uniqueMessages.Min(message => message.Timestamp),
                                                                                                                                                     LastOccurrence = uniqueMessages.Max(message => message.Timestamp)
                                                                                                                                                     });
            // Details follow the same rule as descriptions: only non-empty text is grouped and
            // stored.
            foreach (var result in results)
            {
                searchIndex.AddLogContent(session.Id, Garvatec.AddIn.Search.Internal.LogDataElement.Details, result.Message, result.FirstOccurrence, result.LastOccurrence, result.Occurrences);
                resultsCount++;
            }

            //check message exceptions
            var exceptionResults = new List<LogMessageException>();

            // messages is a deferred query that gets enumerated again here, so every Where and
            // GroupBy above re-reads session.Messages.
            foreach (var message in messages)
            {
                //we map out the chain of internal exceptions to get the total exceptions.
                for (IExceptionInfo loopException = message.Exception; loopException != null; loopException = loopException.InnerException)
                {
                    // Each level of an inner exception chain becomes its own entry, so a message
                    // whose exception wraps two inner exceptions contributes three.
                    exceptionResults.Add(new LogMessageException(message, loopException));
                }
            }

            // Timestamps come from the owning log message, so every exception in one chain shares
            // that message's time.
            results = exceptionResults.Where(messageException => !String.IsNullOrEmpty(messageException.Exception.Message))
                             .GroupBy(messageException => messageException.Exception.Message)
                             .Select(uniqueMessages => new
                                                       {
                                                           Message = uniqueMessages.Key,
                                                           Occurrences = uniqueMessages.Count(),
                                                           FirstOccurrence = uniqueMessages.Min(logMessage => logMessage.Message.Timestamp),
                                                           LastOccurrence = uniqueMessages.Max(logMessage => logMessage.Message.Timestamp)
                                                       });
            // Exception messages are stored under the Exception element, separately from caption,
            // description and details text, even when the strings are identical.
            foreach (var result in results)
            {
                searchIndex.AddLogContent(session.Id, Garvatec.AddIn.Search.Internal.LogDataElement.Exception, result.Message, result.FirstOccurrence, result.LastOccurrence, result.Occurrences);
                resultsCount++;
            }

            // Timing covers the removal of old content plus all four indexing passes.
            timer.Stop();
            m_Context.Log.Verbose("Log Message Search.Indexer", "Completed indexing session for log message searching", "Total unique log elements: {0:N0}\r\nTotal Messages: {1:N0}\r\nTime to index: {2:N0}ms", resultsCount, session.MessageCount, timer.ElapsedMilliseconds);
        }

        /// <summary>
        /// A container to couple log messages and their exceptions for the index queries
        /// </summary>
        private class LogMessageException
        {
            public ILogMessage Message { get; private set; }
            public IExceptionInfo Exception { get; private set; }

            /// <summary>
            /// Pairs an exception with its message so the grouping above can reach the message's
            /// timestamp.
            /// </summary>
            public LogMessageException(ILogMessage message, IExceptionInfo exception)
            {
                Message = message;
                Exception = exception;
            }
        }
    }
}
