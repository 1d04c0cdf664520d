namespace Garvatec.Monitor.Windows.UI.Internal
{
  partial class UIMetricAnalysisGroupView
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMetricAnalysisGroupView));
      this.analysisGroup = new Garvatec.Monitor.Windows.UI.Internal.Controls.UIMetricAnalysisGroup();
      this.chkShowValuePreformatted = new Janus.Windows.EditControls.UICheckBox();
      this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
      ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
      this.SuspendLayout();
      // 
      // analysisGroup
      // 
      this.analysisGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.analysisGroup.Location = new System.Drawing.Point(0, 2);
      this.analysisGroup.MinimumSize = new System.Drawing.Size(300, 52);
      this.analysisGroup.Name = "analysisGroup";
      this.analysisGroup.ShowValuePreformatted = false;
      this.analysisGroup.Size = new System.Drawing.Size(897, 503);
      this.analysisGroup.TabIndex = 0;
      // 
      // chkShowValuePreformatted
      // 
      this.chkShowValuePreformatted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkShowValuePreformatted.Location = new System.Drawing.Point(49, 503);
      this.chkShowValuePreformatted.Name = "chkShowValuePreformatted";
      this.chkShowValuePreformatted.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
      this.chkShowValuePreformatted.Size = new System.Drawing.Size(490, 23);
      this.chkShowValuePreformatted.TabIndex = 1;
      this.chkShowValuePreformatted.Text = "Show Value as Preformatted, fixed width text";
      this.chkShowValuePreformatted.CheckedChanged += new System.EventHandler(this.chkShowValuePreformatted_CheckedChanged);
      // 
      // ribbonControl
      // 
      this.ribbonControl.ExpandCollapseItem.Id = 0;
      this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem});
      this.ribbonControl.Location = new System.Drawing.Point(0, 0);
      this.ribbonControl.MaxItemId = 1;
      this.ribbonControl.Name = "ribbonControl";
      this.ribbonControl.Size = new System.Drawing.Size(899, 47);
      this.ribbonControl.Visible = false;
      // 
      // UIMetricAnalysisGroupView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(899, 530);
      this.Controls.Add(this.ribbonControl);
      this.Controls.Add(this.chkShowValuePreformatted);
      this.Controls.Add(this.analysisGroup);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "UIMetricAnalysisGroupView";
      this.Text = "MetricAnalysisGroupDialog";
      ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Controls.UIMetricAnalysisGroup analysisGroup;
    private Janus.Windows.EditControls.UICheckBox chkShowValuePreformatted;
    private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
  }
}
