/*
 * Hosts a single grid that fills the control, with column layout loaded from the form's resources,
 * multiple selection, and different background colours for filtered and unfiltered states. The
 * constructor builds the grid first, then applies the operating-system font to the control tree.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using Janus.Windows.GridEX;

using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
  /// <summary>
  /// A User Control to review detailed messages in a Session.
  /// </summary>
  public class UIMarkers : XtraUserControl 
  {
    #region Public Events, Properties and Methods

    /// <summary>
    /// Creates a new instance of the control
    /// </summary>
    public UIMarkers()
    {
      InitializeComponent();

      // Runs after InitializeComponent so the font reaches the grid as well as the control.
      FormTools.ApplyOSFont(this);
    }

    #endregion

    #region Auto-Generated Code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components is never assigned in InitializeComponent, so the null check is what keeps this
      // from throwing.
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
      Janus.Windows.GridEX.GridEXLayout markersGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMarkers));
      this.markersGrid = new UIGridEX();
      ((System.ComponentModel.ISupportInitialize)(this.markersGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // markersGrid
      // 
      this.markersGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
      this.markersGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
      this.markersGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.AddressBar;
      markersGrid_DesignTimeLayout.LayoutString = resources.GetString("markersGrid_DesignTimeLayout.LayoutString");
      this.markersGrid.DesignTimeLayout = markersGrid_DesignTimeLayout;
      this.markersGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.markersGrid.GroupByBoxVisible = false;
      this.markersGrid.Location = new System.Drawing.Point(0, 0);
      this.markersGrid.MandatoryFilter = null;
      this.markersGrid.Name = "markersGrid";
      this.markersGrid.ReadOnly = false;
      this.markersGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
      this.markersGrid.Size = new System.Drawing.Size(150, 150);
      this.markersGrid.TabIndex = 0;
      this.markersGrid.UserFilter = null;
      // 
      // UIMarkers
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.markersGrid);
      this.Name = "UIMarkers";
      ((System.ComponentModel.ISupportInitialize)(this.markersGrid)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private IContainer components;
    private UIGridEX markersGrid;

    #endregion
  }
}
