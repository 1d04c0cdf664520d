using System.Windows.Forms;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.TreeNodes
{
    //This is a template implementation of a tree node.  Follow this implementation as an example
    //for when creating your own trees.
    public class MailServerTreeNode : UITreeNode
    {
        private ServerContext m_Context;
        /// <summary>
        /// Make a simple tree node, don't automatically connect to the registered view
        /// </summary>
        /// <param name="container">An interface that all browse nodes receive at construction that allows it to load views</param>
        /// <param name="context">The context for the configured central installation, opened with system permissions</param>
        public MailServerTreeNode(IUIContainer container, ServerContext context) : base(container, false)
        {
            //update title and images to reflect our state
            Display();

            //save the repository information for later
            m_Context = context;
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
                MailServerView mailView = new MailServerView();
                view = mailView;
                mailView.Text = Text;
                // The mail view needs only the server context, not the repository, so this node
                // can exist without a mounted repository.
                mailView.Initialize(m_Context);
            }

            return view;
        }

        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            // The label is also used as the view caption in OnOpenView.
            Text = "Mail";
            ImageKey = "mail";
            SelectedImageKey = ImageKey;

            Expand();
        }
    }
}
