using System.Collections.Generic;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A class to manage custom context menu commands.
    /// </summary>
    public class ContextMenuSessionSummaryViewManager : ContextMenuViewManager<SessionSummaryViewExtension, ISessionSummaryView>
    {
        /// <summary>
        /// All session summary views come from this add-in manager; this class keeps no list of its
        /// own.
        /// </summary>
        private readonly RepositoryAddInManager m_RepositoryAddInManager;

        #region Constructor

        /// <summary>
        /// Create a context menu manager for session summary views
        /// </summary>
        public ContextMenuSessionSummaryViewManager(RepositoryAddInManager addInManager)
        {
            m_RepositoryAddInManager = addInManager;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True if there is at least one custom session summary view available.
        /// </summary>
        public bool HaveViews
        {
            // The answer is read from the add-in manager on every call, so it follows add-ins as
            // they load or unload.
            get { return m_RepositoryAddInManager.HaveSessionSummaryViews; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the enumeration of views managed by this extension manager.
        /// </summary>
        protected override IList<SessionSummaryViewExtension> GetViews()
        {
            // Returns whatever list the add-in manager gives back, without copying it.
            return (m_RepositoryAddInManager.GetSessionSummaryViews());
        }

        #endregion
    }
}
