using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    /// <summary>
    /// The browse tree node for the live sessions view of a mounted central repository
    /// </summary>
    public class LiveSessionsTreeNode : UITreeNode
    {
        private readonly ServerContext m_Context;
        private readonly CentralRepository m_Repository;

        public LiveSessionsTreeNode(IUIContainer container, ServerContext context, CentralRepository repository) : base(container, false)
        {
            m_Context = context;
            m_Repository = repository;

            //update title and images to reflect our state
            Display();
        }

        /// <summary>
        /// Only the unnamed main view is built; any other name returns null, and a null name
        /// throws.
        /// </summary>
        protected override IUIView OnOpenView(string viewName)
        {
            IUIView view = null;

            if (viewName.Length == 0)
            {
                //this is an unnamed view, which means it is our main view for this node type
                LiveSessionsView liveView = new LiveSessionsView();
                view = liveView;
                liveView.Text = Text;
                // Unlike the add-in view, the live sessions view receives both the context and the
                // repository.
                liveView.Initialize(m_Context, m_Repository);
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
            // Kept only to call the base class, which updates child nodes before expansion.
            base.OnLoad(); //call the base class (this gives it a chance to update child nodes)
        }


        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            // The label is also used as the view caption in OnOpenView.
            Text = "Live Sessions";
            ImageKey = "liveSessions";
            SelectedImageKey = ImageKey;

            // Called from the constructor, before the node is added to the tree.
            Expand();
        }
    }
}
