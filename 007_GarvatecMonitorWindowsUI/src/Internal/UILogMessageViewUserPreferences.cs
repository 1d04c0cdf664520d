/*
 * Holds user-scoped settings for a log message view, adding whether descriptions are shown
 * preformatted to the form preferences the base class manages. When the settings save, it first
 * calls the view's SaveSettings and then lets the base save continue.
 */
using System.Configuration;
using System.ComponentModel;
using System.Windows.Forms;

using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  internal class UILogMessageViewUserPreferences : FormUserPreferences
  {
    private readonly UILogMessageView m_LogMessageView;

    #region Internal Properties and Methods

    //called from within the UI Log Message Viewer.
    internal UILogMessageViewUserPreferences(UILogMessageView mainWindow)
      : base(mainWindow)
    {
      m_LogMessageView = mainWindow;
    }

    #endregion

    #region Public Properties and Methods

    [UserScopedSetting()]
    [DefaultSettingValueAttribute("false")]
    public bool ShowDescriptionPreformatted
    {
      get
      {
        // The "false" default is converted to bool by the settings provider, so the cast holds
        // before any value is saved.
        return ((bool)(this["ShowDescriptionPreformatted"]));
      }
      set
      {
        this["ShowDescriptionPreformatted"] = value;
      }
    }

    #endregion

    #region Base Overrides

    /// <summary>
    /// The view saves its own state before the base handler runs, so those values are set before
    /// the base saving proceeds.
    /// </summary>
    protected override void OnSettingsSaving(object sender, CancelEventArgs e)
    {
      m_LogMessageView.SaveSettings();
      
      base.OnSettingsSaving(sender, e);
    }

    #endregion
  }
}
