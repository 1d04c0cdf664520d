using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    /// <summary>
    /// Browse tree node for the storage view of a mounted central repository
    /// </summary>
    public class RepositoryStorageTreeNode : UITreeNode
    {
        private readonly CentralRepository m_Repository;
        private ServerContext m_Context;
        private IServiceControl m_ServiceControl;


        public RepositoryStorageTreeNode(IUIContainer container, ServerContext context, CentralRepository repository, IServiceControl serviceControl)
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
                RepositoryStorageView storageView = new RepositoryStorageView();
                view = storageView;
                storageView.Text = Text;
                // The storage view also receives the service controller, which the parent
                // repository node passes down.
                storageView.Initialize(m_Context, m_Repository, m_ServiceControl);
            }

            return view;
        }

        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            // The label is also used as the view caption in OnOpenView.
            Text = "Storage";
            ImageKey = "storage";
            SelectedImageKey = ImageKey;

            Expand();
        }
    }
}
