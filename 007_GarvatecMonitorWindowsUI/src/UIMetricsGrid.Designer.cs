namespace Garvatec.Monitor.Windows.UI
{
    partial class UIMetricsGrid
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
            Janus.Windows.GridEX.GridEXLayout metricsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMetricsGrid));
            this.metricsGrid = new Garvatec.Windows.UI.UIGridEX();
            ((System.ComponentModel.ISupportInitialize)(this.metricsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // metricsGrid
            // 
            this.metricsGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.metricsGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.metricsGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
            metricsGrid_DesignTimeLayout.LayoutString = resources.GetString("metricsGrid_DesignTimeLayout.LayoutString");
            this.metricsGrid.DesignTimeLayout = metricsGrid_DesignTimeLayout;
            this.metricsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metricsGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.metricsGrid.GroupByBoxVisible = false;
            this.metricsGrid.Location = new System.Drawing.Point(0, 0);
            this.metricsGrid.Name = "metricsGrid";
            this.metricsGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Default;
            this.metricsGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.metricsGrid.Size = new System.Drawing.Size(574, 338);
            this.metricsGrid.TabIndex = 0;
            this.metricsGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.metricsGrid_RowDoubleClick);
            // 
            // UIMetricsGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.metricsGrid);
            this.Name = "UIMetricsGrid";
            this.Size = new System.Drawing.Size(574, 338);
            ((System.ComponentModel.ISupportInitialize)(this.metricsGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Garvatec.Windows.UI.UIGridEX metricsGrid;
    }
}
