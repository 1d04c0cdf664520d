namespace Garvatec.Monitor.Windows.UI
{
    partial class UILogMessageDetailView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UILogMessageDetailView));
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.toolTipGenerator = new Janus.Windows.Common.JanusSuperTip(this.components);
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.mainPanelManager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.contentDetailPanelGroup = new Janus.Windows.UI.Dock.UIPanelGroup();
            this.detailPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.detailPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.logMessage = new UILogMessage();
            this.exceptionPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.exceptionPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.exceptionMessage = new UIExceptionDetail();
            this.commentPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.commentPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.commentsList = new UIComments();
            this.detailXmlPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.detailXmlPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.detailsViewer = new UILogMessageDetail();
            this.sourceCodePanel = new Janus.Windows.UI.Dock.UIPanel();
            this.sourceCodePanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.sourceCodeViewer = new UISourceViewer();
            this.classMessageTreePanel = new Janus.Windows.UI.Dock.UIPanel();
            this.classMessageTreePanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.categoryMessageTreePanel = new Janus.Windows.UI.Dock.UIPanel();
            this.categoryMessageTreePanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            ((System.ComponentModel.ISupportInitialize)(this.mainPanelManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contentDetailPanelGroup)).BeginInit();
            this.contentDetailPanelGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.detailPanel)).BeginInit();
            this.detailPanel.SuspendLayout();
            this.detailPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exceptionPanel)).BeginInit();
            this.exceptionPanel.SuspendLayout();
            this.exceptionPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.commentPanel)).BeginInit();
            this.commentPanel.SuspendLayout();
            this.commentPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.detailXmlPanel)).BeginInit();
            this.detailXmlPanel.SuspendLayout();
            this.detailXmlPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sourceCodePanel)).BeginInit();
            this.sourceCodePanel.SuspendLayout();
            this.sourceCodePanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.classMessageTreePanel)).BeginInit();
            this.classMessageTreePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoryMessageTreePanel)).BeginInit();
            this.categoryMessageTreePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "critical");
            this.smallIconImages.Images.SetKeyName(1, "error");
            this.smallIconImages.Images.SetKeyName(2, "warning");
            this.smallIconImages.Images.SetKeyName(3, "information");
            this.smallIconImages.Images.SetKeyName(4, "flag_blue");
            this.smallIconImages.Images.SetKeyName(5, "flag_green");
            this.smallIconImages.Images.SetKeyName(6, "flag_red");
            this.smallIconImages.Images.SetKeyName(7, "comment");
            this.smallIconImages.Images.SetKeyName(8, "details");
            this.smallIconImages.Images.SetKeyName(9, "source");
            // 
            // toolTipGenerator
            // 
            this.toolTipGenerator.AutoPopDelay = 2000;
            this.toolTipGenerator.ImageList = null;
            this.toolTipGenerator.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Default;
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // mainPanelManager
            // 
            this.mainPanelManager.AllowPanelDrag = false;
            this.mainPanelManager.AllowPanelDrop = false;
            this.mainPanelManager.ContainerControl = this;
            this.mainPanelManager.DefaultPanelSettings.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            this.mainPanelManager.ImageList = this.smallIconImages;
            this.mainPanelManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.mainPanelManager.PanelPadding.Bottom = 0;
            this.mainPanelManager.PanelPadding.Left = 0;
            this.mainPanelManager.PanelPadding.Right = 0;
            this.mainPanelManager.PanelPadding.Top = 0;
            this.mainPanelManager.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            this.contentDetailPanelGroup.Id = new System.Guid("c900a39b-21f5-49be-a49a-6c1aaef530db");
            this.detailPanel.Id = new System.Guid("b9b19458-d138-40c6-940a-efe9845d4a85");
            this.contentDetailPanelGroup.Panels.Add(this.detailPanel);
            this.exceptionPanel.Id = new System.Guid("ac20fd6e-8a97-4a83-a6ac-3d9596514d4f");
            this.contentDetailPanelGroup.Panels.Add(this.exceptionPanel);
            this.commentPanel.Id = new System.Guid("65c949e2-5fa5-4e22-9626-416ea6a18d0d");
            this.contentDetailPanelGroup.Panels.Add(this.commentPanel);
            this.detailXmlPanel.Id = new System.Guid("78632d6f-b706-4668-8bc4-72fbf3c26e45");
            this.contentDetailPanelGroup.Panels.Add(this.detailXmlPanel);
            this.sourceCodePanel.Id = new System.Guid("e14ea102-f7d5-4dcd-892b-18b74e1eb15e");
            this.contentDetailPanelGroup.Panels.Add(this.sourceCodePanel);
            this.mainPanelManager.Panels.Add(this.contentDetailPanelGroup);
            // 
            // Design Time Panel Info:
            // 
            this.mainPanelManager.BeginPanelInfo();
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("c900a39b-21f5-49be-a49a-6c1aaef530db"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, Janus.Windows.UI.Dock.PanelDockStyle.Fill, false, new System.Drawing.Size(699, 469), true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("b9b19458-d138-40c6-940a-efe9845d4a85"), new System.Guid("c900a39b-21f5-49be-a49a-6c1aaef530db"), -1, true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("ac20fd6e-8a97-4a83-a6ac-3d9596514d4f"), new System.Guid("c900a39b-21f5-49be-a49a-6c1aaef530db"), -1, true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("65c949e2-5fa5-4e22-9626-416ea6a18d0d"), new System.Guid("c900a39b-21f5-49be-a49a-6c1aaef530db"), -1, true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("78632d6f-b706-4668-8bc4-72fbf3c26e45"), new System.Guid("c900a39b-21f5-49be-a49a-6c1aaef530db"), -1, true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("e14ea102-f7d5-4dcd-892b-18b74e1eb15e"), new System.Guid("c900a39b-21f5-49be-a49a-6c1aaef530db"), -1, true);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("b9b19458-d138-40c6-940a-efe9845d4a85"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("c6d3c6ec-aa6d-4941-9d4c-40d8daa28791"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("f9e16f1d-dae1-4a41-8fde-62350158e8ea"), new System.Drawing.Point(868, 408), new System.Drawing.Size(200, 200), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("65c949e2-5fa5-4e22-9626-416ea6a18d0d"), new System.Drawing.Point(448, 606), new System.Drawing.Size(200, 200), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("978f65ea-6ecd-4fb3-9821-69aa6fe3586b"), new System.Drawing.Point(885, 413), new System.Drawing.Size(200, 200), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("82a4ec8d-7d3a-4ce1-81c5-ff331b48b4be"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("679383e2-c080-42a5-9b79-9e0a144a6eed"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("ac20fd6e-8a97-4a83-a6ac-3d9596514d4f"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("e14ea102-f7d5-4dcd-892b-18b74e1eb15e"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("47f55db2-a1c8-45f6-8a4e-85076774270d"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("d5caa2f0-835f-4012-bbc9-42eb1192de9f"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("2ebe59f6-afc9-44dd-a8b0-9214b358b8b5"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("78632d6f-b706-4668-8bc4-72fbf3c26e45"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.EndPanelInfo();
            // 
            // contentDetailPanelGroup
            // 
            this.contentDetailPanelGroup.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.contentDetailPanelGroup.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.contentDetailPanelGroup.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.contentDetailPanelGroup.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
            this.contentDetailPanelGroup.Location = new System.Drawing.Point(0, 0);
            this.contentDetailPanelGroup.Name = "contentDetailPanelGroup";
            this.contentDetailPanelGroup.SelectedPanel = this.detailPanel;
            this.contentDetailPanelGroup.Size = new System.Drawing.Size(699, 469);
            this.contentDetailPanelGroup.TabAlignment = Janus.Windows.UI.Dock.TabAlignment.Top;
            this.contentDetailPanelGroup.TabIndex = 5;
            this.contentDetailPanelGroup.SelectedPanelChanged += new Janus.Windows.UI.Dock.PanelActionEventHandler(this.contentDetailPanelGroup_SelectedPanelChanged);
            // 
            // detailPanel
            // 
            this.detailPanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.detailPanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.detailPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.detailPanel.ImageKey = "details";
            this.detailPanel.InnerContainer = this.detailPanelContainer;
            this.detailPanel.Location = new System.Drawing.Point(0, 21);
            this.detailPanel.Name = "detailPanel";
            this.detailPanel.Size = new System.Drawing.Size(699, 448);
            this.detailPanel.TabIndex = 0;
            this.detailPanel.Text = "Log Message";
            // 
            // detailPanelContainer
            // 
            this.detailPanelContainer.Controls.Add(this.logMessage);
            this.detailPanelContainer.Location = new System.Drawing.Point(1, 1);
            this.detailPanelContainer.Name = "detailPanelContainer";
            this.detailPanelContainer.Size = new System.Drawing.Size(697, 446);
            this.detailPanelContainer.TabIndex = 0;
            // 
            // logMessage
            // 
            this.logMessage.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.logMessage.Appearance.Options.UseFont = true;
            this.logMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logMessage.Location = new System.Drawing.Point(0, 0);
            this.logMessage.Margin = new System.Windows.Forms.Padding(0);
            this.logMessage.Name = "logMessage";
            this.logMessage.ShowDescriptionPreformatted = false;
            this.logMessage.ShowLocationInfo = true;
            this.logMessage.ShowThreadInfo = true;
            this.logMessage.Size = new System.Drawing.Size(697, 446);
            this.logMessage.TabIndex = 1;
            // 
            // exceptionPanel
            // 
            this.exceptionPanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.exceptionPanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.exceptionPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.exceptionPanel.ImageKey = "flag_blue";
            this.exceptionPanel.InnerContainer = this.exceptionPanelContainer;
            this.exceptionPanel.Location = new System.Drawing.Point(0, 21);
            this.exceptionPanel.Name = "exceptionPanel";
            this.exceptionPanel.Size = new System.Drawing.Size(699, 448);
            this.exceptionPanel.TabIndex = 1;
            this.exceptionPanel.Text = "Exception";
            // 
            // exceptionPanelContainer
            // 
            this.exceptionPanelContainer.Controls.Add(this.exceptionMessage);
            this.exceptionPanelContainer.Location = new System.Drawing.Point(1, 1);
            this.exceptionPanelContainer.Name = "exceptionPanelContainer";
            this.exceptionPanelContainer.Size = new System.Drawing.Size(697, 446);
            this.exceptionPanelContainer.TabIndex = 0;
            // 
            // exceptionMessage
            // 
            this.exceptionMessage.BackColor = System.Drawing.SystemColors.Window;
            this.exceptionMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exceptionMessage.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.exceptionMessage.Location = new System.Drawing.Point(0, 0);
            this.exceptionMessage.Margin = new System.Windows.Forms.Padding(0);
            this.exceptionMessage.Name = "exceptionMessage";
            this.exceptionMessage.Size = new System.Drawing.Size(697, 446);
            this.exceptionMessage.TabIndex = 0;
            this.exceptionMessage.TitleChanged += new System.EventHandler(this.exceptionMessage_TitleChanged);
            // 
            // commentPanel
            // 
            this.commentPanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.commentPanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.commentPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.commentPanel.Closed = true;
            this.commentPanel.FloatingLocation = new System.Drawing.Point(448, 606);
            this.commentPanel.ImageKey = "comment";
            this.commentPanel.InnerContainer = this.commentPanelContainer;
            this.commentPanel.Location = new System.Drawing.Point(0, 21);
            this.commentPanel.Name = "commentPanel";
            this.commentPanel.Size = new System.Drawing.Size(699, 448);
            this.commentPanel.TabIndex = 2;
            this.commentPanel.Text = "Comments";
            this.commentPanel.Visible = false;
            // 
            // commentPanelContainer
            // 
            this.commentPanelContainer.Controls.Add(this.commentsList);
            this.commentPanelContainer.Location = new System.Drawing.Point(0, 0);
            this.commentPanelContainer.Name = "commentPanelContainer";
            this.commentPanelContainer.Size = new System.Drawing.Size(699, 448);
            this.commentPanelContainer.TabIndex = 0;
            // 
            // commentsList
            // 
            this.commentsList.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.commentsList.Appearance.Options.UseFont = true;
            this.commentsList.Comments = null;
            this.commentsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.commentsList.Location = new System.Drawing.Point(0, 0);
            this.commentsList.Name = "commentsList";
            this.commentsList.Size = new System.Drawing.Size(699, 448);
            this.commentsList.TabIndex = 2;
            this.commentsList.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // detailXmlPanel
            // 
            this.detailXmlPanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.detailXmlPanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.detailXmlPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.detailXmlPanel.InnerContainer = this.detailXmlPanelContainer;
            this.detailXmlPanel.Location = new System.Drawing.Point(0, 21);
            this.detailXmlPanel.Name = "detailXmlPanel";
            this.detailXmlPanel.Size = new System.Drawing.Size(699, 448);
            this.detailXmlPanel.TabIndex = 3;
            this.detailXmlPanel.Text = "Details";
            // 
            // detailXmlPanelContainer
            // 
            this.detailXmlPanelContainer.Controls.Add(this.detailsViewer);
            this.detailXmlPanelContainer.Location = new System.Drawing.Point(1, 1);
            this.detailXmlPanelContainer.Name = "detailXmlPanelContainer";
            this.detailXmlPanelContainer.Size = new System.Drawing.Size(697, 446);
            this.detailXmlPanelContainer.TabIndex = 0;
            // 
            // detailsViewer
            // 
            this.detailsViewer.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.detailsViewer.Appearance.Options.UseFont = true;
            this.detailsViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsViewer.Location = new System.Drawing.Point(0, 0);
            this.detailsViewer.Name = "detailsViewer";
            this.detailsViewer.Size = new System.Drawing.Size(697, 446);
            this.detailsViewer.TabIndex = 1;
            this.detailsViewer.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
            this.detailsViewer.TitleChanged += new System.EventHandler(this.detailsViewer_TitleChanged);
            // 
            // sourceCodePanel
            // 
            this.sourceCodePanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.sourceCodePanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.sourceCodePanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.sourceCodePanel.ImageKey = "source";
            this.sourceCodePanel.InnerContainer = this.sourceCodePanelContainer;
            this.sourceCodePanel.Location = new System.Drawing.Point(0, 21);
            this.sourceCodePanel.Name = "sourceCodePanel";
            this.sourceCodePanel.Size = new System.Drawing.Size(699, 448);
            this.sourceCodePanel.TabIndex = 4;
            this.sourceCodePanel.Text = "Source Code";
            // 
            // sourceCodePanelContainer
            // 
            this.sourceCodePanelContainer.Controls.Add(this.sourceCodeViewer);
            this.sourceCodePanelContainer.Location = new System.Drawing.Point(1, 1);
            this.sourceCodePanelContainer.Name = "sourceCodePanelContainer";
            this.sourceCodePanelContainer.Size = new System.Drawing.Size(697, 446);
            this.sourceCodePanelContainer.TabIndex = 0;
            // 
            // sourceCodeViewer
            // 
            this.sourceCodeViewer.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sourceCodeViewer.Appearance.Options.UseFont = true;
            this.sourceCodeViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sourceCodeViewer.Location = new System.Drawing.Point(0, 0);
            this.sourceCodeViewer.LogMessage = null;
            this.sourceCodeViewer.Name = "sourceCodeViewer";
            this.sourceCodeViewer.Size = new System.Drawing.Size(697, 446);
            this.sourceCodeViewer.TabIndex = 1;
            this.sourceCodeViewer.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
            this.sourceCodeViewer.TitleChanged += new System.EventHandler(this.sourceCodeViewer_TitleChanged);
            // 
            // classMessageTreePanel
            // 
            this.classMessageTreePanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.classMessageTreePanel.Closed = true;
            this.classMessageTreePanel.ImageKey = "source";
            this.classMessageTreePanel.InnerContainer = this.classMessageTreePanelContainer;
            this.classMessageTreePanel.Location = new System.Drawing.Point(0, 0);
            this.classMessageTreePanel.Name = "classMessageTreePanel";
            this.classMessageTreePanel.Size = new System.Drawing.Size(200, 200);
            this.classMessageTreePanel.TabIndex = 0;
            this.classMessageTreePanel.Text = "Classes";
            this.classMessageTreePanel.Visible = false;
            // 
            // classMessageTreePanelContainer
            // 
            this.classMessageTreePanelContainer.Location = new System.Drawing.Point(0, 0);
            this.classMessageTreePanelContainer.Name = "classMessageTreePanelContainer";
            this.classMessageTreePanelContainer.Size = new System.Drawing.Size(200, 200);
            this.classMessageTreePanelContainer.TabIndex = 0;
            // 
            // categoryMessageTreePanel
            // 
            this.categoryMessageTreePanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.categoryMessageTreePanel.Closed = true;
            this.categoryMessageTreePanel.InnerContainer = this.categoryMessageTreePanelContainer;
            this.categoryMessageTreePanel.Location = new System.Drawing.Point(0, 0);
            this.categoryMessageTreePanel.Name = "categoryMessageTreePanel";
            this.categoryMessageTreePanel.Size = new System.Drawing.Size(200, 200);
            this.categoryMessageTreePanel.TabIndex = 1;
            this.categoryMessageTreePanel.Text = "Categories";
            this.categoryMessageTreePanel.Visible = false;
            // 
            // categoryMessageTreePanelContainer
            // 
            this.categoryMessageTreePanelContainer.Location = new System.Drawing.Point(0, 0);
            this.categoryMessageTreePanelContainer.Name = "categoryMessageTreePanelContainer";
            this.categoryMessageTreePanelContainer.Size = new System.Drawing.Size(200, 200);
            this.categoryMessageTreePanelContainer.TabIndex = 0;
            // 
            // UILogMessageDetailView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentDetailPanelGroup);
            this.Name = "UILogMessageDetailView";
            this.Size = new System.Drawing.Size(699, 469);
            ((System.ComponentModel.ISupportInitialize)(this.mainPanelManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contentDetailPanelGroup)).EndInit();
            this.contentDetailPanelGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.detailPanel)).EndInit();
            this.detailPanel.ResumeLayout(false);
            this.detailPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.exceptionPanel)).EndInit();
            this.exceptionPanel.ResumeLayout(false);
            this.exceptionPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.commentPanel)).EndInit();
            this.commentPanel.ResumeLayout(false);
            this.commentPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.detailXmlPanel)).EndInit();
            this.detailXmlPanel.ResumeLayout(false);
            this.detailXmlPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sourceCodePanel)).EndInit();
            this.sourceCodePanel.ResumeLayout(false);
            this.sourceCodePanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.classMessageTreePanel)).EndInit();
            this.classMessageTreePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.categoryMessageTreePanel)).EndInit();
            this.categoryMessageTreePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList smallIconImages;
        private Janus.Windows.Common.JanusSuperTip toolTipGenerator;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private Janus.Windows.UI.Dock.UIPanelManager mainPanelManager;
        private Janus.Windows.UI.Dock.UIPanelGroup contentDetailPanelGroup;
        private Janus.Windows.UI.Dock.UIPanel detailPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer detailPanelContainer;
        private Janus.Windows.UI.Dock.UIPanel classMessageTreePanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer classMessageTreePanelContainer;
        private Janus.Windows.UI.Dock.UIPanel categoryMessageTreePanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer categoryMessageTreePanelContainer;
        private Janus.Windows.UI.Dock.UIPanel exceptionPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer exceptionPanelContainer;
        private Janus.Windows.UI.Dock.UIPanel commentPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer commentPanelContainer;
        private Janus.Windows.UI.Dock.UIPanel detailXmlPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer detailXmlPanelContainer;
        private Janus.Windows.UI.Dock.UIPanel sourceCodePanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer sourceCodePanelContainer;
        private UILogMessage logMessage;
        private UILogMessageDetail detailsViewer;
        private UISourceViewer sourceCodeViewer;
        private UIComments commentsList;
        private UIExceptionDetail exceptionMessage;
    }
}
