/*
 * Runs log searches one at a time on the thread pool, where only the most recently requested
 * search may deliver results. SearchAsync raises SearchStarting and a status message on the
 * caller's thread, records the arguments as current under m_Lock and queues AsyncSearch.
 * AsyncSearch compares its arguments with the current ones by reference before and after querying
 * the repository and drops superseded work. StatusUpdated and SearchComplete are raised from the
 * worker thread, so UI subscribers must marshal to their own thread.
 */
using System;
using System.Data;
using System.Threading;
using Garvatec.Analyst.AddIn;

namespace Garvatec.AddIn.Search.Internal
{
    internal class SearchEngine
    {
        private readonly IAddInContext m_Context;


        private SearchArguments m_CurrentSearchArguments;
        private string m_StatusMessage;
        private SearchRepository m_Repository;

        public event EventHandler SearchStarting;
        public event SearchMessageHandler StatusUpdated;
        public event SearchResultHandler SearchComplete;

        public SearchEngine(IAddInContext context)
        {
            m_Context = context;
            m_Repository = new SearchRepository(context);
            m_StatusMessage = null;
        }

        public void SearchAsync(SearchArguments args)
        {
            OnSearchStarting(new EventArgs());

            SetStatusMessage("Searching for log messages matching " + args);

            // Setting the current arguments replaces any search still running, which will notice
            // on its next check and stop.
            lock(m_Lock)
            {
                m_CurrentSearchArguments = args;

                //just queue up the gates work on the thread pool
                ThreadPool.QueueUserWorkItem(AsyncSearch, args);
            }
        }

        public string StatusMessage
        {
            get {
                // Locked because worker threads write the message through SetStatusMessage.
                lock(m_Lock)
                {
                    return m_StatusMessage;
                }
            }
        }

        #region Private methods

        protected void OnSearchStarting(EventArgs e)
        {
            var handler = SearchStarting;

            if(handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnStatusUpdated(SearchMessageEventArgs e)
        {
            SearchMessageHandler eventHandler = StatusUpdated;
            if(eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        protected void OnSearchComplete(SearchResultEventArgs e)
        {
            SearchResultHandler eventHandler = SearchComplete;
            if(eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        private void AsyncSearch(object state)
        {
            try
            {
                var args = (SearchArguments)state;

                lock(m_Lock){
                    if (ReferenceEquals(args, m_CurrentSearchArguments) == false)
                    {
                        return;  //not what we're supposed to be doing now - kill this search.
                    }
                }

                //and do the search
                try
                {
                    // This call can be slow, so it runs outside the lock; another SearchAsync may
                    // replace the current arguments meanwhile, hence the check again afterwards.
                    DataSet results = m_Repository.SearchLogContent(args.FullTextSearchQuery, args.MaxResults, args.SessionId, args.Element, args.RangeStart, args.RangeEnd);

                    lock(m_Lock)
                    {
                        if (ReferenceEquals(args, m_CurrentSearchArguments) == false)
                        {
                            //not what we want now - kill the search it and return
                            results.Dispose();
                            return;
                        }
                    }

                    // Assumes the result set has at least one table; {0:N0} formats the count with
                    // group separators and no decimals, such as 1,234.
                    SetStatusMessage(string.Format("Search Complete.  Found {0:N0} records.", results.Tables[0].Rows.Count));

                    OnSearchComplete(new SearchResultEventArgs(args, results));
                }
                catch(Exception)
                {
                    // Any query failure becomes a status message plus a SearchComplete with null
                    // results, whose IsValid is false.
                    SetStatusMessage("Unable to complete search.  Check that the query is valid.");

                    OnSearchComplete(new SearchResultEventArgs(args, null));
                }
            }
            catch(Exception ex)
            {
                // Catches failures outside the query, including those raised by event handlers
                // called from the inner catch.
                m_Context.Log.ReportException(ex, "Log Message Search.Search Engine", true, false);
            }
        }

        private void SetStatusMessage(string message)
        {
            // The event is raised after the lock is released, so handlers can read StatusMessage
            // without blocking.
            lock(m_Lock)
            {
                m_StatusMessage = message;
            }

            OnStatusUpdated(new SearchMessageEventArgs(message));
        }
        #endregion

        /// <summary>
        /// A field initializer, so it is set before the constructor body runs.
        /// </summary>
        private readonly object m_Lock = new object();
    }

    internal class SearchResultEventArgs : EventArgs
    {
        public SearchResultEventArgs(SearchArguments arguments, DataSet results)
        {
            Arguments = arguments;
            Results = results;
            // False only when the search failed, since the success path always passes a DataSet.
            IsValid = (results != null);
        }

        public bool IsValid { get; private set; }

        public SearchArguments Arguments { get; private set; }
        public DataSet Results { get; private set; }
    }

    internal class SearchMessageEventArgs : EventArgs
    {
        public SearchMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
