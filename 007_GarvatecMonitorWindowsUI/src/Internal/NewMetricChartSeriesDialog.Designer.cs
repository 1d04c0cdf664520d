namespace Garvatec.Monitor.Windows.UI.Internal
{
    partial class NewMetricChartSeriesDialog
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
            if(disposing && (components != null))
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
            this.optLineChart = new Janus.Windows.EditControls.UIRadioButton();
            this.optBarChart = new Janus.Windows.EditControls.UIRadioButton();
            this.optAreaChart = new Janus.Windows.EditControls.UIRadioButton();
            this.viewModePanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.toolTipGenerator = new System.Windows.Forms.ToolTip(this.components);
            this.cboSummarization = new Janus.Windows.EditControls.UIComboBox();
            this.cboValueMetricValue = new Janus.Windows.EditControls.UIComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.toolTipGenerator1 = new Janus.Windows.Common.JanusSuperTip(this.components);
            this.seriesMetricValuePanel = new System.Windows.Forms.Panel();
            this.lblCountOfEvents = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.lblValueDescription = new System.Windows.Forms.Label();
            this.dialogBackgroundPanel = new Janus.Windows.EditControls.UIGroupBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.viewModePanel.SuspendLayout();
            this.seriesMetricValuePanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).BeginInit();
            this.dialogBackgroundPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // optLineChart
            // 
            this.optLineChart.Location = new System.Drawing.Point(65, 56);
            this.optLineChart.Name = "optLineChart";
            this.optLineChart.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.optLineChart.Size = new System.Drawing.Size(89, 20);
            this.optLineChart.TabIndex = 5;
            this.optLineChart.Text = "Line Chart";
            this.toolTipGenerator.SetToolTip(this.optLineChart, "Data for this series will be shown as a line connecting the points");
            this.optLineChart.CheckedChanged += new System.EventHandler(this.optLineChart_CheckedChanged);
            // 
            // optBarChart
            // 
            this.optBarChart.Location = new System.Drawing.Point(65, 30);
            this.optBarChart.Name = "optBarChart";
            this.optBarChart.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.optBarChart.Size = new System.Drawing.Size(89, 20);
            this.optBarChart.TabIndex = 4;
            this.optBarChart.Text = "Bar Chart";
            this.toolTipGenerator.SetToolTip(this.optBarChart, "Data for this series will be shown as solid bars");
            this.optBarChart.CheckedChanged += new System.EventHandler(this.optBarChart_CheckedChanged);
            // 
            // optAreaChart
            // 
            this.optAreaChart.Location = new System.Drawing.Point(65, 4);
            this.optAreaChart.Name = "optAreaChart";
            this.optAreaChart.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.optAreaChart.Size = new System.Drawing.Size(89, 20);
            this.optAreaChart.TabIndex = 3;
            this.optAreaChart.Text = "Area Chart";
            this.toolTipGenerator.SetToolTip(this.optAreaChart, "Data points will be connected to form a shaded area");
            this.optAreaChart.CheckedChanged += new System.EventHandler(this.optAreaChart_CheckedChanged);
            // 
            // viewModePanel
            // 
            this.viewModePanel.BackColor = System.Drawing.Color.Transparent;
            this.viewModePanel.Controls.Add(this.optLineChart);
            this.viewModePanel.Controls.Add(this.optBarChart);
            this.viewModePanel.Controls.Add(this.optAreaChart);
            this.viewModePanel.Controls.Add(this.label5);
            this.viewModePanel.Location = new System.Drawing.Point(43, 93);
            this.viewModePanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.viewModePanel.Name = "viewModePanel";
            this.viewModePanel.Size = new System.Drawing.Size(169, 79);
            this.viewModePanel.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Display As:";
            // 
            // toolTipGenerator
            // 
            this.toolTipGenerator.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            // 
            // cboSummarization
            // 
            this.cboSummarization.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboSummarization.Location = new System.Drawing.Point(51, 0);
            this.cboSummarization.Name = "cboSummarization";
            this.cboSummarization.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.cboSummarization.Size = new System.Drawing.Size(77, 21);
            this.cboSummarization.TabIndex = 6;
            this.cboSummarization.Text = "uiComboBox2";
            this.toolTipGenerator.SetToolTip(this.cboSummarization, "How multiple values are summarized for each grouped by value");
            this.cboSummarization.SelectedValueChanged += new System.EventHandler(this.cboSummarization_SelectedValueChanged);
            // 
            // cboValueMetricValue
            // 
            this.cboValueMetricValue.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboValueMetricValue.Location = new System.Drawing.Point(144, 0);
            this.cboValueMetricValue.Name = "cboValueMetricValue";
            this.cboValueMetricValue.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.cboValueMetricValue.Size = new System.Drawing.Size(194, 21);
            this.cboValueMetricValue.TabIndex = 1;
            this.cboValueMetricValue.Text = "uiComboBox1";
            this.toolTipGenerator.SetToolTip(this.cboValueMetricValue, "The value to display for each grouped item");
            this.cboValueMetricValue.SelectedValueChanged += new System.EventHandler(this.cboValueMetricValue_SelectedValueChanged);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(24, 30);
            this.label4.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(588, 32);
            this.label4.TabIndex = 1;
            this.label4.Text = "A graph can have multiple series using the same metric data. Only the first chart series can be used to sort the items and limit the range of values displayed in the chart.";
            // 
            // label3
            // 
            this.label3.AutoEllipsis = true;
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(140, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Secondary Chart Series";
            // 
            // toolTipGenerator1
            // 
            this.toolTipGenerator1.AutoPopDelay = 2000;
            this.toolTipGenerator1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.toolTipGenerator1.ImageList = null;
            this.toolTipGenerator1.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Default;
            // 
            // seriesMetricValuePanel
            // 
            this.seriesMetricValuePanel.BackColor = System.Drawing.Color.Transparent;
            this.seriesMetricValuePanel.Controls.Add(this.lblCountOfEvents);
            this.seriesMetricValuePanel.Controls.Add(this.cboSummarization);
            this.seriesMetricValuePanel.Controls.Add(this.cboValueMetricValue);
            this.seriesMetricValuePanel.Controls.Add(this.label1);
            this.seriesMetricValuePanel.Location = new System.Drawing.Point(43, 68);
            this.seriesMetricValuePanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.seriesMetricValuePanel.Name = "seriesMetricValuePanel";
            this.seriesMetricValuePanel.Size = new System.Drawing.Size(341, 22);
            this.seriesMetricValuePanel.TabIndex = 2;
            // 
            // lblCountOfEvents
            // 
            this.lblCountOfEvents.AutoSize = true;
            this.lblCountOfEvents.Location = new System.Drawing.Point(134, 4);
            this.lblCountOfEvents.Name = "lblCountOfEvents";
            this.lblCountOfEvents.Size = new System.Drawing.Size(40, 13);
            this.lblCountOfEvents.TabIndex = 7;
            this.lblCountOfEvents.Text = "Events";
            this.lblCountOfEvents.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Chart:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnOK, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 200);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(646, 37);
            this.tableLayoutPanel1.TabIndex = 20;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(326, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(246, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(74, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // lblValueDescription
            // 
            this.lblValueDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValueDescription.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblValueDescription.Location = new System.Drawing.Point(384, 72);
            this.lblValueDescription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.lblValueDescription.Name = "lblValueDescription";
            this.lblValueDescription.Size = new System.Drawing.Size(252, 28);
            this.lblValueDescription.TabIndex = 30;
            this.lblValueDescription.Text = "<Description of the selected value>";
            // 
            // dialogBackgroundPanel
            // 
            this.dialogBackgroundPanel.Controls.Add(this.contentPanel);
            this.dialogBackgroundPanel.Controls.Add(this.tableLayoutPanel1);
            this.dialogBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogBackgroundPanel.FormatStyle.BackColor = System.Drawing.Color.White;
            this.dialogBackgroundPanel.FormatStyle.BackColorGradient = System.Drawing.Color.LightSteelBlue;
            this.dialogBackgroundPanel.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            this.dialogBackgroundPanel.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            this.dialogBackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogBackgroundPanel.Margin = new System.Windows.Forms.Padding(12);
            this.dialogBackgroundPanel.Name = "dialogBackgroundPanel";
            this.dialogBackgroundPanel.Size = new System.Drawing.Size(646, 237);
            this.dialogBackgroundPanel.TabIndex = 0;
            this.dialogBackgroundPanel.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = System.Drawing.Color.White;
            this.contentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.contentPanel.Controls.Add(this.label4);
            this.contentPanel.Controls.Add(this.label3);
            this.contentPanel.Controls.Add(this.viewModePanel);
            this.contentPanel.Controls.Add(this.seriesMetricValuePanel);
            this.contentPanel.Location = new System.Drawing.Point(12, 12);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(622, 180);
            this.contentPanel.TabIndex = 0;
            // 
            // NewMetricChartSeriesDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(646, 237);
            this.Controls.Add(this.dialogBackgroundPanel);
            this.Controls.Add(this.lblValueDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewMetricChartSeriesDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = AddFormText;
            this.viewModePanel.ResumeLayout(false);
            this.viewModePanel.PerformLayout();
            this.seriesMetricValuePanel.ResumeLayout(false);
            this.seriesMetricValuePanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).EndInit();
            this.dialogBackgroundPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTipGenerator;
        private Janus.Windows.EditControls.UIRadioButton optLineChart;
        private Janus.Windows.EditControls.UIRadioButton optBarChart;
        private Janus.Windows.EditControls.UIRadioButton optAreaChart;
        private System.Windows.Forms.Panel viewModePanel;
        private System.Windows.Forms.Label label5;
        private Janus.Windows.EditControls.UIComboBox cboSummarization;
        private Janus.Windows.EditControls.UIComboBox cboValueMetricValue;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private Janus.Windows.Common.JanusSuperTip toolTipGenerator1;
        private System.Windows.Forms.Panel seriesMetricValuePanel;
        private System.Windows.Forms.Label lblCountOfEvents;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private System.Windows.Forms.Label lblValueDescription;
        private Janus.Windows.EditControls.UIGroupBox dialogBackgroundPanel;
        private System.Windows.Forms.Panel contentPanel;
    }
}
