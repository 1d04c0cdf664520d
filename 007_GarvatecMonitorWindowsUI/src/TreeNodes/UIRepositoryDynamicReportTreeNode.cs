using System;
using Garvatec.Data;
using Garvatec.Windows.UI;


namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A node on the navigation tree that builds reports over Garvatec log sessions.
    /// </summary>
    public class UIRepositoryDynamicReportTreeNode : UITreeNode
    {
        #region Constructor

        private readonly UIRepositoryTreeNode m_BaseTreeNode;

        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        /// <param name="container">The container this node lives within</param>
        /// <param name="baseNode">The repository this node views</param>
        public UIRepositoryDynamicReportTreeNode(IUIContainer container, UIRepositoryTreeNode baseNode)
            : base(container, true)
        {
            // Sessions reads the repository through this node on each access, so it cannot be
            // null.
            if (baseNode == null)
            {
                throw new ArgumentNullException("baseNode");
            }

            m_BaseTreeNode = baseNode;

            Text = "Buid A Report";
            ImageKey = @"report";
            SelectedImageKey = ImageKey;
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// Returns the application/session hierarchy for this repository
        /// This is needed so the 'Group By' has values to show
        /// </summary>
        public SessionSummaryCollection Sessions
        {
            get
            {
                // Read on each access rather than cached, so the dialog gets the repository's
                // current session collection.
                return m_BaseTreeNode.Repository.Sessions;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Create and open a new view with the new Report Builder
        /// After creating this node and all subnodes this method is called (though you can also load a saved view.)        
        /// </summary>
        protected override IUIView OnOpenView(string viewName)
        {
            IUIView result = null;

            if (string.IsNullOrEmpty(viewName))
            {
                // The report builder is a dialog returned as the view; a non-empty view name
                // returns null.
                var dialog = new UIRepositoryDynamicReportDialog();
                dialog.Initialize(Sessions);
                result = dialog;
            }

            return result;
        }

        #endregion
    }
}
