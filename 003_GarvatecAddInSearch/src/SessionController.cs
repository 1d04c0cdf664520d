using Garvatec.AddIn.Search.Internal;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// Controller for the Log Message viewer.
    /// </summary>
    public class SessionController : ISessionController
    {
        /// <summary>
        /// Context and session are stored by Initialize and are not read anywhere else in this
        /// class.
        /// </summary>
        private ISessionAddInContext m_Context;
        private ISession m_Session;

        /// <summary>
        /// Holds only the last search result passed to Open; later state of other types leaves it
        /// unchanged.
        /// </summary>
        private SearchResult m_LastSearchResult;

        #region Implementation of ISessionController

        /// <summary>
        /// Releases all resources held by the controller
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Initialize the controller
        /// </summary>
        /// <param name="context"></param>
        /// <param name="session"></param>
        public void Initialize(ISessionAddInContext context, ISession session)
        {
            m_Context = context;
            m_Session = session;
        }

        /// <summary>
        /// Configures the session view to open and select a particular object (message, sample, metric, etc.) in the session.
        /// To select an object, specify the state as the object. To specify both object and state, specify the state as a string array where
        /// the first array element is the object guid as a string, and the second array element is the state as a string.
        /// </summary>
        /// <param name="state"></param>
        public void Open(object state)
        {
            // State that is not a SearchResult, including null, is ignored and keeps the previous
            // result.
            SearchResult result = state as SearchResult;

            if (result != null)
            {
                m_LastSearchResult = result;
            }
        }

        /// <summary>
        /// Called to let the controller know that the user has changed one of the AddIn.Options tunables
        /// </summary>
        public void ConfigurationChanged()
        {
        }
        #endregion

        /// <summary>
        /// The last results, used by the view to restore the previous state.
        /// </summary>
        internal SearchResult LastSearchResult { get { return m_LastSearchResult; } }
    }
}
