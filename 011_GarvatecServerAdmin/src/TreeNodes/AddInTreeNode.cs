using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    /// <summary>
    /// Browse tree node for the add-ins view of the server
    /// </summary>
    public class AddInTreeNode : UITreeNode
    {
        private readonly ServerContext m_Context;
        private readonly CentralRepository m_Repository;

        public AddInTreeNode(IUIContainer container, ServerContext context, CentralRepository repository) : base(container, false)
        {
            m_Context = context;
            m_Repository = repository;

            //update title and images to reflect our state
            Display();
        }

        /// <summary>
        /// Only the unnamed main view is built; any other name returns null. viewName is read for
        /// its length, so a null name throws.
        /// </summary>
        protected override IUIView OnOpenView(string viewName)
        {
            IUIView view = null;

            if (viewName.Length == 0)
            {
                //this is an unnamed view, which means it is our main view for this node type
                AddInsView repositoryView = new AddInsView();
                view = repositoryView;
                // The view takes its caption from the node label set in Display.
                repositoryView.Text = Text;
                repositoryView.Initialize(m_Repository);
            }

            return view;
        }

        /// <summary>
        /// This function is called just before project-specific tree nodes get loaded.  A tree node can implement this
        /// if it needs to populate it's followup nodes just before they are expanded, instead of before explorer navigation
        /// is complete.  This function is also called when the user double clicks on the node, triggering the default behavior of
        /// expansion.
        /// </summary>
        protected override void OnLoad()
        {
            base.OnLoad(); //call the base class (this gives it a chance to update child nodes)
        }


        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            // The label, and both image keys in the tree's image list, are fixed for this node.
            Text = "Add Ins";
            ImageKey = "addin";
            SelectedImageKey = ImageKey;

            // Display runs from the constructor, so expansion is requested before any child nodes
            // exist.
            Expand();
        }
    }
}
