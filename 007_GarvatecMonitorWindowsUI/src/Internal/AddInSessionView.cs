using System;
using System.Windows.Forms;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// User control for displaying session data.
    /// </summary>
    internal class AddInSessionView : DevExpress.XtraEditors.XtraUserControl, IUIView
    {
        //our events:
        #region Public Events

        /// <summary>
        /// Event called when the title changes
        /// </summary>
        public event EventHandler TitleChanged;

        /// <summary>
        /// Event called when the view closes
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Event called when the view is closing
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        #endregion

        //private members
        #region Private Members

        // The view we're displaying
        private ISessionView m_AddInView;

        //Our currently active session
        private ISession m_Session;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Public Methods

        /// <summary>Constructor with required parameters.</summary>
        public AddInSessionView(ISessionView addInView)
        {
            // Null is rejected before anything is built, so the rest of the class can rely on
            // m_AddInView being set; the null checks below only cover this instance being used
            // after that point.
            if (addInView == null)
            {
                throw new ArgumentNullException("addInView");
            }

            InitializeComponent();

            //use the provided view - this is what we were constructed with:
            m_AddInView = addInView;
            // The add-in's title events are passed on as this control's TitleChanged, so the host
            // can refresh its caption.
            m_AddInView.TitleChanged += AddInView_TitleChanged;

            // The add-in view must derive from UserControl; any other ISessionView fails with
            // InvalidCastException here.
            UserControl viewControl = (UserControl)m_AddInView;

            // The add-in control is docked to fill, so it takes up the whole host area and resizes
            // with it.
            Controls.Add(viewControl);
            viewControl.Dock = DockStyle.Fill;

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Get or set the current session we're viewing
        /// </summary>
        public ISession Session
        {
            get { return m_Session; }
            set { SetDisplaySession(value); }
        }

        /// <summary>
        /// Gets the caption describing the current view.
        /// </summary>
        public string Title
        {
            get 
            {
                if (m_AddInView != null)
                {
                    return m_AddInView.Title;
                }
                return "(No view)";
            }
        }

        /// <summary>
        /// Refreshes the data that this views is showing
        /// </summary>
        public void RefreshData()
        {
            if (m_AddInView == null) { return; }

            m_AddInView.RefreshData();
        }

        /// <summary>
        /// Method called when our form has been asked to close.
        /// </summary>
        public bool Close(CloseReason closeReason)
        {
            if (m_AddInView == null) { return true; }

            return m_AddInView.Close(closeReason);
        }

        /// <summary>
        /// Gets the Janus command manager for this view, if one was provided.
        /// </summary>
        public UICommandManager CommandManager
        {
            // This view never supplies a Janus command manager, so callers always get null.
            get { return null; }
        }

        /// <summary>
        /// Gets the icon that best identifies the view
        /// </summary>
        public System.Drawing.Icon Icon
        {
            get 
            {
                if (m_AddInView == null) { return null; }

                return (m_AddInView.Icon);
            }
        }

        #endregion

        #region Private Methods

        private void SetDisplaySession(ISession newSession)
        {
            m_Session = newSession;

            if (m_AddInView != null)
            {
                // The session is stored locally first and then handed to the add-in, so the
                // Session getter returns what was set even if the add-in changes it.
                m_AddInView.Session = m_Session;
            }
        }

        #endregion

        #region Private Event Handlers

        private void AddInView_TitleChanged(object sender, EventArgs e)
        {
            //raise our own event - we want our UI to update when the add-in's title changes
            if (TitleChanged != null)
            {
                // The add-in is passed on as the sender, not this control.
                TitleChanged(sender, e);
            }
        }

        #endregion

        #region Designer Methods

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here. The add-in control is released through
            // base.Dispose as a child control, and the TitleChanged subscription is never removed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "AddInSessionView";
            this.Size = new System.Drawing.Size(408, 346);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
