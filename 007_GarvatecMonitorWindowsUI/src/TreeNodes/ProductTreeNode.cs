using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Windows.UI;


namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node for the top-level product items
    /// </summary>
    public class ProductTreeNode : DistinctValueListTreeNode<string>
    {
        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        /// <param name="container">Required</param>
        /// <param name="baseNode">Required</param>
        /// <param name="caption">Required</param>
        /// <param name="filter"></param>
        public ProductTreeNode(IUIContainer container, UIRepositoryTreeNode baseNode, string caption, SessionFilter filter)
            : base(container, baseNode, caption, filter, true)
        {}

        /// <summary>
        /// Create the child node for the given application, filtered to that application.
        /// </summary>        
        protected override UITreeNode OnChildNodeCreate(string value)
        {
            // Each distinct application value becomes a child node whose filter is limited to that
            // one application.
            return new ApplicationTreeNode(Container, RepositoryNode, value, new SessionFilter() {Application = value});
        }

        /// <summary>
        /// Gets the Products list from the repository
        /// </summary>
        protected override DistinctValueList<ISessionSummary, string> OnValueListInitialize()
        {
            // Child nodes are built from the distinct application values of the repository's
            // sessions.
            return Sessions.Applications;
        }

        
    }
}
