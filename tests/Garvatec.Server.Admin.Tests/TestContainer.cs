using System.Diagnostics;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Tests
{
    /// <summary>
    /// Holds the views a tree node opens, as the main window does, with the tree the nodes sit in.
    /// </summary>
    internal sealed class TestContainer : Form, IUIContainer
    {
        public TestContainer()
        {
            Tree = new UITreeView();
            Controls.Add(Tree);
        }

        public UITreeView Tree { get; private set; }

        public IUIView DisplayedView { get; private set; }

        public void ActivateView(IUIView view)
        {
            DisplayedView = view;
        }

        public void DisplayView(IUIView view)
        {
            DisplayedView = view;
        }

        public void CloseView(IUIView view)
        {
        }

        public void QueueFinalization()
        {
        }

        public void DisplayStatus(TraceEventType severity, string message, bool useProgress = false, int progressValue = 0, int progressMaxValue = 0)
        {
        }

        public object UserPreferenceManager
        {
            get { return null; }
        }
    }
}
