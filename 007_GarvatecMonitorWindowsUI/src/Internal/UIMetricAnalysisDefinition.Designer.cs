namespace Garvatec.Monitor.Windows.UI.Internal
{
    partial class UIMetricAnalysisDefinition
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
            Janus.Windows.GridEX.GridEXLayout seriesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMetricAnalysisDefinition));
            this.label1 = new System.Windows.Forms.Label();
            this.txtChartTitle = new System.Windows.Forms.TextBox();
            this.chkShowTitle = new Janus.Windows.EditControls.UICheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkShowLegend = new Janus.Windows.EditControls.UICheckBox();
            this.seriesGrid = new Garvatec.Windows.UI.UIGridEX();
            this.showGroupBox = new Janus.Windows.EditControls.UIGroupBox();
            this.chkShowGroupLabels = new Janus.Windows.EditControls.UICheckBox();
            this.chkShowGroupTitle = new Janus.Windows.EditControls.UICheckBox();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.seriesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.showGroupBox)).BeginInit();
            this.showGroupBox.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Title:";
            // 
            // txtChartTitle
            // 
            this.txtChartTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtChartTitle.Location = new System.Drawing.Point(48, 3);
            this.txtChartTitle.Name = "txtChartTitle";
            this.txtChartTitle.Size = new System.Drawing.Size(428, 21);
            this.txtChartTitle.TabIndex = 1;
            this.txtChartTitle.TextChanged += new System.EventHandler(this.txtChartTitle_TextChanged);
            // 
            // chkShowTitle
            // 
            this.chkShowTitle.Location = new System.Drawing.Point(6, 19);
            this.chkShowTitle.Name = "chkShowTitle";
            this.chkShowTitle.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.chkShowTitle.Size = new System.Drawing.Size(80, 20);
            this.chkShowTitle.TabIndex = 2;
            this.chkShowTitle.Text = "Title";
            this.chkShowTitle.CheckedChanged += new System.EventHandler(this.chkShowTitle_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Series:";
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Location = new System.Drawing.Point(6, 39);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.chkShowLegend.Size = new System.Drawing.Size(91, 20);
            this.chkShowLegend.TabIndex = 4;
            this.chkShowLegend.Text = "Legend";
            this.chkShowLegend.CheckedChanged += new System.EventHandler(this.chkShowLegend_CheckedChanged);
            // 
            // seriesGrid
            // 
            this.seriesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.seriesGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.seriesGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.seriesGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
            this.seriesGrid.ColumnAutoResizeMinWidth = 500;
            seriesGrid_DesignTimeLayout.LayoutString = resources.GetString("seriesGrid_DesignTimeLayout.LayoutString");
            this.seriesGrid.DesignTimeLayout = seriesGrid_DesignTimeLayout;
            this.seriesGrid.GroupByBoxVisible = false;
            this.seriesGrid.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.seriesGrid.Location = new System.Drawing.Point(48, 3);
            this.seriesGrid.Name = "seriesGrid";
            this.seriesGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Default;
            this.seriesGrid.SelectedFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.seriesGrid.SelectedFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.seriesGrid.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.seriesGrid.SelectedInactiveFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.seriesGrid.SelectedInactiveFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.seriesGrid.SelectedInactiveFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.seriesGrid.Size = new System.Drawing.Size(428, 103);
            this.seriesGrid.TabIndex = 6;
            this.seriesGrid.ContextMenuDisplay += new System.EventHandler<Garvatec.Windows.UI.UIGridEXContextMenuEventArgs>(this.seriesGrid_ContextMenuDisplay);
            this.seriesGrid.ContextMenuCreate += new System.EventHandler<Garvatec.Windows.UI.ContextMenuEventArgs>(this.seriesGrid_ContextMenuCreate);
            this.seriesGrid.DeletingRecord += new Janus.Windows.GridEX.RowActionCancelEventHandler(this.seriesGrid_DeletingRecord);
            this.seriesGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.seriesGrid_RowDoubleClick);
            this.seriesGrid.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.seriesGrid_CellValueChanged);
            this.seriesGrid.SelectionChanged += new System.EventHandler(this.seriesGrid_SelectionChanged);
            // 
            // showGroupBox
            // 
            this.showGroupBox.Controls.Add(this.chkShowGroupLabels);
            this.showGroupBox.Controls.Add(this.chkShowGroupTitle);
            this.showGroupBox.Controls.Add(this.chkShowLegend);
            this.showGroupBox.Controls.Add(this.chkShowTitle);
            this.showGroupBox.Location = new System.Drawing.Point(482, 3);
            this.showGroupBox.Name = "showGroupBox";
            this.showGroupBox.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.mainTableLayoutPanel.SetRowSpan(this.showGroupBox, 2);
            this.showGroupBox.Size = new System.Drawing.Size(106, 103);
            this.showGroupBox.TabIndex = 7;
            this.showGroupBox.Text = "Show";
            // 
            // chkShowGroupLabels
            // 
            this.chkShowGroupLabels.Location = new System.Drawing.Point(6, 80);
            this.chkShowGroupLabels.Name = "chkShowGroupLabels";
            this.chkShowGroupLabels.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.chkShowGroupLabels.Size = new System.Drawing.Size(96, 20);
            this.chkShowGroupLabels.TabIndex = 6;
            this.chkShowGroupLabels.Text = "Group Labels";
            this.chkShowGroupLabels.CheckedChanged += new System.EventHandler(this.chkShowGroupLabels_CheckedChanged);
            // 
            // chkShowGroupTitle
            // 
            this.chkShowGroupTitle.Location = new System.Drawing.Point(6, 60);
            this.chkShowGroupTitle.Name = "chkShowGroupTitle";
            this.chkShowGroupTitle.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.chkShowGroupTitle.Size = new System.Drawing.Size(96, 20);
            this.chkShowGroupTitle.TabIndex = 5;
            this.chkShowGroupTitle.Text = "Group Title";
            this.chkShowGroupTitle.CheckedChanged += new System.EventHandler(this.chkShowGroupTitle_CheckedChanged);
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.BackColor = System.Drawing.Color.White;
            this.mainTableLayoutPanel.ColumnCount = 2;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 112F));
            this.mainTableLayoutPanel.Controls.Add(this.showGroupBox, 1, 0);
            this.mainTableLayoutPanel.Controls.Add(this.panel1, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.panel2, 0, 1);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.RowCount = 2;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(591, 134);
            this.mainTableLayoutPanel.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtChartTitle);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(479, 26);
            this.panel1.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.seriesGrid);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 26);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(479, 108);
            this.panel2.TabIndex = 9;
            // 
            // UIMetricAnalysisDefinition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = "UIMetricAnalysisDefinition";
            this.Size = new System.Drawing.Size(591, 134);
            ((System.ComponentModel.ISupportInitialize)(this.seriesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.showGroupBox)).EndInit();
            this.showGroupBox.ResumeLayout(false);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtChartTitle;
        private Janus.Windows.EditControls.UICheckBox chkShowTitle;
        private System.Windows.Forms.Label label2;
        private Janus.Windows.EditControls.UICheckBox chkShowLegend;
        private Garvatec.Windows.UI.UIGridEX seriesGrid;
        private Janus.Windows.EditControls.UIGroupBox showGroupBox;
        private Janus.Windows.EditControls.UICheckBox chkShowGroupLabels;
        private Janus.Windows.EditControls.UICheckBox chkShowGroupTitle;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
