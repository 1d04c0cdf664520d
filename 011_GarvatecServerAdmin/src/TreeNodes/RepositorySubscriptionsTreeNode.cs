using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    public class RepositorySubscriptionsTreeNode : UITreeNode
    {
        private readonly CentralRepository m_Repository;

        public RepositorySubscriptionsTreeNode(IUIContainer container, CentralRepository repository)
            : base(container, false)
        {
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
                RepositorySubscriptionsView subscriptionView = new RepositorySubscriptionsView();
                view = subscriptionView;
                subscriptionView.Text = Text;
                // This view receives the node's container along with the repository.
                subscriptionView.Initialize(Container, m_Repository);
            }

            return view;
        }

        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            // The label is also used as the view caption in OnOpenView.
            Text = "Subscriptions";
            ImageKey = "subscriptions";
            SelectedImageKey = ImageKey;

            Expand();
        }
    }
}
