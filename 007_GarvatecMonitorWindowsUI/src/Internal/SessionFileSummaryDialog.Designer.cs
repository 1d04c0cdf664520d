namespace Garvatec.Monitor.Windows.UI.Internal
{
    partial class SessionFileSummaryDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout fragmentSummaryGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SessionFileSummaryDialog));
            this.dialogBackgroundPanel = new Janus.Windows.EditControls.UIGroupBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.packetTypeSummaryGroupBox = new Janus.Windows.EditControls.UIGroupBox();
            this.packetSummaryGrid = new Janus.Windows.GridEX.GridEX();
            this.fragmentsGroupBox = new Janus.Windows.EditControls.UIGroupBox();
            this.lblTotalSize = new System.Windows.Forms.Label();
            this.fragmentSummaryGrid = new Janus.Windows.GridEX.GridEX();
            this.commandPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).BeginInit();
            this.dialogBackgroundPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.packetTypeSummaryGroupBox)).BeginInit();
            this.packetTypeSummaryGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.packetSummaryGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fragmentsGroupBox)).BeginInit();
            this.fragmentsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fragmentSummaryGrid)).BeginInit();
            this.commandPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dialogBackgroundPanel
            // 
            this.dialogBackgroundPanel.Controls.Add(this.contentPanel);
            this.dialogBackgroundPanel.Controls.Add(this.commandPanel);
            this.dialogBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogBackgroundPanel.FormatStyle.BackColor = System.Drawing.Color.White;
            this.dialogBackgroundPanel.FormatStyle.BackColorGradient = System.Drawing.Color.LightSteelBlue;
            this.dialogBackgroundPanel.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.DiagonalForward;
            this.dialogBackgroundPanel.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            this.dialogBackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogBackgroundPanel.Name = "dialogBackgroundPanel";
            this.dialogBackgroundPanel.Size = new System.Drawing.Size(707, 582);
            this.dialogBackgroundPanel.TabIndex = 9;
            this.dialogBackgroundPanel.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contentPanel.BackColor = System.Drawing.Color.White;
            this.contentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.contentPanel.Controls.Add(this.packetTypeSummaryGroupBox);
            this.contentPanel.Controls.Add(this.fragmentsGroupBox);
            this.contentPanel.Location = new System.Drawing.Point(12, 12);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(683, 524);
            this.contentPanel.TabIndex = 5;
            // 
            // packetTypeSummaryGroupBox
            // 
            this.packetTypeSummaryGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.packetTypeSummaryGroupBox.Controls.Add(this.packetSummaryGrid);
            this.packetTypeSummaryGroupBox.FrameStyle = Janus.Windows.EditControls.FrameStyle.Top;
            this.packetTypeSummaryGroupBox.Location = new System.Drawing.Point(-1, 195);
            this.packetTypeSummaryGroupBox.Name = "packetTypeSummaryGroupBox";
            this.packetTypeSummaryGroupBox.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.packetTypeSummaryGroupBox.Size = new System.Drawing.Size(678, 324);
            this.packetTypeSummaryGroupBox.TabIndex = 8;
            this.packetTypeSummaryGroupBox.Text = "Content Type Usage";
            this.packetTypeSummaryGroupBox.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            // 
            // packetSummaryGrid
            // 
            this.packetSummaryGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.packetSummaryGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.packetSummaryGrid.ColumnAutoResize = true;
            this.packetSummaryGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.packetSummaryGrid.GroupByBoxVisible = false;
            this.packetSummaryGrid.Hierarchical = true;
            this.packetSummaryGrid.Location = new System.Drawing.Point(13, 19);
            this.packetSummaryGrid.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
            this.packetSummaryGrid.Name = "packetSummaryGrid";
            this.packetSummaryGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Blue;
            this.packetSummaryGrid.Size = new System.Drawing.Size(654, 296);
            this.packetSummaryGrid.TabIndex = 3;
            this.packetSummaryGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.packetSummaryGrid.GetChildList += new Janus.Windows.GridEX.GetChildListEventHandler(this.packetSummaryGrid_GetChildList);
            this.packetSummaryGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.packetSummaryGrid_FormattingRow);
            // 
            // fragmentsGroupBox
            // 
            this.fragmentsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fragmentsGroupBox.Controls.Add(this.lblTotalSize);
            this.fragmentsGroupBox.Controls.Add(this.fragmentSummaryGrid);
            this.fragmentsGroupBox.FrameStyle = Janus.Windows.EditControls.FrameStyle.Top;
            this.fragmentsGroupBox.Location = new System.Drawing.Point(-1, 3);
            this.fragmentsGroupBox.Name = "fragmentsGroupBox";
            this.fragmentsGroupBox.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.fragmentsGroupBox.Size = new System.Drawing.Size(679, 185);
            this.fragmentsGroupBox.TabIndex = 7;
            this.fragmentsGroupBox.Text = "Session Data Files";
            this.fragmentsGroupBox.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            // 
            // lblTotalSize
            // 
            this.lblTotalSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotalSize.Location = new System.Drawing.Point(335, 169);
            this.lblTotalSize.Name = "lblTotalSize";
            this.lblTotalSize.Size = new System.Drawing.Size(341, 13);
            this.lblTotalSize.TabIndex = 6;
            this.lblTotalSize.Text = "<Total Size>";
            this.lblTotalSize.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fragmentSummaryGrid
            // 
            this.fragmentSummaryGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.fragmentSummaryGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fragmentSummaryGrid.ColumnAutoResize = true;
            fragmentSummaryGrid_DesignTimeLayout.LayoutString = resources.GetString("fragmentSummaryGrid_DesignTimeLayout.LayoutString");
            this.fragmentSummaryGrid.DesignTimeLayout = fragmentSummaryGrid_DesignTimeLayout;
            this.fragmentSummaryGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fragmentSummaryGrid.GroupByBoxVisible = false;
            this.fragmentSummaryGrid.Hierarchical = true;
            this.fragmentSummaryGrid.Location = new System.Drawing.Point(13, 19);
            this.fragmentSummaryGrid.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
            this.fragmentSummaryGrid.Name = "fragmentSummaryGrid";
            this.fragmentSummaryGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Silver;
            this.fragmentSummaryGrid.Size = new System.Drawing.Size(654, 147);
            this.fragmentSummaryGrid.TabIndex = 4;
            this.fragmentSummaryGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.fragmentSummaryGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.fragmentSummaryGrid_FormattingRow);
            // 
            // commandPanel
            // 
            this.commandPanel.BackColor = System.Drawing.Color.Transparent;
            this.commandPanel.ColumnCount = 4;
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.commandPanel.Controls.Add(this.btnCancel, 2, 0);
            this.commandPanel.Controls.Add(this.btnOK, 1, 0);
            this.commandPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.commandPanel.Location = new System.Drawing.Point(0, 542);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.RowCount = 1;
            this.commandPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.commandPanel.Size = new System.Drawing.Size(707, 40);
            this.commandPanel.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(356, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(276, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(74, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            // 
            // SessionFileSummaryDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(707, 582);
            this.Controls.Add(this.dialogBackgroundPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SessionFileSummaryDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Session File Summary";
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).EndInit();
            this.dialogBackgroundPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.packetTypeSummaryGroupBox)).EndInit();
            this.packetTypeSummaryGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.packetSummaryGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fragmentsGroupBox)).EndInit();
            this.fragmentsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fragmentSummaryGrid)).EndInit();
            this.commandPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Janus.Windows.EditControls.UIGroupBox dialogBackgroundPanel;
        private System.Windows.Forms.TableLayoutPanel commandPanel;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private System.Windows.Forms.Panel contentPanel;
        private Janus.Windows.GridEX.GridEX packetSummaryGrid;
        private Janus.Windows.GridEX.GridEX fragmentSummaryGrid;
        private System.Windows.Forms.Label lblTotalSize;
        private Janus.Windows.EditControls.UIGroupBox packetTypeSummaryGroupBox;
        private Janus.Windows.EditControls.UIGroupBox fragmentsGroupBox;
    }
}
