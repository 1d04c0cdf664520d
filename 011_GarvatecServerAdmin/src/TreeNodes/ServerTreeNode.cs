using System.Windows.Forms;
using Garvatec.Server.Admin.Controllers;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    /// <summary>
    /// The browse node for the configured server installation.  Provides general access
    /// to server configuration and data structures.  This node is a general container of
    /// specific types of data and configuration.
    /// </summary>
    public class ServerTreeNode : UITreeNode
    {
        private readonly ServerContext m_Context;
        private readonly CentralRepository m_Repository;
        private readonly IWebSiteControl m_WebSiteControl;
        private readonly IServiceControl m_ServiceControl;

        public ServerTreeNode(IUIContainer container, ServerContext context, CentralRepository repository, IWebSiteControl webSiteControl, IServiceControl serviceControl)
            : base(container, false)
        {
            //save the repository information for later
            m_Context = context;
            m_Repository = repository;
            m_WebSiteControl = webSiteControl;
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
                ServerView serverView = new ServerView(m_WebSiteControl, m_ServiceControl);
                view = serverView;
                serverView.Text = Text;
                serverView.Initialize(m_Context);
            }

            return view;
        }

        /// <summary>
        /// Children are built only after registration, in display order: live sessions, mail,
        /// add-ins.
        /// </summary>
        protected override void OnRegistered()
        {
            base.OnRegistered();

            UITreeNode node = new LiveSessionsTreeNode(Container, m_Context, m_Repository);
            Nodes.Add(node);
            node.Register();

            // The mail node takes no repository.
            node = new MailServerTreeNode(Container, m_Context);
            Nodes.Add(node);
            node.Register();

            node = new AddInTreeNode(Container, m_Context, m_Repository);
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
            Text = "Server";
            ImageKey = "server";
            SelectedImageKey = ImageKey;

            Expand();
        }
    }
}
