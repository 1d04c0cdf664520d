using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;
using System.Collections.Generic;

using Garvatec.Analyst.Data;
using Garvatec.Messaging;

namespace Garvatec.Server.Web
{
    /// <summary>
    /// Renders a live log view of all the recent messages held by the Garvatec Monitor for the current context
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:LiveLogViewer runat=server></{0}:LiveLogViewer>")]
    public class LiveLogViewer : CompositeControl
    {
        private Table m_EmptyLogView;
        private GridView m_LogMessageView;

        private BoundField m_MethodFullNameField;
        private BoundField m_SourceCodeLocationField;
        private Label m_lblLastRefresh;

        /// <summary>
        /// Constructs an instance of the LiveLogViewer class
        /// </summary>
        public LiveLogViewer()
        {
            this.MinSeverity = LogMessageSeverity.Verbose;
            this.DisableIntrinsicStyles = false;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the threshold of the oldest log message will be shown in this view
        /// </summary>
        [Bindable(true)]
        [Category("Data")]
        [DefaultValue(20)]
        public int MaxMessagesDisplayed
        {
            // The value is stored in view state, so it survives postbacks.
            set { this.ViewState["MaxMessagesDisplayed"] = value; }
            get
            {
                // Returns 20 when nothing is stored, which matches DefaultValue.
                int? result = (int?)this.ViewState["MaxMessagesDisplayed"];
                if (result == null)
                    return 20; // The default value
                else
                    return (int)result;
            }
        }

        /// <summary>
        /// Disable the serialization of the GridView's styles into inline HTML.
        /// </summary>
        /// <value>If <c>true</c> the GridView's styles will not be serialized into inline HTML.</value>
        public bool DisableIntrinsicStyles { get; set; }

        /// <summary>
        /// Gets or sets the TableItemStyle object that is applied to the alternate rows of the view.
        /// </summary>
        public TableItemStyle AlternatingRowStyle { get; set; }

        /// <summary>
        /// Gets or sets the CSS style for the alternate rows of the view.
        /// When set, this will override the AlternatingRowStyle property.
        /// </summary>
        public string AlternatingRowCssClass { get; set; }

        /// <summary>
        /// Gets or sets the TableItemStyle object that is applied to the selected rows of the view.
        /// </summary>
        public TableItemStyle SelectedRowStyle { get; set; }

        /// <summary>
        /// Gets or sets the CSS style for the selected rows of the view.
        /// When set, this will override the SelectedRowStyle property.
        /// </summary>
        public string SelectedRowCssClass { get; set; }

        /// <summary>
        /// Gets or sets the CSS style for the highlighted (hovered) rows of the view.
        /// When set, this will override the SelectedRowStyle property.
        /// </summary>
        public string HighlightRowCssClass { get; set; }

        /// <summary>
        /// Gets or sets whether the view shows the method and source code location columns
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowMethodInfo
        {
            // Stored as a string and read back with bool.Parse.
            set { this.ViewState["ShowMethodInfo"] = value.ToString(); }
            get
            {
                string value = (string)this.ViewState["ShowMethodInfo"];
                // With no stored value this returns false.
                return (value != null) && bool.Parse(value);
            }
        }


        /// <summary>
        /// Gets or sets whether the view shows the toolbar
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowToolbar
        {
            set { this.ViewState["ShowToolbar"] = value.ToString(); }
            get
            {
                string value = (string)this.ViewState["ShowToolbar"];
                // With no stored value this returns false, even though DefaultValue says true.
                return (value != null) && bool.Parse(value);
            }
        }

        /// <summary>
        /// Gets or sets the threshold severity of message that must be met in order for a message to be shown in this view
        /// </summary>
        [Bindable(true)]
        [Category("Data")]
        [DefaultValue(LogMessageSeverity.Verbose)]
        public LogMessageSeverity MinSeverity
        {
            set { this.ViewState["MinSeverity"] = value.ToString(); }
            get
            {
                // Parsed case-insensitively; with no stored value it falls back to Verbose, which
                // shows everything.
                string value = (string)this.ViewState["MinSeverity"];
                if (value != null)
                    return (LogMessageSeverity)Enum.Parse(typeof(LogMessageSeverity), value, true);
                else
                    return LogMessageSeverity.Verbose;
            }
        }

        #endregion

        /// <summary>
        /// Called when the Page has registered all of the controls that have to post data during render
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (!this.DisableIntrinsicStyles)
            {
                // The stylesheet link is only added when intrinsic styles are on, and it needs a
                // server-side head element on the page.
                String cssPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Garvatec.Server.Resources.LiveViewer.css");
                HtmlLink css = new HtmlLink();
                css.Href = cssPath;
                css.Attributes.Add("rel", "stylesheet");
                css.Attributes.Add("type", "text/css");
                this.Page.Header.Controls.Add(css);
            }
        }

        /// <summary>
        /// This is the core drawing routine for the control - it handles presentation in the view
        /// </summary>
        /// <param name="output"></param>
        protected override void RenderContents(HtmlTextWriter output)
        {
            // The buffer is reversed so the newest message comes first; the filter loop below and
            // the grid's paging both rely on that order.
            ILogMessage[] recentMessages = MonitorMessenger.GetMessageBuffer(null);
            Array.Reverse(recentMessages);

            LogMessageSeverity severity = this.MinSeverity;
            // Lower severity values are more severe here: at Verbose nothing is filtered, and
            // below it only messages at or under the threshold are kept.
            if (severity < LogMessageSeverity.Verbose)
            {
                // We have to filter the buffer to just the messages we care about
                int maxMessageCount = this.MaxMessagesDisplayed;
                // Capacity is the cap on matches, so the list does not grow while filtering.
                List<ILogMessage> matches = new List<ILogMessage>(maxMessageCount);
                int index = 0;

                // Only the newest MaxMessagesDisplayed matches are kept, so with a filter the grid
                // never holds more than one page.
                while ((matches.Count < maxMessageCount) && (index < recentMessages.Length))
                {
                    ILogMessage message = recentMessages[index++];

                    if (message.Severity <= severity)
                        matches.Add(message);
                }

                recentMessages = matches.ToArray();
            }

            // An empty buffer or a filter that matches nothing both show the "No Log Messages"
            // table in place of the grid.
            if (recentMessages.Length == 0)
            {
                m_LogMessageView.Visible = false;
                m_EmptyLogView.Visible = true;
            }
            else
            {
                m_EmptyLogView.Visible = false;
                m_LogMessageView.Visible = true;

                // Binding happens at render time on every request, because the grid has view state
                // turned off and keeps no rows of its own between postbacks.
                m_LogMessageView.DataSource = recentMessages;
                m_LogMessageView.DataBind();

                //set cells visibility based on ShowMethodInfo
                this.m_MethodFullNameField.Visible = this.ShowMethodInfo;
                // Column visibility is set after DataBind, since both fields are hidden by default
                // in ShowMethodInfo's getter when no value is stored.
                this.m_SourceCodeLocationField.Visible = this.ShowMethodInfo;

                // Must run after DataBind, because before it the grid has no rows to attach click
                // handlers to.
                AddRowSelectToGridView(m_LogMessageView);

            }

            //render last updated msg
            m_lblLastRefresh.Text = String.Format("Last Updated {0:t} &nbsp;", DateTimeOffset.Now);

            // Child controls are rendered explicitly because this override replaces the default
            // contents rendering.
            RenderChildren(output);
        }

        #region Override CreateChildControls() to Setup Your Controls

        /// <summary>
        /// Called by a server control's parent to instantiate all of a server control's child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first keeps a second call from adding a duplicate control tree.
            this.Controls.Clear();
            CreateControlHeirarchy();
            // Child view state is dropped so stale state is not applied to the newly built
            // controls.
            this.ClearChildViewState();
            base.CreateChildControls();
        }

        /// <summary>
        /// Used when the control tree needs to be rebuilt.  It flushes the entire control tree and
        /// recreates it.  It is necessary today for the LiveLog viewer because of row data reliance on
        /// pageindex, which wipes out event viewstate.  
        /// </summary>
        protected override void RecreateChildControls()
        {
            // Rather than relying on ClearChildViewState to reset the GridView
            // which doesn't really reset it, we're going to just dispose it.
            // If we don't have a LogMessageView, then this must be the first
            // call just after loading the page.
            if (m_LogMessageView != null)
            {
                try
                {
                    // Failures while disposing are ignored; the grid is rebuilt either way.
                    m_LogMessageView.Dispose();
                    m_LogMessageView = null; // No longer needed.
                }
                catch
                {
                }
            }
            // The grid is rebuilt from scratch so its page index starts over from the default.
            this.Controls.Clear();
            CreateControlHeirarchy();
            base.RecreateChildControls();
        }

        private void AddRowSelectToGridView(GridView gridView)
        {
            foreach (GridViewRow row in gridView.Rows)
            {
                //Add an attribute that runs when the client clicks a cell.
                row.Attributes.Add("onclick", this.Page.ClientScript.GetPostBackEventReference(gridView, "Select$" + row.RowIndex.ToString(), true));
            }
        }

        //here I describe what my controls look like (the HTML Markup)
        private void CreateControlHeirarchy()
        {
            //Container Panel (for the entire Control)
            Panel container = new Panel();
            container.CssClass = "garvatecLiveLogViewer";
            this.Controls.Add(container);

            //Toolbar
            #region Toolbar

            Panel toolBarContainer = new Panel();
            toolBarContainer.CssClass = "toolBar";
            container.Controls.Add(toolBarContainer);

            //Show Method Info Checkbox
            Panel checkBoxParent = new Panel();
            checkBoxParent.Style.Add("float", "left");
            checkBoxParent.Style.Add("width", "150px");
            toolBarContainer.Controls.Add(checkBoxParent);

            CheckBox chkShowMethodInfo = new CheckBox();
            chkShowMethodInfo.ID = "chkShowMethodInfo";
            chkShowMethodInfo.Text = "Show Method Info";
            chkShowMethodInfo.Checked = this.ShowMethodInfo;
            chkShowMethodInfo.CheckedChanged += new EventHandler(chkShowMethodInfo_CheckedChanged);
            chkShowMethodInfo.AutoPostBack = true;
            checkBoxParent.Controls.Add(chkShowMethodInfo);

            //Minimum Severity DropDown
            Panel severityParent = new Panel();
            severityParent.Style.Add("float", "left");
            severityParent.Style.Add("width", "250px");
            toolBarContainer.Controls.Add(severityParent);

            Label severityLabel = new Label();
            severityLabel.Text = "Minimum Severity:";
            severityParent.Controls.Add(severityLabel);


            DropDownList cboMinSeverity = new DropDownList();
            cboMinSeverity.ID = "cboMinSeverity";
            cboMinSeverity.TextChanged += new EventHandler(cboMinSeverity_TextChanged);
            cboMinSeverity.AutoPostBack = true;
            cboMinSeverity.Items.Add(new ListItem("Verbose", LogMessageSeverity.Verbose.ToString()));
            cboMinSeverity.Items.Add(new ListItem("Information", LogMessageSeverity.Information.ToString()));
            cboMinSeverity.Items.Add(new ListItem("Warning", LogMessageSeverity.Warning.ToString()));
            cboMinSeverity.Items.Add(new ListItem("Error", LogMessageSeverity.Error.ToString()));
            cboMinSeverity.Items.Add(new ListItem("Critical", LogMessageSeverity.Critical.ToString()));
            cboMinSeverity.SelectedIndex = 0;
            ListItem selectedSeverity = cboMinSeverity.Items.FindByValue(this.MinSeverity.ToString());
            if (selectedSeverity != null) cboMinSeverity.SelectedValue = selectedSeverity.Value;
            severityParent.Controls.Add(cboMinSeverity);

            //last updated label (as of)
            Panel lastUpdatedParent = new Panel();
            lastUpdatedParent.EnableViewState = false;
            lastUpdatedParent.Style.Add("float", "right");
            lastUpdatedParent.Style.Add("width", "200px");
            toolBarContainer.Controls.Add(lastUpdatedParent);

            m_lblLastRefresh = new Label();
            lastUpdatedParent.Controls.Add(m_lblLastRefresh);

            //refresh button
            Button btnRefresh = new Button();
            btnRefresh.ID = "btnRefresh";
            btnRefresh.Text = "Refresh";

            lastUpdatedParent.Controls.Add(btnRefresh);
            #endregion

            //View Showing Empty Messages
            m_EmptyLogView = new Table();
            container.Controls.Add(m_EmptyLogView);
            m_EmptyLogView.Rows.Add(new TableRow());
            m_EmptyLogView.Rows[0].CssClass = "noDataRow";
            m_EmptyLogView.Rows[0].Cells.Add(new TableCell());
            m_EmptyLogView.Rows[0].Cells[0].Text = "No Log Messages";

            //View Showing Messages (GridView)
            m_LogMessageView = new GridView();
            container.Controls.Add(m_LogMessageView);
            m_LogMessageView.ID = "LogMessageView";
            m_LogMessageView.Style.Add("Clear", "both");
            m_LogMessageView.AutoGenerateColumns = false;
            m_LogMessageView.AllowPaging = true;
            // With view state off the grid has to be bound again on every request, which
            // RenderContents does.
            m_LogMessageView.EnableViewState = false;
            // PageSize is read once, when the controls are built, so a later change to
            // MaxMessagesDisplayed only applies once the tree is rebuilt.
            m_LogMessageView.PageSize = this.MaxMessagesDisplayed;
            m_LogMessageView.PagerSettings.Mode = PagerButtons.NextPreviousFirstLast;
            m_LogMessageView.PageIndexChanging += new GridViewPageEventHandler(m_LogMessageView_PageIndexChanging);
            m_LogMessageView.AlternatingRowStyle.CssClass = "alternatingRow";
            m_LogMessageView.SelectedRowStyle.CssClass = "selectedRow";

            #region Add Columns to the GridView
            //sequence column
            BoundField sequenceField = new BoundField();
            sequenceField.DataField = "Sequence";
            sequenceField.HeaderText = string.Empty;
            sequenceField.Visible = false;
            m_LogMessageView.Columns.Add(sequenceField);

            //icon column
            ImageField iconField = new ImageField();
            iconField.DataAlternateTextField = "Severity";
            iconField.DataImageUrlField = "Severity";
            // The severity name is filled in to form a resource name; RowDataBound later turns
            // that name into a web resource URL.
            iconField.DataImageUrlFormatString = "Garvatec.Server.Resources.{0}.png";
            iconField.HeaderText = string.Empty;
            iconField.ItemStyle.Width = new Unit(20, UnitType.Pixel);
            iconField.ControlStyle.Width = new Unit(16, UnitType.Pixel);
            iconField.ControlStyle.Height = new Unit(16, UnitType.Pixel);
            m_LogMessageView.Columns.Add(iconField);

            //Timestamp
            BoundField timeStampField = new BoundField();
            timeStampField.DataField = "TimeStamp";
            timeStampField.DataFormatString = "{0:G}";
            timeStampField.HeaderText = "Time";
            timeStampField.ItemStyle.Width = new Unit(100, UnitType.Pixel);
            timeStampField.ItemStyle.Wrap = false;
            m_LogMessageView.Columns.Add(timeStampField);

            //Message
            BoundField messageField = new BoundField();
            messageField.DataField = "Message";
            messageField.HeaderText = "Message";
            messageField.ItemStyle.Width = new Unit(100, UnitType.Percentage);
            messageField.ItemStyle.Wrap = true;
            m_LogMessageView.Columns.Add(messageField);

            // RowDataBound reads Cells[1] and Cells[3], so these positions depend on the column
            // order above, which counts the hidden sequence column.
            m_LogMessageView.RowCreated += new GridViewRowEventHandler(m_LogMessageView_RowCreated);
            m_LogMessageView.RowDataBound += new GridViewRowEventHandler(m_LogMessageView_RowDataBound);

            //MethodFullName
            BoundField methodField = new BoundField();
            methodField.DataField = "MethodFullName";
            methodField.HeaderText = "Method";
            m_LogMessageView.Columns.Add(methodField);
            m_MethodFullNameField = methodField;

            //SourceCodeLocation
            BoundField sourceCodeLocationField = new BoundField();
            sourceCodeLocationField.DataField = "SourceCodeLocation";
            sourceCodeLocationField.HeaderText = "Location";
            m_LogMessageView.Columns.Add(sourceCodeLocationField);
            m_SourceCodeLocationField = sourceCodeLocationField;
            #endregion

            #region UCASE: Do Intrinsic Style Overrides

            //AlternatingRowStyle
            if (this.AlternatingRowStyle != null) m_LogMessageView.AlternatingRowStyle.CopyFrom(this.AlternatingRowStyle);
            if (!String.IsNullOrEmpty(this.AlternatingRowCssClass)) m_LogMessageView.AlternatingRowStyle.CssClass = this.AlternatingRowCssClass;

            //SelectedRowStyle
            if (this.SelectedRowStyle != null) m_LogMessageView.SelectedRowStyle.CopyFrom(this.SelectedRowStyle);
            if (!String.IsNullOrEmpty(this.SelectedRowCssClass)) m_LogMessageView.SelectedRowStyle.CssClass = this.SelectedRowCssClass;
            #endregion

            //Signal that I have created all of my control instances
            this.ChildControlsCreated = true;
        }

        //here I register change handlers for my controls
        #region Event Handlers

        private void cboMinSeverity_TextChanged(Object sender, EventArgs e)
        {
            try
            {
                DropDownList cboMinSeverity = (DropDownList)sender;
                // An unparsable value is swallowed and the previous MinSeverity stays in force.
                LogMessageSeverity value = (LogMessageSeverity)Enum.Parse(typeof(LogMessageSeverity), cboMinSeverity.Text, true);

                this.MinSeverity = value;
            }
            catch { }
        }

        private void chkShowMethodInfo_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            this.ShowMethodInfo = chk.Checked;
        }

        private void m_LogMessageView_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (!this.DisableIntrinsicStyles
                && (e.Row.RowType == DataControlRowType.DataRow))
            {
                // Rows that already have the selected class keep it when hovered; the old class is
                // saved so mouseout can put it back.
                e.Row.Attributes.Add("onmouseover",
                          String.Format("this.originalClass=this.className;if(this.className!='{1}')this.className='{0}'",
                            this.HighlightRowCssClass ?? "highlightRow", this.SelectedRowCssClass ?? "selectedRow"));

                e.Row.Attributes.Add("onmouseout", "this.className=this.originalClass;");
            }
        }

        private void m_LogMessageView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)	//data row state
            {
                //format the message to ensure that carriage returns get delivered.
                TableCell messageCell = e.Row.Cells[3];
                if (!string.IsNullOrEmpty(messageCell.Text))
                {
                    messageCell.Text = messageCell.Text.Replace("\r\n", "<br />");
                }

                //update the image URL
                TableCell iconField = e.Row.Cells[1];
                // An ImageField cell holds its Image as the first control.
                Image iconImage = (Image)iconField.Controls[0];
                string webResourceUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), iconImage.ImageUrl);
                iconImage.ImageUrl = webResourceUrl;
            }
        }

        private void m_LogMessageView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Negative page indexes are clamped to the first page.
            this.m_LogMessageView.PageIndex = Math.Max(e.NewPageIndex, 0);
            this.m_LogMessageView.DataBind();
        }
        #endregion

        #endregion
    }
}
