/*
 * Builds a folder whose children are one dynamic folder per distinct application version among its
 * sessions, each child filtering sessions to that version.
 */
using System;

using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// This node has child nodes for every application in the file set
    /// </summary>
    public class ApplicationTreeNode : DistinctValueListTreeNode<Version>
    {
        /// <summary>
        /// Passing true makes the base create the deferred-expand placeholder node.
        /// </summary>
        public ApplicationTreeNode(IUIContainer container, UIRepositoryTreeNode baseNode, string caption, SessionFilter filter)
            : base(container, baseNode, caption, filter, true)
        {}

        protected override UITreeNode OnChildNodeCreate(Version value)
        {
            // Null versions never reach here because the base sync loop skips them, and it sets
            // the Tag after this returns.
            return (new UIRepositoryDynamicFolderTreeNode(Container, RepositoryNode, value.ToString(), new SessionFilter { ApplicationVersion = value }, false));
        }

        protected override DistinctValueList<ISessionSummary, Version> OnValueListInitialize()
        {
            return Sessions.ApplicationVersions;
        }
    }
}
