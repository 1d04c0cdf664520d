using System;
using Garvatec.Data;
using Garvatec.Windows.UI;


namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A node on the navigation tree that Analyzes and displays Garvatec log sessions.
    /// </summary>
    public class UIRepositoryAnalysisNode : UITreeNode
    {
        #region Constructor

        private readonly UIRepositoryTreeNode m_BaseTreeNode;

        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        /// <param name="container">The container this node lives within</param>
        /// <param name="baseNode">The repository this node views</param>
        public UIRepositoryAnalysisNode(IUIContainer container, UIRepositoryTreeNode baseNode) : base(container, true)
        {
            // The base node is required because Repository and Sessions both read through it on
            // every access.
            if (baseNode == null)
            {
                throw new ArgumentNullException("baseNode");
            }

            m_BaseTreeNode = baseNode;

            Text = "Analyze Sessions";
            ImageKey = @"analysis";
            SelectedImageKey = ImageKey;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The repository running under this node
        /// </summary>
        public IPersistentRepository Repository { get { return m_BaseTreeNode.Repository; } }

        /// <summary>
        /// The tree node that's the parent of this one
        /// </summary>
        public UIRepositoryTreeNode RepositoryNode { get { return m_BaseTreeNode; } }

        /// <summary>
        /// Returns the application/session hierarchy for this repository
        /// </summary>
        public SessionSummaryCollection Sessions { get { return m_BaseTreeNode.Repository.Sessions; } }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Create and open a new Analyzer.  
        /// After creating this node and all subnodes this method is called (though you can also load a saved view.)
        /// </summary>
        protected override IUIView OnOpenView(string viewName)
        {
            // Any non-empty view name yields null, so only the default view can be opened from
            // this node.
            UIRepositoryAnalysisView result = null;

            //right now we only have one kind of view so viewName doesn't matter
            if (string.IsNullOrEmpty(viewName))
            {
                //create if we need to
                result = new UIRepositoryAnalysisView(this);
            }

            return result;
        }

        #endregion
    }
}
