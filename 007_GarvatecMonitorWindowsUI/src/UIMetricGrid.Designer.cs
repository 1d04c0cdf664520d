namespace Garvatec.Monitor.Windows.UI
{
    partial class UIMetricGrid
    {
        /// <summary> Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Release any managed resources we've been using.
                ReleaseManagedResources();
                
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        #region Component Designer generated code

        /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.metricGrid = new Garvatec.Windows.UI.UIGridEX();
            garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.metricGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // metricGrid
            // 
            this.metricGrid.AllowDrop = true;
            this.metricGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.metricGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.metricGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.ShowTextOnly;
            this.metricGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metricGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.metricGrid.GroupByBoxVisible = false;
            this.metricGrid.GroupTotals = Janus.Windows.GridEX.GroupTotals.BelowGroup;
            this.metricGrid.HideColumnsWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.True;
            this.metricGrid.Location = new System.Drawing.Point(0, 0);
            this.metricGrid.Name = "metricGrid";
            this.metricGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Custom;
            this.metricGrid.SelectedFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.metricGrid.SelectedFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.metricGrid.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Upward;
            this.metricGrid.SelectedInactiveFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.metricGrid.SelectedInactiveFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.metricGrid.SelectedInactiveFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Upward;
            this.metricGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.metricGrid.Size = new System.Drawing.Size(497, 340);
            this.metricGrid.TabIndex = 0;
            this.metricGrid.TotalRow = Janus.Windows.GridEX.InheritableBoolean.True;
            this.metricGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(metricGrid_RowDoubleClick);
            this.metricGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(metricGrid_FormattingRow);
            this.metricGrid.SelectionChanged += new System.EventHandler(metricGrid_SelectionChanged);
            this.metricGrid.DragDrop += new System.Windows.Forms.DragEventHandler(metricGrid_DragDrop);
            this.metricGrid.DragEnter += new System.Windows.Forms.DragEventHandler(metricGrid_DragEnter);
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // UIMetricGrid
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.metricGrid);
            this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Session_MetricGrid_Introduction.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "UIMetricGrid";
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(497, 340);
            ((System.ComponentModel.ISupportInitialize)(this.metricGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Garvatec.Windows.UI.UIGridEX metricGrid;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
    }
}
