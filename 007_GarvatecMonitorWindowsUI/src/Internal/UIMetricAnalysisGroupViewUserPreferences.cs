/*
 * Holds user-scoped settings for a metric analysis group view, adding whether values are shown
 * preformatted to the form preferences the base class manages. When the settings save, it first
 * calls the group view's SaveSettings and then lets the base save continue.
 */
using System.Configuration;
using System.ComponentModel;
using System.Windows.Forms;

using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  internal class UIMetricAnalysisGroupViewUserPreferences : FormUserPreferences
  {
    private readonly UIMetricAnalysisGroupView m_GroupView;

    #region Internal Properties and Methods

    //called from within the UI Metric Analysis Group View.
    internal UIMetricAnalysisGroupViewUserPreferences(UIMetricAnalysisGroupView mainWindow)
      : base(mainWindow)
    {
      m_GroupView = mainWindow;
    }

    #endregion

    #region Public Properties and Methods

    [UserScopedSetting()]
    [DefaultSettingValue("false")]
    public bool ShowValuePreformatted
    {
      get
      {
        // The "false" default is converted to bool by the settings provider, so this cast holds
        // even before the setting is first saved.
        return ((bool)(this["ShowValuePreformatted"]));
      }
      set
      {
        this["ShowValuePreformatted"] = value;
      }
    }

    #endregion

    #region Base Overrides

    /// <summary>
    /// The group view writes its settings first, and the same CancelEventArgs then passes unchanged
    /// to the base handler.
    /// </summary>
    protected override void OnSettingsSaving(object sender, CancelEventArgs e)
    {
      m_GroupView.SaveSettings();
      
      base.OnSettingsSaving(sender, e);
    }

    #endregion
  }
}
