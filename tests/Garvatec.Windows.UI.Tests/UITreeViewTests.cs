/*
 * Checks UITreeView and UITreeNode with a FolderNode that loads its children lazily and opens a
 * NodeView on selection, reporting to a RecordingContainer. The tests cover three things: a node
 * loads once across repeated expands; reselecting a node activates its existing view instead of
 * opening another; and a closed view is dropped from the node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace Garvatec.Windows.UI.Tests
{
    public class UITreeViewTests
    {
        [Fact]
        public void ExpandingANodeLoadsItsChildrenOnce()
        {
            var container = new RecordingContainer();
            using (var tree = new UITreeView())
            {
                var folder = new FolderNode(container, "Sessions", 2);
                tree.Nodes.Add(folder);

                // Expand, collapse, expand: only the first expand should trigger OnLoad, so Loads
                // ends at 1.
                folder.Expand();
                folder.Collapse();
                folder.Expand();

                Assert.Equal(1, folder.Loads);
                Assert.Equal(new[] { "Sessions 1", "Sessions 2" }, new[] { folder.Nodes[0].Text, folder.Nodes[1].Text });
                Assert.True(folder.IsExpanded);
            }
        }

        [Fact]
        public void SelectingANodeOpensItsViewOnceAndClosingTheViewForgetsIt()
        {
            var container = new RecordingContainer();
            using (var form = new Form())
            using (var tree = new UITreeView())
            {
                form.Controls.Add(tree);
                // The form is shown so the tree control exists and selection events fire.
                form.Show();
                var first = new FolderNode(container, "First", 0);
                var second = new FolderNode(container, "Second", 0);
                tree.Nodes.Add(first);
                tree.Nodes.Add(second);

                tree.SelectedNode = second;
                tree.SelectedNode = first;
                // The third selection finds Second's view already open, so it is activated rather
                // than displayed again.
                tree.SelectedNode = second;

                Assert.Equal(new[] { "Second", "First" }, container.Displayed.ConvertAll(view => view.Text));
                Assert.Equal(new[] { "Second" }, container.Activated.ConvertAll(view => view.Text));

                ((NodeView)second.Views[string.Empty]).Close(CloseReason.UserClosing);
                Assert.Empty(second.Views);
            }
        }

        [Fact]
        public void ACancelledSelectionOpensNoView()
        {
            var container = new RecordingContainer();
            using (var form = new Form())
            using (var tree = new UITreeView())
            {
                // Cancelling every BeforeSelect means the selection never happens, so no view
                // opens and nothing loads.
                tree.BeforeSelect += (sender, e) => e.Cancel = true;
                form.Controls.Add(tree);
                form.Show();
                var first = new FolderNode(container, "First", 2);
                tree.Nodes.Add(first);

                tree.SelectedNode = first;

                Assert.Empty(container.Displayed);
                Assert.Equal(0, first.Loads);
            }
        }

        /// <summary>A node that adds a number of children when loaded and opens a view named after itself.</summary>
        private class FolderNode : UITreeNode
        {
            /// <summary>
            /// The number of children OnLoad will create; zero makes a leaf.
            /// </summary>
            private readonly int m_Children;

            public FolderNode(IUIContainer container, string text, int children)
                : base(container)
            {
                Text = text;
                m_Children = children;
                if (children > 0)
                {
                    // A placeholder expand node makes the tree show an expand glyph before any
                    // real children exist.
                    CreateExpandNode();
                }
            }

            public int Loads { get; private set; }

            protected override void OnLoad()
            {
                Loads++;
                // The placeholder is removed first; otherwise it would remain as an extra child
                // beside the real ones.
                RemoveExpandNode();
                for (int index = 1; index <= m_Children; index++)
                {
                    // Children get zero children of their own, so they are leaves with no expand
                    // node.
                    Nodes.Add(new FolderNode(Container, Text + " " + index, 0));
                }
            }

            protected override IUIView OnOpenView(string viewName)
            {
                // The requested view name is ignored; each view takes the node's text, which the
                // container assertions compare.
                return new NodeView(Text);
            }
        }

        private class NodeView : IUIView
        {
            public NodeView(string text)
            {
                Text = text;
            }

            public event EventHandler ViewClosed;

            public event FormClosingEventHandler ViewClosing;

            public string Text { get; private set; }

            public bool Close(CloseReason closeReason)
            {
                // Cancel starts false, so the close proceeds unless a ViewClosing handler sets it.
                var closing = new FormClosingEventArgs(closeReason, false);
                if (ViewClosing != null)
                {
                    ViewClosing(this, closing);
                }
                if (closing.Cancel)
                {
                    // A cancelled close returns false without raising ViewClosed, so the owner
                    // keeps the view.
                    return false;
                }
                if (ViewClosed != null)
                {
                    ViewClosed(this, EventArgs.Empty);
                }
                return true;
            }

            public void RefreshData()
            {
            }
        }
    }
}
