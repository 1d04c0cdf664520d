namespace Garvatec.Monitor.Windows.UI
{
    partial class UIThreads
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.GridEX.GridEXLayout threadsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIThreads));
            this.threadsGrid = new Garvatec.Windows.UI.UIGridEX();
            this.toolTipGenerator = new Janus.Windows.Common.JanusSuperTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.threadsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // threadsGrid
            // 
            this.threadsGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.threadsGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.threadsGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.UseToolTipEvent;
            this.threadsGrid.ColumnAutoResizeMinWidth = 600;
            threadsGrid_DesignTimeLayout.LayoutString = resources.GetString("threadsGrid_DesignTimeLayout.LayoutString");
            this.threadsGrid.DesignTimeLayout = threadsGrid_DesignTimeLayout;
            this.threadsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.threadsGrid.GroupByBoxVisible = false;
            this.threadsGrid.Location = new System.Drawing.Point(0, 0);
            this.threadsGrid.Name = "threadsGrid";
            this.threadsGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Black;
            this.threadsGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.threadsGrid.Size = new System.Drawing.Size(535, 330);
            this.threadsGrid.TabIndex = 0;
            // 
            // toolTipGenerator
            // 
            this.toolTipGenerator.AutoPopDelay = 2000;
            this.toolTipGenerator.ImageList = null;
            // 
            // UIThreads
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.threadsGrid);
            this.Name = "UIThreads";
            this.Size = new System.Drawing.Size(535, 330);
            ((System.ComponentModel.ISupportInitialize)(this.threadsGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Garvatec.Windows.UI.UIGridEX threadsGrid;
        private Janus.Windows.Common.JanusSuperTip toolTipGenerator;
    }
}
