using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Garvatec.Monitor;
using Garvatec.Monitor.Windows;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;

using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A form which displays a session in a special "kiosk-friendly" way for presentation purposes.
    /// </summary>
    public class UISessionFullScreenView : XtraForm, IUIView
    {
        /// <summary>
        /// Kept for the form's lifetime; the caption and the displayed session are both read from
        /// it again on every refresh.
        /// </summary>
        private readonly Session m_Session;

        private IContainer components;
        private UILogMessagesFullScreen sessionView;
        private RibbonControl ribbonControl;

        /// <summary>
        /// Creates a new session view showing the specified session.
        /// </summary>
        public UISessionFullScreenView(Session session)
        {
            m_Session = session;

            // Must run before the bar manager assignment below, since sessionView and
            // ribbonControl are only created here.
            InitializeComponent();

            //assign our bar manager so the ribbon applies properly.
            sessionView.BarManager = ribbonControl.Manager;
            // Set early so the caption is right before Load runs RefreshData, which sets it again.
            Text = m_Session.Caption;
        }

        /// <summary>
        /// Called to release this form/document
        /// </summary>
        /// <param name="closeReason">The reason the close is being requested</param>
        /// <returns>True if the close is allowed, otherwise false.</returns>
        public bool Close(CloseReason closeReason)
        {
            //if we wanted the option to stop user closing, we'd put that logic here.
            return true;
        }

        /// <summary>
        /// Cause the view to load updated/new data And refresh its display.
        /// </summary>
        public void RefreshData()
        {
            Text = m_Session.Caption;
            // Reassigning the same session is what makes the embedded view reload, so this line
            // doubles as the refresh.
            sessionView.Session = m_Session;
        }

        /// <summary>
        /// This view provides no command manager.
        /// </summary>
        public UICommandManager CommandManager
        {
            // Callers get null here, not an empty manager, and must check for it.
            get { return null; }
        }

        /// <summary>
        /// Raises the ViewClosed event once the form has closed.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Raised before the base call so ViewClosed handlers run ahead of FormClosed handlers.
            OnViewClosed(EventArgs.Empty);

            base.OnFormClosed(e);
        }

        /// <summary>
        /// Called when the form is first being closed.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // ViewClosing handlers see the same event args as the form, so setting Cancel there
            // stops the close.
            OnViewClosing(e);

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Fires the ViewClosed event
        /// </summary>
        protected void OnViewClosed(EventArgs e)
        {
            // Copied to a local so a handler unsubscribing on another thread cannot null the event
            // between the check and the call.
            EventHandler closedEvent = ViewClosed;
            if (closedEvent != null)
            {
                closedEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the ViewClosing event
        /// </summary>
        protected void OnViewClosing(FormClosingEventArgs e)
        {
            FormClosingEventHandler closingEvent = ViewClosing;
            if (closingEvent != null)
            {
                closingEvent(this, e);
            }
        }

        /// <summary>
        /// Fires when the form is first displayed After being loaded
        /// </summary>
        private void UISessionFullScreenView_Load(object sender, EventArgs e)
        {
            //let's go ahead and refresh our data on load.
            RefreshData();
        }
        #region IUIView Members

        /// <summary>
        /// Fires when the view is closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Fires when the view is first being closed.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ribbon is hidden; it exists only so its bar manager can drive the session view's
        /// menus.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UISessionFullScreenView));
            this.sessionView = new UILogMessagesFullScreen();
            this.ribbonControl = new RibbonControl();
            ((ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.SuspendLayout();
            // 
            // sessionView
            // 
            this.sessionView.Dock = DockStyle.Fill;
            this.sessionView.Location = new Point(0, 0);
            this.sessionView.Name = "sessionView";
            this.sessionView.Size = new Size(606, 679);
            this.sessionView.TabIndex = 0;
            this.sessionView.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem});
            this.ribbonControl.Location = new Point(0, 0);
            this.ribbonControl.MaxItemId = 1;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Size = new Size(606, 45);
            this.ribbonControl.Visible = false;
            // 
            // UISessionFullScreenView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(606, 679);
            this.Controls.Add(this.ribbonControl);
            this.Controls.Add(this.sessionView);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UISessionFullScreenView";
            this.Text = "UISessionFullScreenView";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.UISessionFullScreenView_Load);
            ((ISupportInitialize)(this.ribbonControl)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
