namespace Garvatec.Monitor.Windows.UI
{
    partial class UIAssemblies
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
            Janus.Windows.GridEX.GridEXLayout assembliesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIAssemblies));
            this.assembliesGrid = new Garvatec.Windows.UI.UIGridEX();
            ((System.ComponentModel.ISupportInitialize)(this.assembliesGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // assembliesGrid
            // 
            this.assembliesGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.assembliesGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.assembliesGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.ShowForHyperlinksOnly;
            this.assembliesGrid.ColumnAutoResizeMinWidth = 600;
            assembliesGrid_DesignTimeLayout.LayoutString = resources.GetString("assembliesGrid_DesignTimeLayout.LayoutString");
            this.assembliesGrid.DesignTimeLayout = assembliesGrid_DesignTimeLayout;
            this.assembliesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.assembliesGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.assembliesGrid.GroupByBoxVisible = false;
            this.assembliesGrid.Location = new System.Drawing.Point(0, 0);
            this.assembliesGrid.Name = "assembliesGrid";
            this.assembliesGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Black;
            this.assembliesGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.assembliesGrid.Size = new System.Drawing.Size(620, 206);
            this.assembliesGrid.TabIndex = 0;
            // 
            // UIAssemblies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.assembliesGrid);
            this.Name = "UIAssemblies";
            this.Size = new System.Drawing.Size(620, 206);
            ((System.ComponentModel.ISupportInitialize)(this.assembliesGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Garvatec.Windows.UI.UIGridEX assembliesGrid;
    }
}
