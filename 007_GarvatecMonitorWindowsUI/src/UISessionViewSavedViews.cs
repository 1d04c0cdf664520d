using DevExpress.XtraEditors;

using Janus.Windows.ExplorerBar;

namespace Garvatec.Monitor.Windows.UI
{
  /// <summary>
  /// A User control that presents saved views to our sessions
  /// </summary>
  public partial class UISessionViewSavedViews : XtraUserControl
  {
    public UISessionViewSavedViews()
    {
      InitializeComponent();

      // The OS font is applied after InitializeComponent so it replaces the fonts the designer set
      // on the child controls.
      Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
    }

    private void explorerBar1_ItemClick(object sender, ItemEventArgs e)
    {
    }
  }
}
