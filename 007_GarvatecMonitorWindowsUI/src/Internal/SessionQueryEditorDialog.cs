/*
 * Lets the user edit a session filter condition and previews it against a grid of sessions.
 * EditCondition loads the caller's condition into the filter editor and shows the dialog modally.
 * While it is open, each change to the condition is pushed into the grid's user filter. On OK, the
 * edited condition is handed back through the ref parameter. On both outcomes, Cleanup then clears
 * the editor and unbinds the grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Windows.UI;

using Janus.Windows.GridEX;
using SelectionMode = Janus.Windows.GridEX.SelectionMode;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  internal class SessionQueryEditorDialog : DevExpress.XtraEditors.XtraForm
  {
    private const string LogCategory = "Garvatec.User Interface.Repository Viewer";

    private readonly IPersistentRepository m_Repository;

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnOK;
    private TableLayoutPanel commandPanel;
    private UIGridEX sessionDetailsGrid;
    private Janus.Windows.FilterEditor.FilterEditor sessionFilter;
    private Panel instructionsPanel;
    private Label label1;
    private SplitContainer sessionQuerySplitContainer;
    private Button btnPreview;

    public SessionQueryEditorDialog(IPersistentRepository repository, VisualStyle visualStyle)
    {
      // InitializeComponent must run first, because the VisualStyle setter below dereferences
      // sessionDetailsGrid and sessionFilter, which are null until it creates them.
      InitializeComponent();

      //Now that we've got the components tree created we can apply the OS font to the controls
      FormTools.ApplyOSFont(this);

      m_Repository = repository;
      this.VisualStyle = visualStyle;

      InitializeGrid();
    }

    /// <summary>
    /// The caller's filter is replaced only when the result is OK; on Cancel or any other close it
    /// is left untouched.
    /// </summary>
    public DialogResult EditCondition(ref GridEXFilterCondition filter)
    {
      Log.Write(LogMessageSeverity.Information, LogCategory, "Edit Condition called with current filter", "Filter: {0}.", filter);
      sessionFilter.FilterCondition = filter;

      // The OK and Cancel buttons carry DialogResult values, so clicking either one closes this
      // modal call and sets this.DialogResult.
      ShowDialog(); //the user interface feedback is all done via button click

      if (this.DialogResult == DialogResult.OK)
      {
        filter = (GridEXFilterCondition)sessionFilter.FilterCondition;
        Log.Write(LogMessageSeverity.Information, LogCategory, "User didn't cancel, so they get back the new filter", "Filter: {0}", filter);
      }
      else
      {
        Log.Write(LogMessageSeverity.Information, LogCategory, "User canceled, filter will remain as is.", null);
      }

      // Cleanup runs after the edited condition has been read, so clearing the editor does not
      // affect the filter returned to the caller.
      Cleanup();

      return this.DialogResult;
    }

    [System.ComponentModel.DefaultValue(VisualStyle.Office2003)]
    [System.ComponentModel.Description("Specifies the visual style to use for the grid")]
    [System.ComponentModel.Category("General")]
    public VisualStyle VisualStyle
    {
      get
      {
        return sessionDetailsGrid.VisualStyle;
      }
      // Keeps the grid and the filter editor in the same style, converting the value for the
      // editor's own style type.
      set
      {
        sessionDetailsGrid.VisualStyle = value;
        sessionFilter.VisualStyle = value.ToCommon();
      }
    }

    private void Cleanup()
    {
      sessionFilter.FilterCondition = null;

      sessionDetailsGrid.SetDataBinding(null, null);
    }

    private void InitializeGrid()
    {
      sessionDetailsGrid.SetOption(UIGridEXCommand.ColumnChooser, false);
      sessionDetailsGrid.SetOption(UIGridEXCommand.FilterDisplayDelete, false);
      sessionDetailsGrid.SetOption(UIGridEXCommand.GroupByRemove, false);
      sessionDetailsGrid.SetOption(UIGridEXCommand.SortRemove, false);
    }

    private void SessionQueryEditorDialog_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void sessionFilter_FilterConditionChanged(object sender, EventArgs e)
    {
      // The cast assumes the editor always yields a GridEXFilterCondition; each edit immediately
      // re-filters the preview grid.
      sessionDetailsGrid.UserFilter = (GridEXFilterCondition)sessionFilter.FilterCondition;
    }

    private void sessionFilter_ClientSizeChanged(object sender, EventArgs e)
    {
      //we want to get the quick filter editor to be as big as we can allow it, limited by half the available size of the dialog

      var halfSize = sessionQuerySplitContainer.Size.Height / 2;
      int minSize = sessionFilter.MinSize.Height;
      if (minSize <= halfSize)
      {
        //it fits in half the dialog space, use that limit
        sessionQuerySplitContainer.SplitterDistance = minSize;
        return;
      }

      if (minSize < sessionQuerySplitContainer.Panel1.Height)
      {
        //it would fit in what we have
        sessionQuerySplitContainer.SplitterDistance = minSize;
        return;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The layout has three rows: a 34px instruction row, a stretching split container, and a 40px
    /// button row. OK and Cancel sit in the two 80px columns, centred by the 50% columns on either
    /// side. The fixed Panel1 keeps the filter height when the dialog resizes, and SourceControl
    /// ties the editor's fields to the grid.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      GridEXLayout sessionDetailsGrid_DesignTimeLayout = new GridEXLayout();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SessionQueryEditorDialog));
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.btnOK = new DevExpress.XtraEditors.SimpleButton();
      this.commandPanel = new TableLayoutPanel();
      this.instructionsPanel = new Panel();
      this.btnPreview = new Button();
      this.label1 = new Label();
      this.sessionQuerySplitContainer = new SplitContainer();
      this.sessionFilter = new Janus.Windows.FilterEditor.FilterEditor();
      this.sessionDetailsGrid = new UIGridEX();
      this.commandPanel.SuspendLayout();
      this.instructionsPanel.SuspendLayout();
      this.sessionQuerySplitContainer.Panel1.SuspendLayout();
      this.sessionQuerySplitContainer.Panel2.SuspendLayout();
      this.sessionQuerySplitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sessionDetailsGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Location = new Point(345, 262);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(74, 25);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = DialogResult.OK;
      this.btnOK.Location = new Point(265, 262);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new Size(74, 25);
      this.btnOK.TabIndex = 0;
      this.btnOK.Text = "&OK";
      // 
      // commandPanel
      // 
      this.commandPanel.ColumnCount = 4;
      this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
      this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
      this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      this.commandPanel.Controls.Add(this.btnCancel, 2, 2);
      this.commandPanel.Controls.Add(this.btnOK, 1, 2);
      this.commandPanel.Controls.Add(this.instructionsPanel, 0, 0);
      this.commandPanel.Controls.Add(this.sessionQuerySplitContainer, 0, 1);
      this.commandPanel.Dock = DockStyle.Fill;
      this.commandPanel.Location = new Point(0, 0);
      this.commandPanel.Name = "commandPanel";
      this.commandPanel.RowCount = 3;
      this.commandPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
      this.commandPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.commandPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
      this.commandPanel.Size = new Size(684, 299);
      this.commandPanel.TabIndex = 11;
      // 
      // instructionsPanel
      // 
      this.commandPanel.SetColumnSpan(this.instructionsPanel, 4);
      this.instructionsPanel.Controls.Add(this.btnPreview);
      this.instructionsPanel.Controls.Add(this.label1);
      this.instructionsPanel.Dock = DockStyle.Fill;
      this.instructionsPanel.Location = new Point(3, 3);
      this.instructionsPanel.Name = "instructionsPanel";
      this.instructionsPanel.Size = new Size(678, 28);
      this.instructionsPanel.TabIndex = 15;
      // 
      // btnPreview
      // 
      this.btnPreview.Location = new Point(604, 0);
      this.btnPreview.Name = "btnPreview";
      this.btnPreview.Size = new Size(74, 27);
      this.btnPreview.TabIndex = 2;
      this.btnPreview.Text = "&Preview";
      this.btnPreview.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new Point(3, 7);
      this.label1.Name = "label1";
      this.label1.Size = new Size(358, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Sessions that match the following filter will be included in this search folder:";
      // 
      // sessionQuerySplitContainer
      // 
      this.commandPanel.SetColumnSpan(this.sessionQuerySplitContainer, 4);
      this.sessionQuerySplitContainer.Dock = DockStyle.Fill;
      this.sessionQuerySplitContainer.FixedPanel = FixedPanel.Panel1;
      this.sessionQuerySplitContainer.Location = new Point(3, 37);
      this.sessionQuerySplitContainer.Name = "sessionQuerySplitContainer";
      this.sessionQuerySplitContainer.Orientation = Orientation.Horizontal;
      this.sessionQuerySplitContainer.Panel1.Controls.Add(this.sessionFilter);
      this.sessionQuerySplitContainer.Panel2.Controls.Add(this.sessionDetailsGrid);
      this.sessionQuerySplitContainer.Size = new Size(678, 219);
      this.sessionQuerySplitContainer.SplitterDistance = 46;
      this.sessionQuerySplitContainer.SplitterWidth = 2;
      this.sessionQuerySplitContainer.TabIndex = 16;
      // 
      // sessionFilter
      // 
      this.sessionFilter.AllowFilterByFieldValue = true;
      this.sessionFilter.AutomaticHeightResize = true;
      this.sessionFilter.BackColor = SystemColors.ControlDark;
      this.sessionFilter.BuiltInTextsData = "<LocalizableData ID=\"LocalizableStrings\" Collection=\"true\"><EmptyConditionText>Click here to add selection criteria</EmptyConditionText></LocalizableData>";
      this.sessionFilter.Dock = DockStyle.Fill;
      this.sessionFilter.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.UseFormatStyle;
      this.sessionFilter.Location = new Point(0, 0);
      this.sessionFilter.MinSize = new Size(16, 45);
      this.sessionFilter.Name = "sessionFilter";
      this.sessionFilter.ScrollMode = Janus.Windows.UI.Dock.ScrollMode.Both;
      this.sessionFilter.ScrollStep = 15;
      this.sessionFilter.Size = new Size(678, 46);
      this.sessionFilter.SourceControl = this.sessionDetailsGrid;
      this.sessionFilter.FilterConditionChanged += new EventHandler(this.sessionFilter_FilterConditionChanged);
      this.sessionFilter.ClientSizeChanged += new EventHandler(this.sessionFilter_ClientSizeChanged);
      // 
      // sessionDetailsGrid
      // 
      this.sessionDetailsGrid.BackgroundColorFiltered = Color.Cornsilk;
      this.sessionDetailsGrid.BackgroundColorUnfiltered = SystemColors.Window;
      this.sessionDetailsGrid.CellToolTip = CellToolTip.TruncatedText;
      sessionDetailsGrid_DesignTimeLayout.LayoutString = resources.GetString("sessionDetailsGrid_DesignTimeLayout.LayoutString");
      this.sessionDetailsGrid.DesignTimeLayout = sessionDetailsGrid_DesignTimeLayout;
      this.sessionDetailsGrid.Dock = DockStyle.Fill;
      this.sessionDetailsGrid.GroupByBoxVisible = false;
      this.sessionDetailsGrid.Location = new Point(0, 0);
      this.sessionDetailsGrid.Name = "sessionDetailsGrid";
      this.sessionDetailsGrid.SelectionMode = SelectionMode.MultipleSelection;
      this.sessionDetailsGrid.Size = new Size(678, 171);
      this.sessionDetailsGrid.TabIndex = 12;
      // 
      // SessionQueryEditorDialog
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new Size(684, 299);
      this.Controls.Add(this.commandPanel);
      this.Name = "SessionQueryEditorDialog";
      this.Text = "Search Folder Criteria";
      this.Click += new EventHandler(this.SessionQueryEditorDialog_Click);
      this.commandPanel.ResumeLayout(false);
      this.instructionsPanel.ResumeLayout(false);
      this.instructionsPanel.PerformLayout();
      this.sessionQuerySplitContainer.Panel1.ResumeLayout(false);
      this.sessionQuerySplitContainer.Panel2.ResumeLayout(false);
      this.sessionQuerySplitContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.sessionDetailsGrid)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
