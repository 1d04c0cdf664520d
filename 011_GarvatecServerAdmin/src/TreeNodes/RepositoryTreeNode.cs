using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    /// <summary>
    /// Browse tree node for a mounted central repository installation
    /// </summary>
    public class RepositoryTreeNode : UITreeNode
    {
        private readonly ServerContext m_Context;
        private readonly CentralRepository m_Repository;
        private readonly IServiceControl m_ServiceControl;

        public RepositoryTreeNode(IUIContainer container, ServerContext context, CentralRepository repository, IServiceControl serviceControl)
            : base(container, false)
        {
            m_Context = context;
            m_Repository = repository;
            m_ServiceControl = serviceControl;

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
                RepositoryView repositoryView = new RepositoryView();
                view = repositoryView;
                repositoryView.Text = Text;
                repositoryView.Initialize(m_Context, m_Repository);
            }

            return view;
        }

        /// <summary>
        /// Children are created only once the node is registered, so they share its container,
        /// context and repository.
        /// </summary>
        protected override void OnRegistered()
        {
            base.OnRegistered();

            UITreeNode node = new RepositoryUsersTreeNode(Container, m_Context, m_Repository);
            // Each child is added to Nodes before Register, so it is already in the tree when it
            // registers; the add order sets the display order.
            Nodes.Add(node);
            node.Register();

            node = new RepositoryMailboxMonitoringTreeNode(Container, m_Repository);
            Nodes.Add(node);
            node.Register();

            // Only the storage child gets the service controller.
            node = new RepositoryStorageTreeNode(Container, m_Context, m_Repository, m_ServiceControl);
            Nodes.Add(node);
            node.Register();

            node = new RepositorySubscriptionsTreeNode(Container, m_Repository);
            Nodes.Add(node);
            node.Register();

            //expand us by default
            Expand();
        }

        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            // The label is also used as the view caption in OnOpenView.
            Text = "Repository";
            ImageKey = "repository";
            SelectedImageKey = ImageKey;

            Expand();
        }
    }
}
