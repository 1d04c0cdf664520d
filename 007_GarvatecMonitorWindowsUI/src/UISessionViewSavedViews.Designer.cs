using System.Windows.Forms;

namespace Garvatec.Monitor.Windows.UI
{
  public partial class UISessionViewSavedViews
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISessionViewSavedViews));
      Janus.Windows.UI.CommandBars.UICommandCategory group34 = new Janus.Windows.UI.CommandBars.UICommandCategory();
      Janus.Windows.ButtonBar.ButtonBarGroup group1 = new Janus.Windows.ButtonBar.ButtonBarGroup();
      Janus.Windows.ButtonBar.ButtonBarItem item1 = new Janus.Windows.ButtonBar.ButtonBarItem();
      Janus.Windows.ButtonBar.ButtonBarItem item2 = new Janus.Windows.ButtonBar.ButtonBarItem();
      Janus.Windows.ButtonBar.ButtonBarItem item3 = new Janus.Windows.ButtonBar.ButtonBarItem();
      Janus.Windows.ButtonBar.ButtonBarGroup group2 = new Janus.Windows.ButtonBar.ButtonBarGroup();
      Janus.Windows.ButtonBar.ButtonBarItem item4 = new Janus.Windows.ButtonBar.ButtonBarItem();
      this.imagesCommandManager = new System.Windows.Forms.ImageList(this.components);
      this.mainCommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
      this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
      this.metricsToolBar = new Janus.Windows.UI.CommandBars.UICommandBar();
      this.cmdViewExpandAll1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewExpandAll");
      this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
      this.cmdViewByCounter1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewByCounter");
      this.cmdViewByInstance1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewByInstance");
      this.cmdFilterInstance1 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterInstance");
      this.cmdViewByCounter = new Janus.Windows.UI.CommandBars.UICommand("cmdViewByCounter");
      this.cmdViewByInstance = new Janus.Windows.UI.CommandBars.UICommand("cmdViewByInstance");
      this.cmdFilterInstance = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterInstance");
      this.cmdViewExpandAll = new Janus.Windows.UI.CommandBars.UICommand("cmdViewExpandAll");
      this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
      this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
      this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
      this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
      this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
      this.buttonBar1 = new Janus.Windows.ButtonBar.ButtonBar();
      ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.metricsToolBar)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
      this.TopRebar1.SuspendLayout();
      this.mainSplitContainer.Panel1.SuspendLayout();
      this.mainSplitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.buttonBar1)).BeginInit();
      this.SuspendLayout();
      // 
      // imagesCommandManager
      // 
      this.imagesCommandManager.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesCommandManager.ImageStream")));
      this.imagesCommandManager.TransparentColor = System.Drawing.Color.Magenta;
      this.imagesCommandManager.Images.SetKeyName(0, "folder_closed");
      this.imagesCommandManager.Images.SetKeyName(1, "folder_open");
      this.imagesCommandManager.Images.SetKeyName(2, "sampledmetric");
      this.imagesCommandManager.Images.SetKeyName(3, "eventmetric");
      this.imagesCommandManager.Images.SetKeyName(4, "metricdefinition");
      this.imagesCommandManager.Images.SetKeyName(5, "expandall");
      // 
      // mainCommandManager
      // 
      this.mainCommandManager.BottomRebar = this.BottomRebar1;
      group34.CategoryName = "View";
      this.mainCommandManager.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            group34});
      this.mainCommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.metricsToolBar});
      this.mainCommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdViewByCounter,
            this.cmdViewByInstance,
            this.cmdFilterInstance,
            this.cmdViewExpandAll});
      this.mainCommandManager.ContainerControl = this;
      this.mainCommandManager.Id = new System.Guid("61d1d15d-d035-4226-9653-655eac1d341d");
      this.mainCommandManager.ImageList = this.imagesCommandManager;
      this.mainCommandManager.LeftRebar = this.LeftRebar1;
      this.mainCommandManager.RightRebar = this.RightRebar1;
      this.mainCommandManager.TopRebar = this.TopRebar1;
      // 
      // BottomRebar1
      // 
      this.BottomRebar1.CommandManager = this.mainCommandManager;
      this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.BottomRebar1.Location = new System.Drawing.Point(0, 482);
      this.BottomRebar1.Name = "BottomRebar1";
      this.BottomRebar1.Size = new System.Drawing.Size(324, 0);
      // 
      // metricsToolBar
      // 
      this.metricsToolBar.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
      this.metricsToolBar.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
      this.metricsToolBar.CommandManager = this.mainCommandManager;
      this.metricsToolBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdViewExpandAll1,
            this.Separator1,
            this.cmdViewByCounter1,
            this.cmdViewByInstance1,
            this.cmdFilterInstance1});
      this.metricsToolBar.FullRow = true;
      this.metricsToolBar.Key = "metricsToolBar";
      this.metricsToolBar.Location = new System.Drawing.Point(0, 0);
      this.metricsToolBar.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
      this.metricsToolBar.Name = "metricsToolBar";
      this.metricsToolBar.RowIndex = 0;
      this.metricsToolBar.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
      this.metricsToolBar.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
      this.metricsToolBar.Size = new System.Drawing.Size(324, 28);
      this.metricsToolBar.Text = "Metrics";
      this.metricsToolBar.Wrappable = Janus.Windows.UI.InheritableBoolean.False;
      // 
      // cmdViewExpandAll1
      // 
      this.cmdViewExpandAll1.Key = "cmdViewExpandAll";
      this.cmdViewExpandAll1.Name = "cmdViewExpandAll1";
      // 
      // Separator1
      // 
      this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
      this.Separator1.Key = "Separator";
      this.Separator1.Name = "Separator1";
      // 
      // cmdViewByCounter1
      // 
      this.cmdViewByCounter1.Key = "cmdViewByCounter";
      this.cmdViewByCounter1.Name = "cmdViewByCounter1";
      // 
      // cmdViewByInstance1
      // 
      this.cmdViewByInstance1.Key = "cmdViewByInstance";
      this.cmdViewByInstance1.Name = "cmdViewByInstance1";
      // 
      // cmdFilterInstance1
      // 
      this.cmdFilterInstance1.Key = "cmdFilterInstance";
      this.cmdFilterInstance1.Name = "cmdFilterInstance1";
      // 
      // cmdViewByCounter
      // 
      this.cmdViewByCounter.CategoryName = "View";
      this.cmdViewByCounter.Checked = Janus.Windows.UI.InheritableBoolean.True;
      this.cmdViewByCounter.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextOnlyInMenus;
      this.cmdViewByCounter.CommandType = Janus.Windows.UI.CommandBars.CommandType.RadioCommand;
      this.cmdViewByCounter.ImageKey = "metricdefinition";
      this.cmdViewByCounter.Key = "cmdViewByCounter";
      this.cmdViewByCounter.Name = "cmdViewByCounter";
      this.cmdViewByCounter.Text = "View By Counter";
      this.cmdViewByCounter.ToolTipText = "Show all metrics organized by the metric counter";
      // 
      // cmdViewByInstance
      // 
      this.cmdViewByInstance.CategoryName = "View";
      this.cmdViewByInstance.Checked = Janus.Windows.UI.InheritableBoolean.True;
      this.cmdViewByInstance.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextOnlyInMenus;
      this.cmdViewByInstance.CommandType = Janus.Windows.UI.CommandBars.CommandType.RadioCommand;
      this.cmdViewByInstance.ImageKey = "sampledmetric";
      this.cmdViewByInstance.Key = "cmdViewByInstance";
      this.cmdViewByInstance.Name = "cmdViewByInstance";
      this.cmdViewByInstance.Text = "View By Instance";
      this.cmdViewByInstance.ToolTipText = "Show metrics by the metric instance name.";
      // 
      // cmdFilterInstance
      // 
      this.cmdFilterInstance.CategoryName = "View";
      this.cmdFilterInstance.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Layout;
      this.cmdFilterInstance.CommandType = Janus.Windows.UI.CommandBars.CommandType.Menu;
      this.cmdFilterInstance.ControlWidth = 110;
      this.cmdFilterInstance.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
      this.cmdFilterInstance.Key = "cmdFilterInstance";
      this.cmdFilterInstance.Name = "cmdFilterInstance";
      this.cmdFilterInstance.Text = "Instance:";
      this.cmdFilterInstance.ToolTipText = "Filters the metrics list to by metric instance name";
      this.cmdFilterInstance.Visible = Janus.Windows.UI.InheritableBoolean.False;
      // 
      // cmdViewExpandAll
      // 
      this.cmdViewExpandAll.CategoryName = "View";
      this.cmdViewExpandAll.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextOnlyInMenus;
      this.cmdViewExpandAll.ImageKey = "expandall";
      this.cmdViewExpandAll.Key = "cmdViewExpandAll";
      this.cmdViewExpandAll.Name = "cmdViewExpandAll";
      this.cmdViewExpandAll.Text = "Expand All";
      this.cmdViewExpandAll.ToolTipText = "Expand the entire tree";
      // 
      // LeftRebar1
      // 
      this.LeftRebar1.CommandManager = this.mainCommandManager;
      this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
      this.LeftRebar1.Location = new System.Drawing.Point(0, 28);
      this.LeftRebar1.Name = "LeftRebar1";
      this.LeftRebar1.Size = new System.Drawing.Size(0, 454);
      // 
      // RightRebar1
      // 
      this.RightRebar1.CommandManager = this.mainCommandManager;
      this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
      this.RightRebar1.Location = new System.Drawing.Point(324, 28);
      this.RightRebar1.Name = "RightRebar1";
      this.RightRebar1.Size = new System.Drawing.Size(0, 454);
      // 
      // TopRebar1
      // 
      this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.metricsToolBar});
      this.TopRebar1.CommandManager = this.mainCommandManager;
      this.TopRebar1.Controls.Add(this.metricsToolBar);
      this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
      this.TopRebar1.Location = new System.Drawing.Point(0, 0);
      this.TopRebar1.Name = "TopRebar1";
      this.TopRebar1.Size = new System.Drawing.Size(324, 28);
      // 
      // mainSplitContainer
      // 
      this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.garvatecHelpProvider.SetHelpNavigator(this.mainSplitContainer, System.Windows.Forms.HelpNavigator.Topic);
      this.garvatecHelpProvider.SetHelpString(this.mainSplitContainer, "Viewer_Session_MetricGraph_Introduction.html");
      this.mainSplitContainer.Location = new System.Drawing.Point(0, 28);
      this.mainSplitContainer.Name = "mainSplitContainer";
      this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // mainSplitContainer.Panel1
      // 
      this.mainSplitContainer.Panel1.Controls.Add(this.buttonBar1);
      this.mainSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3);
      this.garvatecHelpProvider.SetShowHelp(this.mainSplitContainer, true);
      this.mainSplitContainer.Size = new System.Drawing.Size(324, 454);
      this.mainSplitContainer.SplitterDistance = 333;
      this.mainSplitContainer.TabIndex = 13;
      // 
      // garvatecHelpProvider
      // 
      this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
      // 
      // buttonBar1
      // 
      this.buttonBar1.Dock = System.Windows.Forms.DockStyle.Fill;
      item1.Key = "Item1";
      item1.Text = "New Item";
      item2.Key = "Item2";
      item2.Text = "New Item";
      item3.Key = "Item3";
      item3.Text = "New Item";
      group1.Items.AddRange(new Janus.Windows.ButtonBar.ButtonBarItem[] {
            item1,
            item2,
            item3});
      group1.Key = "Group1";
      group1.Text = "New Group";
      item4.Key = "Item1";
      item4.Text = "New Item";
      group2.Items.AddRange(new Janus.Windows.ButtonBar.ButtonBarItem[] {
            item4});
      group2.Key = "Group2";
      group2.Text = "New Group";
      this.buttonBar1.Groups.AddRange(new Janus.Windows.ButtonBar.ButtonBarGroup[] {
            group1,
            group2});
      this.buttonBar1.GroupsBackgroundFormatStyle.BackColor = System.Drawing.Color.White;
      this.buttonBar1.Location = new System.Drawing.Point(0, 0);
      this.buttonBar1.Name = "buttonBar1";
      this.buttonBar1.SelectionArea = Janus.Windows.ButtonBar.SelectionArea.Client;
      this.buttonBar1.Size = new System.Drawing.Size(324, 333);
      this.buttonBar1.TabIndex = 0;
      this.buttonBar1.Text = "buttonBar1";
      this.buttonBar1.VisualStyle = Janus.Windows.ButtonBar.VisualStyle.Office2007;
      // 
      // UISessionViewSavedViews
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.mainSplitContainer);
      this.Controls.Add(this.LeftRebar1);
      this.Controls.Add(this.RightRebar1);
      this.Controls.Add(this.TopRebar1);
      this.Controls.Add(this.BottomRebar1);
      this.Name = "UISessionViewSavedViews";
      this.Size = new System.Drawing.Size(324, 482);
      ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.metricsToolBar)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
      this.TopRebar1.ResumeLayout(false);
      this.mainSplitContainer.Panel1.ResumeLayout(false);
      this.mainSplitContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.buttonBar1)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private ImageList imagesCommandManager;
    private Janus.Windows.UI.CommandBars.UICommandManager mainCommandManager;
    private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
    private Janus.Windows.UI.CommandBars.UICommandBar metricsToolBar;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewExpandAll1;
    private Janus.Windows.UI.CommandBars.UICommand Separator1;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewByCounter1;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewByInstance1;
    private Janus.Windows.UI.CommandBars.UICommand cmdFilterInstance1;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewByCounter;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewByInstance;
    private Janus.Windows.UI.CommandBars.UICommand cmdFilterInstance;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewExpandAll;
    private SplitContainer mainSplitContainer;
    private HelpProvider garvatecHelpProvider;
    private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
    private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
    private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
    private Janus.Windows.ButtonBar.ButtonBar buttonBar1;

  }
}
