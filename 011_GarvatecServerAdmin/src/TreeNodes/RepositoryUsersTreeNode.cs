using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    /// <summary>
    /// Browse tree node for the users view of a mounted central repository
    /// </summary>
    public class RepositoryUsersTreeNode : UITreeNode
    {
        private readonly ServerContext m_ServerContext;
        private readonly CentralRepository m_Repository;

        public RepositoryUsersTreeNode(IUIContainer container, ServerContext context, CentralRepository repository) : base(container, false)
        {
            m_ServerContext = context;
            m_Repository = repository;

            //update title and images to reflect our state
            Display();
        }

        protected override IUIView OnOpenView(string viewName)
        {
            IUIView view = null;

            // Only the unnamed main view is built; any other name returns null, and a null name
            // throws.
            if (viewName.Length == 0)
            {
                //this is an unnamed view, which means it is our main view for this node type
                RepositoryUsersView userView = new RepositoryUsersView();
                view = userView;
                userView.Text = Text;
                // The users view receives only the repository, not the stored server context.
                userView.Initialize(m_Repository);
            }

            return view;
        }

        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            // The label is also used as the view caption in OnOpenView.
            Text = "Users";
            ImageKey = "users";
            SelectedImageKey = ImageKey;

            // Called from the constructor, before the parent adds and registers this node.
            Expand();
        }
    }
}
