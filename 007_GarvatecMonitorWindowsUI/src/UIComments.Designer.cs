namespace Garvatec.Monitor.Windows.UI
{
    partial class UIComments
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            Janus.Windows.GridEX.GridEXLayout commentsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Garvatec.Monitor.Windows.UI.UIComments));
            this.mainCommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.mainMenu = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdCommentNew1 = new Janus.Windows.UI.CommandBars.UICommand("cmdCommentNew");
            this.cmdCommentRemove1 = new Janus.Windows.UI.CommandBars.UICommand("cmdCommentRemove");
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.commentsGrid = new Garvatec.Windows.UI.UIGridEX();
            this.cmdCommentNew = new Janus.Windows.UI.CommandBars.UICommand("cmdCommentNew");
            this.cmdCommentRemove = new Janus.Windows.UI.CommandBars.UICommand("cmdCommentRemove");
            ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.commentsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mainCommandManager
            // 
            this.mainCommandManager.BottomRebar = this.BottomRebar1;
            uiCommandCategory1.CategoryName = "Comment";
            this.mainCommandManager.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1});
            this.mainCommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.mainMenu});
            this.mainCommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdCommentNew,
            this.cmdCommentRemove});
            this.mainCommandManager.ContainerControl = this;
            this.mainCommandManager.Id = new System.Guid("7ac70960-80ae-4e30-90ef-13a8ef3c3cde");
            this.mainCommandManager.ImageList = this.smallIconImages;
            this.mainCommandManager.LeftRebar = this.LeftRebar1;
            this.mainCommandManager.RightRebar = this.RightRebar1;
            this.mainCommandManager.TopRebar = this.TopRebar1;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.mainCommandManager;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 235);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(566, 0);
            // 
            // mainMenu
            // 
            this.mainMenu.CommandManager = this.mainCommandManager;
            this.mainMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdCommentNew1,
            this.cmdCommentRemove1});
            this.mainMenu.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.mainMenu.FullRow = true;
            this.mainMenu.Key = "mainMenu";
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.RowIndex = 0;
            this.mainMenu.Size = new System.Drawing.Size(566, 28);
            this.mainMenu.Text = "Comments";
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "newcomment");
            this.smallIconImages.Images.SetKeyName(1, "removecomment");
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.mainCommandManager;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 28);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 207);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.mainCommandManager;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(566, 28);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 207);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.mainMenu});
            this.TopRebar1.CommandManager = this.mainCommandManager;
            this.TopRebar1.Controls.Add(this.mainMenu);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(566, 28);
            // 
            // commentsGrid
            // 
            this.commentsGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.commentsGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.commentsGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.commentsGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.DataErrorToolTip;
            this.commentsGrid.ColumnSetHeaders = Janus.Windows.GridEX.InheritableBoolean.False;
            commentsGrid_DesignTimeLayout.LayoutString = resources.GetString("commentsGrid_DesignTimeLayout.LayoutString");
            this.commentsGrid.DesignTimeLayout = commentsGrid_DesignTimeLayout;
            this.commentsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.commentsGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.commentsGrid.GroupByBoxVisible = false;
            this.commentsGrid.Location = new System.Drawing.Point(0, 28);
            this.commentsGrid.MandatoryFilter = null;
            this.commentsGrid.Name = "commentsGrid";
            this.commentsGrid.ReadOnly = true;
            this.commentsGrid.RowFormatStyle.BackColor = System.Drawing.SystemColors.Info;
            this.commentsGrid.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
            this.commentsGrid.SelectedFormatStyle.BackColor = System.Drawing.SystemColors.Info;
            this.commentsGrid.SelectedFormatStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.commentsGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.commentsGrid.Size = new System.Drawing.Size(566, 207);
            this.commentsGrid.TabIndex = 9;
            this.commentsGrid.UserFilter = null;
            this.commentsGrid.Error += new Janus.Windows.GridEX.ErrorEventHandler(this.commentsGrid_Error);
            this.commentsGrid.SizeChanged += new System.EventHandler(this.commentsGrid_SizeChanged);
            // 
            // cmdCommentNew1
            // 
            this.cmdCommentNew1.Key = "cmdCommentNew";
            this.cmdCommentNew1.Name = "cmdCommentNew1";
            // 
            // cmdCommentRemove1
            // 
            this.cmdCommentRemove1.Key = "cmdCommentRemove";
            this.cmdCommentRemove1.Name = "cmdCommentRemove1";
            // 
            // cmdCommentNew
            // 
            this.cmdCommentNew.ImageKey = "newcomment";
            this.cmdCommentNew.Key = "cmdCommentNew";
            this.cmdCommentNew.Name = "cmdCommentNew";
            this.cmdCommentNew.Text = "&New";
            this.cmdCommentNew.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdCommentNew_Click);
            // 
            // cmdCommentRemove
            // 
            this.cmdCommentRemove.CategoryName = "Comment";
            this.cmdCommentRemove.ImageKey = "removecomment";
            this.cmdCommentRemove.Key = "cmdCommentRemove";
            this.cmdCommentRemove.Name = "cmdCommentRemove";
            this.cmdCommentRemove.Text = "Remove Comment";
            // 
            // UIComments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.commentsGrid);
            this.Controls.Add(this.LeftRebar1);
            this.Controls.Add(this.RightRebar1);
            this.Controls.Add(this.TopRebar1);
            this.Controls.Add(this.BottomRebar1);
            this.Name = "UIComments";
            this.Size = new System.Drawing.Size(566, 235);
            ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.commentsGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private Janus.Windows.UI.CommandBars.UICommandManager mainCommandManager;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UICommandBar mainMenu;
        private Janus.Windows.UI.CommandBars.UICommand cmdCommentNew;
        private Janus.Windows.UI.CommandBars.UICommand cmdCommentRemove;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private System.Windows.Forms.ImageList smallIconImages;
        private Janus.Windows.UI.CommandBars.UICommand cmdCommentNew1;
        private Janus.Windows.UI.CommandBars.UICommand cmdCommentRemove1;
        private Garvatec.Windows.UI.UIGridEX commentsGrid;
    }
}
