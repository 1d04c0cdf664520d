using System;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Server.Client;
using Garvatec.Windows;
using Garvatec.Windows.UI;

using DevExpress.XtraBars;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node that represents the Live Sessions node. Views are used for the actual viewer portions
    /// </summary>
    public class UILiveSessionsTreeNode : UITreeNode
    {
        #region Private Fields

        /// <summary>
        /// Category under which live session open failures are written to the log.
        /// </summary>
        private const string LogCategory = "Loupe.User Interface.Live Viewer";

        private LiveSessionsClient m_LiveSessionsClient;
        #endregion

        #region Constructors

        /// <summary>
        /// Create a new instance of UILiveSessionsTreeNode.
        /// </summary>
        /// <param name="container"></param>
        public UILiveSessionsTreeNode(IUIContainer container)
            : base(container, true)
        {
            Display();
        }

        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// Fires when the LiveClient property has been updated with a new value.
        /// </summary>
        public event EventHandler LiveClientChanged;

        /// <summary>
        /// The client used to monitor these live sessions
        /// </summary>
        public LiveSessionsClient LiveClient
        {
            get
            {
                return m_LiveSessionsClient;
            }

            set
            {
                // The event is raised only when the new client differs from the current one.
                if (Field.SetValue(ref m_LiveSessionsClient, value))
                {
                    OnLiveClientChanged();
                }
            }
        }

        /// <summary>
        /// Display the selected session to the user
        /// </summary>
        public IUIView DisplaySession(Guid sessionId, bool fullScreenView)
        {
            try
            {
                //use the sessionId as the child node name
                //and include our full screen value
                var viewName = sessionId + "~" + fullScreenView;
                return OpenView(viewName);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to open session due to an exception",
                          "Unable to open the live session '{0}' due to an exception ({1}): {2}", sessionId, ex.GetType().FullName, ex.Message);

                throw;
            }
        }

        protected override void OnContextMenuCreate(PopupMenu contextMenu)
        {
            
        }

        #endregion

        /// <summary>
        /// This method is called once this container (e.g. the node) has been closed either by the user closing the 
        /// tab interface or our container closing. All the sub content (views) should also have been closed by now.
        /// </summary>
        protected override void OnClosed()
        {
            // The client is dropped when the node closes; OnOpenView for a session would then fail
            // until LiveClient is set again.
            m_LiveSessionsClient = null;
        }

        #region Protected Methods Part II - For our viewers

        /// <summary>
        /// Raises the LiveClientChanged event
        /// </summary>
        protected virtual void OnLiveClientChanged()
        {
            // The delegate is copied first so a handler removed on another thread can't leave a
            // null between the check and the call.
            EventHandler handlers = LiveClientChanged;
            if (handlers != null)
            {
                handlers(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Private Methods


        /// <summary>
        /// Handles setting the node to the live sessions look.
        /// </summary>
        private void Display()
        {
            Text = "Live Sessions";

            ImageKey = "live_sessions";
            SelectedImageKey = ImageKey;

            //show it and have it start expanded
            Expand();
        }

        /// <summary>
        /// Called when the user elects to open one of our children nodes either by double-clicking on it or
        /// selecting it and clicking Open.
        /// </summary>
        /// <param name="viewName">The unique name of the view to be opened.  Null if no name was provided.</param>
        protected override IUIView OnOpenView(string viewName)
        {
            IUIView uiView = null;

            if (String.IsNullOrEmpty(viewName))
            {
                //this means the user is opening the live sessions node
                var view = new UILiveSessionsView(this);
                view.SessionsOpen += RepositoryView_SessionsOpen;
                view.BarManager = TreeView.BarManager;
                uiView = view;
            }
            else
            {
                //else they are opening a live session, but what kind of session viewer?
                string[] split = viewName.Split('~');
                Guid sessionId = new Guid(split[0]);
                Boolean fullScreenView = Convert.ToBoolean(split[1]);

                //find the live session the user clicked
                var liveSession = m_LiveSessionsClient.FindLiveSession(sessionId);
                // An unknown or ended session yields a null view rather than an error.
                if (liveSession != null)
                {
                    try
                    {
                        uiView = new UILiveSessionView(liveSession, fullScreenView);
                    }
                    catch (Exception ex)
                    {
                        // A failure building the viewer is logged as a warning and a null view is
                        // returned instead of throwing.
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, LogCategory, "Unable to display live session due to exception",
                                  "The user will be informed that the data is not available.\r\nException: {0}", ex.Message);
                    }
                }
            }

            return uiView;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handler for when we need to open one or more sessions in the UIView (e.g. user double clicks on the
        /// tree node and the default repository view is actually the session view).
        /// </summary>
        private void RepositoryView_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid id in e.SelectedItems)
            {
                DisplaySession(id, false);
            }
        }
        #endregion
    }
}
