using System;
using System.ComponentModel;

using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A enumerated list of distinct values with nodes for each
    /// </summary>
    public abstract class DistinctValueListTreeNode<T> : UIRepositoryDynamicFolderTreeNode
        where T : class, IEquatable<T>, IComparable<T>
    {
        /// <summary>
        /// Source of the distinct values; each non-null value gets one child node.
        /// </summary>
        private DistinctValueList<ISessionSummary, T> m_ValueList;

        protected abstract UITreeNode OnChildNodeCreate(T value);
        protected abstract DistinctValueList<ISessionSummary, T> OnValueListInitialize();

        public DistinctValueListTreeNode(IUIContainer container, UIRepositoryTreeNode baseNode, string caption, SessionFilter filter, bool allowDeferredExpand)
            : base(container, baseNode, caption, filter, allowDeferredExpand)
        { }

        protected override void OnLoad()
        {
            //this is where child nodes are loaded - so now put some of your own in to your heart's content
            base.OnLoad();

            // The value list is read only after base.OnLoad, so child nodes already loaded by the
            // base exist before syncing.
            m_ValueList = OnValueListInitialize();

            if (m_ValueList == null)
            { throw new InvalidOperationException("No value list is available for the current node"); }

            //Look through the Value List and build/validate the node list
            OnListSynchronize();

            //We don't unsubscribe this when we close because we may use the child
            //collection on dynamic search folders to get an up to date enumeration of what values are available.
            m_ValueList.ListChanged += ValueList_Changed;
        }

        protected override void OnClosed()
        {
            if (m_ValueList != null)
            {
                // Unsubscribe on close so a closed node is not rebuilt when the shared value list
                // changes.
                m_ValueList.ListChanged -= ValueList_Changed;
            }

            base.OnClosed();
        }

        /// <summary>
        /// Merges the sorted value list into the child nodes in one pass. Nodes must stay in the
        /// same ascending CompareTo order and each Tag must hold its value. Example: values [1.0,
        /// 2.0], nodes [1.0, 1.5, 2.0] removes the 1.5 node.
        /// </summary>
        protected virtual void OnListSynchronize()
        {
            int skippedNodes = 0;
            for (int valueIndex = 0; valueIndex < m_ValueList.Count; valueIndex++)
            {
                T value = m_ValueList[valueIndex].Value;

                if (value == null)
                {
                    //skip that value...
                    skippedNodes++;
                    continue; //we don't provide tree nodes for missing values
                }

                // Null values get no node, so each skipped one shifts the matching node position
                // down by one.
                int nodeIndex = valueIndex - skippedNodes;
                bool nodeFound = false;
                do
                {
                    // Past the last node, so this value is appended at the end.
                    if (nodeIndex == Nodes.Count)
                    {
                        //Goes at the tail of the list...
                        UITreeNode insertNode = OnChildNodeCreate(value);
                        
                        //Set the tag, which isn't done automatically and we need for this stuff...
                        insertNode.Tag = value;

                        Nodes.Add(insertNode);
                        insertNode.Register();

                        nodeFound = true;
                    }
                    else
                    {
                        // The Tag cast assumes every child was created by this loop; any other
                        // child node would break it.
                        T nodeValue = (T)Nodes[nodeIndex].Tag;

                        int comparison = value.CompareTo(nodeValue);

                        if (comparison == 0)
                        {
                            //This node HAS this value, so we're done and this is the right spot!
                            nodeFound = true;
                        }
                        else if (comparison < 0)
                        {
                            //We need to insert a new node here - our current node is larger and should come after the
                            //new one we're going to create in this position
                            
                            //Goes at the some position on the list...
                            UITreeNode insertNode = OnChildNodeCreate(value);

                            //Set the tag, which isn't done automatically and we need for this stuff...
                            insertNode.Tag = value;

                            Nodes.Insert(nodeIndex, insertNode);
                            insertNode.Register();

                            nodeFound = true;
                        }
                        else
                        {
                            //it's not in our list - we should delete this node and then continue the loop. We don't want to
                            //increment the index or it will leave a hole in the collection.
                            //(this shouldn't happen frequently, maybe if there are cascading deletes)
                            TreeView.RemoveNode((UITreeNode)Nodes[nodeIndex]);
                        }
                    }
                }
                while (nodeFound == false);
            }

            //anything left past the last value is no longer in the list, so remove it.
            while (Nodes.Count > m_ValueList.Count - skippedNodes)
            {
                TreeView.RemoveNode((UITreeNode)Nodes[Nodes.Count - 1]);
            }
        }

        private void ValueList_Changed(object sender, ListChangedEventArgs e)
        {
            // Any list change triggers a full resynchronize rather than a change based on the
            // event's item index.
            OnListSynchronize();
        }
    }
}
