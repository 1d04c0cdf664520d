using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    /// <summary>
    /// Browse tree node for the mailbox monitoring view of a mounted central repository
    /// </summary>
    public class RepositoryMailboxMonitoringTreeNode : UITreeNode
    {
        private readonly CentralRepository m_Repository;

        public RepositoryMailboxMonitoringTreeNode(IUIContainer container, CentralRepository repository) : base(container, false)
        {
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
                RepositoryMailboxMonitoringView pr3View = new RepositoryMailboxMonitoringView();
                view = pr3View;
                pr3View.Text = Text;
                // The view receives only the repository it monitors.
                pr3View.Initialize(m_Repository);
            }

            return view;
        }

        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            // The label is also used as the view caption in OnOpenView.
            Text = "Mailboxes";
            ImageKey = "mailbox";
            SelectedImageKey = ImageKey;

            Expand();
        }
    }
}
