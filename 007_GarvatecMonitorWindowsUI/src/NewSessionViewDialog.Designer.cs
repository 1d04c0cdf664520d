namespace Garvatec.Monitor.Windows.UI
{
    partial class NewSessionViewDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.Common.SuperTipSettings superTipSettings1 = new Janus.Windows.Common.SuperTipSettings();
            Janus.Windows.Common.SuperTipSettings superTipSettings2 = new Janus.Windows.Common.SuperTipSettings();
            Janus.Windows.Common.SuperTipSettings superTipSettings3 = new Janus.Windows.Common.SuperTipSettings();
            Janus.Windows.Common.SuperTipSettings superTipSettings4 = new Janus.Windows.Common.SuperTipSettings();
            Janus.Windows.Common.SuperTipSettings superTipSettings5 = new Janus.Windows.Common.SuperTipSettings();
            Janus.Windows.GridEX.GridEXLayout sessionViewsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSessionViewDialog));
            Janus.Windows.Common.SuperTipSettings superTipSettings6 = new Janus.Windows.Common.SuperTipSettings();
            this.buttonLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.fixedItemPanel = new System.Windows.Forms.Panel();
            this.btnGraph = new System.Windows.Forms.Button();
            this.btnGrid = new System.Windows.Forms.Button();
            this.btnChart = new System.Windows.Forms.Button();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.extensionsPanel = new Janus.Windows.EditControls.UIGroupBox();
            this.sessionViewsGrid = new Janus.Windows.GridEX.GridEX();
            this.toolTipGenerator = new Janus.Windows.Common.JanusSuperTip(this.components);
            this.dialogBackgroundPanel = new Janus.Windows.EditControls.UIGroupBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.buttonLayoutPanel.SuspendLayout();
            this.fixedItemPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.extensionsPanel)).BeginInit();
            this.extensionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sessionViewsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).BeginInit();
            this.dialogBackgroundPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonLayoutPanel
            // 
            this.buttonLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.buttonLayoutPanel.ColumnCount = 4;
            this.buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.buttonLayoutPanel.Controls.Add(this.btnCancel, 2, 0);
            this.buttonLayoutPanel.Controls.Add(this.btnOK, 1, 0);
            this.buttonLayoutPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonLayoutPanel.Location = new System.Drawing.Point(0, 424);
            this.buttonLayoutPanel.Name = "buttonLayoutPanel";
            this.buttonLayoutPanel.RowCount = 1;
            this.buttonLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.buttonLayoutPanel.Size = new System.Drawing.Size(391, 40);
            this.buttonLayoutPanel.TabIndex = 21;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(198, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 25);
            superTipSettings1.ImageListProvider = null;
            superTipSettings1.Text = "Exit without creating a new view.";
            this.toolTipGenerator.SetSuperTip(this.btnCancel, superTipSettings1);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(118, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(74, 25);
            superTipSettings2.ImageListProvider = null;
            superTipSettings2.Text = "Create the selected view from the list above";
            this.toolTipGenerator.SetSuperTip(this.btnOK, superTipSettings2);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // fixedItemPanel
            // 
            this.fixedItemPanel.BackColor = System.Drawing.Color.Transparent;
            this.fixedItemPanel.Controls.Add(this.btnGraph);
            this.fixedItemPanel.Controls.Add(this.btnGrid);
            this.fixedItemPanel.Controls.Add(this.btnChart);
            this.fixedItemPanel.Location = new System.Drawing.Point(12, 12);
            this.fixedItemPanel.Margin = new System.Windows.Forms.Padding(18);
            this.fixedItemPanel.Name = "fixedItemPanel";
            this.fixedItemPanel.Size = new System.Drawing.Size(371, 141);
            this.fixedItemPanel.TabIndex = 25;
            // 
            // btnGraph
            // 
            this.btnGraph.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnGraph.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGraph.Image = global::Garvatec.Monitor.Windows.UI.Properties.Resources.graph;
            this.btnGraph.Location = new System.Drawing.Point(0, 0);
            this.btnGraph.Name = "btnGraph";
            this.btnGraph.Size = new System.Drawing.Size(120, 140);
            superTipSettings3.HeaderText = "New Graph";
            superTipSettings3.ImageListProvider = null;
            superTipSettings3.Text = "Create a new graph view where you can display metric values against the session timeline";
            this.toolTipGenerator.SetSuperTip(this.btnGraph, superTipSettings3);
            this.btnGraph.TabIndex = 22;
            this.btnGraph.Text = "New Graph";
            this.btnGraph.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.btnGraph.UseVisualStyleBackColor = true;
            this.btnGraph.Click += new System.EventHandler(this.btnGraph_Click);
            // 
            // btnGrid
            // 
            this.btnGrid.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGrid.Image = global::Garvatec.Monitor.Windows.UI.Properties.Resources.grid;
            this.btnGrid.Location = new System.Drawing.Point(251, 0);
            this.btnGrid.Name = "btnGrid";
            this.btnGrid.Size = new System.Drawing.Size(120, 140);
            superTipSettings4.HeaderText = "New Grid View";
            superTipSettings4.ImageListProvider = null;
            superTipSettings4.Text = "Display metrics in a grid form to view, export and manipulate the raw data of each metrics.";
            this.toolTipGenerator.SetSuperTip(this.btnGrid, superTipSettings4);
            this.btnGrid.TabIndex = 24;
            this.btnGrid.Text = "New Grid";
            this.btnGrid.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.btnGrid.UseVisualStyleBackColor = true;
            this.btnGrid.Click += new System.EventHandler(this.btnGrid_Click);
            // 
            // btnChart
            // 
            this.btnChart.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnChart.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChart.Image = global::Garvatec.Monitor.Windows.UI.Properties.Resources.chart;
            this.btnChart.Location = new System.Drawing.Point(125, 0);
            this.btnChart.Name = "btnChart";
            this.btnChart.Size = new System.Drawing.Size(120, 140);
            superTipSettings5.HeaderText = "New Chart";
            superTipSettings5.ImageListProvider = null;
            superTipSettings5.Text = "Create a new metric chart view to display event metrics summarized as a chart.  Charts can combine bar, area, and line series as well as traditional pie charts.";
            this.toolTipGenerator.SetSuperTip(this.btnChart, superTipSettings5);
            this.btnChart.TabIndex = 23;
            this.btnChart.Text = "New Chart";
            this.btnChart.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.btnChart.UseVisualStyleBackColor = true;
            this.btnChart.Click += new System.EventHandler(this.btnChart_Click);
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.BackColor = System.Drawing.Color.White;
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDescription.Location = new System.Drawing.Point(9, 163);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(345, 74);
            this.txtDescription.TabIndex = 27;
            // 
            // extensionsPanel
            // 
            this.extensionsPanel.BackColor = System.Drawing.Color.White;
            this.extensionsPanel.Controls.Add(this.sessionViewsGrid);
            this.extensionsPanel.Controls.Add(this.txtDescription);
            this.extensionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extensionsPanel.FrameStyle = Janus.Windows.EditControls.FrameStyle.Top;
            this.extensionsPanel.Location = new System.Drawing.Point(3, 3);
            this.extensionsPanel.Name = "extensionsPanel";
            this.extensionsPanel.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.extensionsPanel.Size = new System.Drawing.Size(363, 246);
            this.extensionsPanel.TabIndex = 29;
            this.extensionsPanel.Text = "Other Session Views";
            this.extensionsPanel.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            // 
            // sessionViewsGrid
            // 
            this.sessionViewsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sessionViewsGrid.ColumnAutoResize = true;
            sessionViewsGrid_DesignTimeLayout.LayoutString = resources.GetString("sessionViewsGrid_DesignTimeLayout.LayoutString");
            this.sessionViewsGrid.DesignTimeLayout = sessionViewsGrid_DesignTimeLayout;
            this.sessionViewsGrid.FocusCellFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.sessionViewsGrid.FocusCellFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.sessionViewsGrid.FocusCellFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.sessionViewsGrid.GroupByBoxVisible = false;
            this.sessionViewsGrid.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.sessionViewsGrid.Location = new System.Drawing.Point(9, 20);
            this.sessionViewsGrid.Name = "sessionViewsGrid";
            this.sessionViewsGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Silver;
            this.sessionViewsGrid.SelectedFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.sessionViewsGrid.SelectedFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.sessionViewsGrid.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.sessionViewsGrid.Size = new System.Drawing.Size(345, 137);
            superTipSettings6.HeaderText = "Available Alternate Views";
            superTipSettings6.ImageListProvider = null;
            superTipSettings6.Text = "Select any view from the list to see its full description below, then click OK to create a new instance of the selected view.";
            this.toolTipGenerator.SetSuperTip(this.sessionViewsGrid, superTipSettings6);
            this.sessionViewsGrid.TabIndex = 28;
            this.sessionViewsGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.sessionViewsGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.sessionViewsGrid_RowDoubleClick);
            this.sessionViewsGrid.SelectionChanged += new System.EventHandler(this.sessionViewsGrid_SelectionChanged);
            // 
            // toolTipGenerator
            // 
            this.toolTipGenerator.AutoPopDelay = 2000;
            this.toolTipGenerator.ImageList = null;
            this.toolTipGenerator.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Blue;
            // 
            // dialogBackgroundPanel
            // 
            this.dialogBackgroundPanel.Controls.Add(this.contentPanel);
            this.dialogBackgroundPanel.Controls.Add(this.fixedItemPanel);
            this.dialogBackgroundPanel.Controls.Add(this.buttonLayoutPanel);
            this.dialogBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogBackgroundPanel.FormatStyle.BackColor = System.Drawing.Color.White;
            this.dialogBackgroundPanel.FormatStyle.BackColorGradient = System.Drawing.Color.LightSteelBlue;
            this.dialogBackgroundPanel.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.BackwardDiagonal;
            this.dialogBackgroundPanel.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            this.dialogBackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogBackgroundPanel.Margin = new System.Windows.Forms.Padding(0);
            this.dialogBackgroundPanel.Name = "dialogBackgroundPanel";
            this.dialogBackgroundPanel.Size = new System.Drawing.Size(391, 464);
            this.dialogBackgroundPanel.TabIndex = 30;
            this.dialogBackgroundPanel.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = System.Drawing.Color.White;
            this.contentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.contentPanel.Controls.Add(this.extensionsPanel);
            this.contentPanel.Location = new System.Drawing.Point(12, 164);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Padding = new System.Windows.Forms.Padding(3);
            this.contentPanel.Size = new System.Drawing.Size(371, 254);
            this.contentPanel.TabIndex = 30;
            // 
            // NewSessionViewDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(391, 464);
            this.Controls.Add(this.dialogBackgroundPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewSessionViewDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Session View";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.NewSessionViewDialog_KeyUp);
            this.buttonLayoutPanel.ResumeLayout(false);
            this.fixedItemPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extensionsPanel)).EndInit();
            this.extensionsPanel.ResumeLayout(false);
            this.extensionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sessionViewsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).EndInit();
            this.dialogBackgroundPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel buttonLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private System.Windows.Forms.Button btnGraph;
        private System.Windows.Forms.Button btnChart;
        private System.Windows.Forms.Button btnGrid;
        private System.Windows.Forms.Panel fixedItemPanel;
        private System.Windows.Forms.TextBox txtDescription;
        private Janus.Windows.EditControls.UIGroupBox extensionsPanel;
        private Janus.Windows.GridEX.GridEX sessionViewsGrid;
        private Janus.Windows.Common.JanusSuperTip toolTipGenerator;
        private Janus.Windows.EditControls.UIGroupBox dialogBackgroundPanel;
        private System.Windows.Forms.Panel contentPanel;
    }
}
