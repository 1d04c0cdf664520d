using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Used to visualize log messages in their entirety
    /// </summary>
    public class UILogMessagesFullScreen : DevExpress.XtraEditors.XtraUserControl, IUIView
    {
        protected const string MenuKeyFixedFont = "ftnFixedFont";
        protected const string MenuKeyFixedFontDiv = "ftnFixedFontDiv";

        /// <summary>
        /// These two fonts come from FormTools and are only swapped between, never disposed here.
        /// </summary>
        private Font m_FixedWidthFont;
        private Font m_VariableWidthFont;

        private Session m_Session;
        private string m_Title;
        /// <summary>
        /// Starts false and is set to true by the constructor, which matches the DefaultValue(true)
        /// on UseFixedSizedFont.
        /// </summary>
        private bool m_UseFixedSizedFont;
        /// <summary>
        /// Guards OnLoad so the column hiding runs only once, even if the load is processed again.
        /// </summary>
        private bool m_OnLoadProcessed;

        /// <summary>
        /// Fires when the selected items in the Query Grid change
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised whenever the apropriate view title may have changed
        /// </summary>
        public event EventHandler TitleChanged;

        /// <summary>
        /// Fires after the view is closed
        /// </summary>
        /// <remarks>Only occurs after an UI close is confirmed and the view is closed</remarks>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Fires before the view is closed
        /// </summary>
        /// <remarks>Only occurs after an UI close is confirmed - EventArgs.CloseReason will always by WindowsFormsControlExited.</remarks>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Creates a new instance of this control, which represents a log messages within a session.
        /// </summary>
        public UILogMessagesFullScreen()
        {
            //must be done FIRST, before any controls are initialized!
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            // Both fonts are captured once so that toggling later only swaps references and never
            // builds new Font objects.
            m_FixedWidthFont = FormTools.FixedWidthFont;
            m_VariableWidthFont = FormTools.OSFont;

            // m_UseFixedSizedFont starts false, so passing true here gets past the no-change check
            // in SetDisplayFixedSizeFont and actually applies the fixed-width font, replacing the
            // font set by the designer.
            SetDisplayFixedSizeFont(true);
        }

        /// <summary>
        /// Gets or sets the bar manager on this control
        /// </summary>
        [Browsable(true), Description("The bar manager to use for context menus"), DefaultValue(null)]
        public BarManager BarManager
        {
            get
            {
                return messagesGrid.BarManager;
            }

            set
            {
                messagesGrid.BarManager = value;
            }
        }

        /// <summary>
        /// The view title, which may be used to represent the view in lists or tabs
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Title
        {
            get
            {
                return m_Title;
            }
        }

        /// <summary>
        /// Closes the view
        /// </summary>
        /// <param name="closeReason">The reason the close was initiated</param>
        /// <returns>True if the view was successfully closed or false if it may not be closed now.</returns>
        public bool Close(CloseReason closeReason)
        {
            //nothing special to do, we can always close happily.
            return true;
        }

        /// <summary>
        /// Refreshes the data visualized by this control from underlying sources
        /// </summary>
        public void RefreshData()
        {
            //we no longer require manual refresh because we automatically hook to the session's change notification.
        }

        /// <summary>
        /// Gets the UI Command manager used by this control, if any.
        /// </summary>
        public Janus.Windows.UI.CommandBars.UICommandManager CommandManager
        {
            get
            {
                //we don't have one.
                return null;
            }
        }
        
        /// <summary>
        /// Gets or sets the session displayed by this view
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
        /// Returns the list of all selected log messages.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.List<LogMessage> SelectedLogMessages
        {
            get
            {
                System.Collections.Generic.List<LogMessage> messages = new System.Collections.Generic.List<LogMessage>();

                foreach (GridEXSelectedItem item in messagesGrid.SelectedItems)
                {
                    LogMessage message = messagesGrid.ObjectFromRow<LogMessage>(item.GetRow());
                    messages.Add(message);
                }

                return messages;
            }
        }

        /// <summary>
        /// Indicates whether the Description, Source, and Session name text will be displayed as a fixed-width font or a variable-width font
        /// </summary>
        [DefaultValue(true), Description("Control whether a variable width or fixed width font are used for message display")]
        public bool UseFixedSizedFont
        {
            get
            {
                return m_UseFixedSizedFont;
            }

            set
            {
                SetDisplayFixedSizeFont(value);
            }
        }

        /// <summary>
        /// Returns the current Janus grid style.
        /// </summary>
        [DefaultValue(VisualStyle.Office2007)]
        public VisualStyle VisualStyle
        {
            get
            {
                return messagesGrid.VisualStyle;
            }

            set
            {
                messagesGrid.VisualStyle = value;
            }
        }

        /// <summary>
        /// Calculates the title that should be displayed for the current display state
        /// </summary>
        protected virtual string CalculateTitle()
        {
            string title;

            // With no session there are no counts to show, so a plain title is used.
            if (m_Session == null)
            {
                title = "Log Messages";
            }
            else if (messagesGrid.IsFiltered)
            {
                // RecordCount is the number of rows left after filtering and MessageCount is the
                // session total, giving a title such as "Filtered, 40 of 1,200 messages showing".
                title = string.Format(CultureInfo.CurrentCulture, "Log Messages (Filtered, {0} of {1} messages showing)", messagesGrid.RecordCount, m_Session.MessageCount);
            }
            else
            {
                title = string.Format(CultureInfo.CurrentCulture, "Log Messages ({0} messages)", m_Session.MessageCount);
            }

            return title;
        }

        /// <summary>
        /// Adds a check-style menu item for the font toggle to every context menu the grid creates;
        /// the click handler reads the button's Down state as the new value.
        /// </summary>
        protected virtual void OnContextMenuCreate(ContextMenuEventArgs e)
        {
            BarButtonItem fixedFont = (BarButtonItem)e.ContextMenu.AddCommand("Use Fixed-width Font", MenuKeyFixedFont, true, null).Item;
            fixedFont.ItemClick += uicFixedFont_Click;
            fixedFont.ButtonStyle = BarButtonStyle.Check;
            fixedFont.Down = m_UseFixedSizedFont;
        }

        /// <summary>
        /// Toggles the display of a fixed or variable width font
        /// </summary>
        /// <param name="useFixedFont"></param>
        protected virtual void OnFixedFont(bool useFixedFont)
        {
            SetDisplayFixedSizeFont(useFixedFont);
        }

        /// <summary>
        /// Invokes the SelectionChanged event as needed
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            EventHandler localHandler = SelectionChanged;
            if (localHandler != null)
            {
                localHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Invokes the TitleChanged event as needed
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            EventHandler localHandler = TitleChanged;
            if (localHandler != null)
            {
                localHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// OnLoad processing, performing startup once everything is safely ready.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //do this after the window is fully initialized.
            if (!m_OnLoadProcessed)
            {
                m_OnLoadProcessed = true;

                // Hidden here rather than in the constructor because the columns are expected only
                // once the window is loaded; each name must match a column in the grid layout or
                // the indexer lookup fails.
                messagesGrid.RootTable.Columns["User"].Visible = false;
                messagesGrid.RootTable.Columns["Source"].Visible = false;
                messagesGrid.RootTable.Columns["ThreadName"].Visible = false;
            }
        }

        /// <summary>
        /// Actual work of updating the diplay to use a new session
        /// </summary>
        private void SetDisplaySession(Session newSession)
        {
            using (new CommandMetric("SetDisplaySession", "Displaying a new session."))
            {
                //if they are both null, we handle that as well.
                if (m_Session == newSession)
                {
                    if (m_Session == null)
                    {
                        System.Diagnostics.Trace.TraceInformation("not so fast - new collection is null, just like the old.");
                        return;
                    }

                    System.Diagnostics.Trace.TraceInformation("New messages collection same as the old, refreshing existing display.");
                    //just call refetch - because clearly what they really want is a refresh.
                    messagesGrid.Refetch();
                    SetDisplayTitle();
                    return;
                }

                // The old handler must be removed before m_Session is replaced, otherwise the old
                // session keeps raising events into this view and keeps it alive.
                messagesGrid.SuspendLayout();

                //if our stream is currently tracking one, stop now - we won't be getting any more of it.
                if (m_Session != null)
                {
                    //Stop listening for changes to the old session
                    m_Session.PropertyChanged -= m_Session_PropertyChanged;
                    m_Session = null;
                }

                m_Session = newSession;

                if (m_Session != null)
                {
                    System.Diagnostics.Trace.TraceInformation("Displaying new messages collection (not null)");
                    // Binds straight to the session's message collection and then listens for
                    // whole-session change notifications to redraw.
                    messagesGrid.SetDataBinding(m_Session.Messages, String.Empty);
                    //Listen for changes to the session - we will refresh as needed.
                    m_Session.PropertyChanged += m_Session_PropertyChanged;
                }
                else
                {
                    //clear the old stuff!
                    System.Diagnostics.Trace.TraceInformation("Displaying new null messages collection");
                    messagesGrid.SetDataBinding(null, null);
                }

                // The baseline layout and auto-sizing happen only on the first binding, so later
                // session changes keep any column layout the user has adjusted.
                if (messagesGrid.IsBaselineSet == false)
                {
                    System.Diagnostics.Trace.TraceInformation("Never displayed a messages collection before, better set a baseline!");

                    //We're basically assuming that we never would have set this particular grid - if this is the first time, it's probably
                    //because we're being displayed as the first view of our form.
                    messagesGrid.SetBaselineLayout();

                    //Apply autosizesettings on initial view
                    messagesGrid.AutoSizeColumns();
                }

                messagesGrid.ResumeLayout();

                // Called last so the title counts read the grid's state after the new binding.
                SetDisplayTitle();
            }
        }

        /// <summary>
        /// Properly update our Title and raise an event if needed.
        /// </summary>
        private void SetDisplayTitle()
        {
            //see what we display now.
            string newTitle = CalculateTitle();

            //see if our title changed...
            if (newTitle != m_Title)
            {
                m_Title = newTitle;

                OnTitleChanged();
            }
        }

        /// <summary>
        /// since this only affects the description panel, the messages collection won't change.
        /// </summary>
        private void SetDisplayFixedSizeFont(bool value)
        {
            //no change
            if (value == m_UseFixedSizedFont)
            {
                return;
            }

            m_UseFixedSizedFont = value;

            messagesGrid.Font  = (m_UseFixedSizedFont) ? m_FixedWidthFont : m_VariableWidthFont;
        }

        /// <summary>
        /// Something changed on our attached session.
        /// </summary>
        private void m_Session_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a null or empty property name, meaning the whole session changed, triggers a
            // redisplay; changes to named properties are ignored.
            if (String.IsNullOrEmpty(e.PropertyName))
            {
                //set all of our properties to their new values...
                if (InvokeRequired)
                {
                    SetDisplaySessionDelegate callback = new SetDisplaySessionDelegate(SetDisplaySession);
                    // m_Session is read when the event fires, so the queued call passes whatever
                    // session is current at that moment.
                    BeginInvoke(callback, new object[]{m_Session});
                }
                else
                {
                    SetDisplaySession(m_Session);
                }
            }
        }

        private delegate void SetDisplaySessionDelegate(Session newSession);

        #region Control Event Handler Methods

        /// <summary>
        /// Fires when the selected item changes.
        /// </summary>
        private void messagesGrid_SelectionChanged(object sender, EventArgs e)
        {
            OnSelectionChanged();
        }

        /// <summary>
        /// Fires when the control creates a context menu.
        /// </summary>
        private void messagesGrid_ContextMenuCreate(object sender, ContextMenuEventArgs e)
        {
            OnContextMenuCreate(e);
        }

        /// <summary>
        /// The Context Menu: Fixed-width font option fires to toggle fixed font display.
        /// </summary>
        private void uicFixedFont_Click(object sender, ItemClickEventArgs e)
        {
            // By the time ItemClick fires, the check button has already toggled, so Down holds the
            // newly requested state.
            bool newValue = ((BarButtonItem)e.Item).Down;

            OnFixedFont(newValue);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private UIGridEX messagesGrid;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (m_Session != null))
            {
                m_Session.PropertyChanged -= m_Session_PropertyChanged;
            }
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
            GridEXLayout messagesGridDesignTimeLayout = new GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UILogMessagesFullScreen));
            this.messagesGrid = new UIGridEX();
            ((System.ComponentModel.ISupportInitialize)(this.messagesGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // messagesGrid
            // 
            this.messagesGrid.BackgroundColorFiltered = Color.Cornsilk;
            this.messagesGrid.BackgroundColorUnfiltered = SystemColors.Window;
            this.messagesGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.messagesGrid.CellToolTip = CellToolTip.TruncatedText;
            this.messagesGrid.ColumnAutoSizeMode = ColumnAutoSizeMode.DisplayedCellsAndHeader;
            messagesGridDesignTimeLayout.LayoutString = resources.GetString("messagesGrid_DesignTimeLayout.LayoutString");
            this.messagesGrid.DesignTimeLayout = messagesGridDesignTimeLayout;
            this.messagesGrid.Dock = DockStyle.Fill;
            this.messagesGrid.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.messagesGrid.GroupByBoxVisible = false;
            this.messagesGrid.HideSelection = HideSelection.HighlightInactive;
            this.messagesGrid.Hierarchical = true;
            this.messagesGrid.Location = new Point(0, 0);
            this.messagesGrid.Name = "messagesGrid";
            this.messagesGrid.Office2007ColorScheme = Office2007ColorScheme.Silver;
            this.messagesGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.messagesGrid.Size = new Size(735, 771);
            this.messagesGrid.TabIndex = 13;
            this.messagesGrid.ContextMenuCreate += new EventHandler<ContextMenuEventArgs>(this.messagesGrid_ContextMenuCreate);
            this.messagesGrid.SelectionChanged += new EventHandler(this.messagesGrid_SelectionChanged);
            // 
            // UILogMessagesFullScreen
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.messagesGrid);
            this.Name = "UILogMessagesFullScreen";
            this.Size = new Size(735, 771);
            ((System.ComponentModel.ISupportInitialize)(this.messagesGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
