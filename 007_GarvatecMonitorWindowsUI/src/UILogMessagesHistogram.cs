using System;
using System.Drawing;
using System.Windows.Forms;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A view to display the history of messages in a session
    /// </summary>
    public class UILogMessagesHistogram : DevExpress.XtraEditors.XtraUserControl
    {
        private Session m_Session;

        /// <summary>
        /// Creates a new instance of the control
        /// </summary>
        public UILogMessagesHistogram()
        {
            // MUST do this before anything else.
            InitializeComponent();
            FormTools.ApplyOSFont(this);

            //we don't really have a session _yet_, so we probably haven't got any metrics either
            messagesHistogram.Clear();
        }

        /// <summary>
        /// Get/set the sync view manager that should link our various metrics together
        /// </summary>
        public SyncViewManager SyncViewManager
        {
            set
            {
                messagesHistogram.SyncViewManager = value;
            }
        }

        /// <summary>
        /// Gets or sets the bar manager on this control
        /// </summary>
        public DevExpress.XtraBars.BarManager BarManager
        {
            get
            {
                return messagesHistogram.BarManager;
            }
            set
            {
                messagesHistogram.BarManager = value;
            }
        }

        /// <summary>
        /// Actual work of updating the display to use a new session
        /// </summary>
        private void SetDisplaySession(Session newSession)
        {
            using (new CommandMetric("SetDisplaySession", "Displaying a new session."))
            {
                // A repeat of the same non-null session is handled only by clearing the graph, so
                // the metrics are totalled again on next use; the subscription stays as it is.
                if (m_Session == newSession)
                {
                    if (m_Session != null)
                    {
                        //need to clear it out, because this is new information so we probably need to retotal metrics.
                        System.Diagnostics.Trace.TraceInformation("Session is same as existing - treating as refresh");
                        messagesHistogram.Clear();
                    }
                    else
                    {
                        //they are both null so we're fine.
                        System.Diagnostics.Trace.TraceInformation("not so fast - new collection is null, just like the old.");
                    }

                    return;
                }

                //we're about to change our display entirely, so suspend normal layout handling
                SuspendLayout();

                //Drop it pretty fast if we are already tracking one.
                if (m_Session != null)
                {
                    //Stop listening for changes to the old session
                    m_Session.PropertyChanged -= m_Session_PropertyChanged;
                    m_Session = null;
                }

                m_Session = newSession;

                //Since we collect both the history and collected metrics, it's actually best to just retotal
                //  the metrics every time this view is displayed - we can get at them lazily.
                if (m_Session != null)
                {
                    System.Diagnostics.Trace.TraceInformation("Displaying new messages collection (not null)");

                    //Start listening for property changes on the new session
                    m_Session.PropertyChanged += m_Session_PropertyChanged;
                }
                else
                {
                    //clear the old stuff!
                    System.Diagnostics.Trace.TraceInformation("Displaying new null messages collection");
                    messagesHistogram.Clear();
                }

                ResumeLayout();
            }
        }

        /// <summary>
        /// Gets or sets the session displayed by this view
        /// </summary>
        public Session Session
        {
            get
            {
                return m_Session;
            }

            set
            {
                SetDisplaySession(value);
            }
        }

        /// <summary>
        /// Returns the current Janus grid style.
        /// </summary>
        public VisualStyle VisualStyle
        {
            get
            {
                return messagesHistogram.VisualStyle;
            }

            set
            {
                messagesHistogram.VisualStyle = value;
            }
        }

        #region Public Event Processing

        /// <summary>
        /// Something changed on our attached session.
        /// </summary>
        private void m_Session_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //Something on our session has changed - if none specified, that means refresh.
            if (String.IsNullOrEmpty(e.PropertyName))
            {
                //set all of our properties to their new values...
                if (InvokeRequired)
                {
                    SetDisplaySessionDelegate callback = new SetDisplaySessionDelegate(SetDisplaySession);
                    // This passes the current session, which is the same as the old one, so the
                    // call runs the refresh path that clears the graph.
                    BeginInvoke(callback, new object[]{m_Session});
                }
                else
                {
                    SetDisplaySession(m_Session);
                }
            }
        }

        #endregion

        private delegate void SetDisplaySessionDelegate(Session newSession);

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private UIMetricGraph messagesHistogram;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.messagesHistogram = new UIMetricGraph();
            this.SuspendLayout();
            // 
            // messagesHistogram
            // 
            this.messagesHistogram.ShowAxis = true;
            this.messagesHistogram.Dock = DockStyle.Fill;
            this.messagesHistogram.Location = new Point(0, 0);
            this.messagesHistogram.Name = "messagesHistogram";
            this.messagesHistogram.Size = new Size(536, 272);
            this.messagesHistogram.TabIndex = 0;
            this.messagesHistogram.VisualStyle = VisualStyle.Standard;
            // 
            // UILogMessagesHistogram
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.messagesHistogram);
            this.Name = "UILogMessagesHistogram";
            this.Size = new Size(536, 272);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
