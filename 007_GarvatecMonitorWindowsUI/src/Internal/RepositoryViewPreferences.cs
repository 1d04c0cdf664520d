/*
 * Keeps a user's per-user view choices for a repository folder view in .NET application settings.
 * It stores three summary slots, each pairing a summary mode with an add-in string, plus the
 * session details mode and the sessions grid view. The settings key combines the
 * UIRepositoryFolderView type name with the repository type, so each repository type saves its own
 * set. Every property reads and writes the base indexer under its own name and casts the value on
 * read.
 */
using System.Configuration;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  internal class RepositoryViewPreferences : ApplicationSettingsBase
  {
    /// <summary>
    /// The settings key is the type name with repositoryType appended directly. For example,
    /// "Local" gives "UIRepositoryFolderViewLocal", and two instances built with the same type
    /// share stored values.
    /// </summary>
    public RepositoryViewPreferences(string repositoryType)
      : base(typeof(UIRepositoryFolderView).Name + repositoryType)
    {
    }

    /// <summary>
    /// The settings provider converts the default string to the property type, so this text must
    /// stay a member name of SummaryViewMode.
    /// </summary>
    [UserScopedSettingAttribute()]
    [DefaultSettingValue("SessionsByTimeframe")]
    public SummaryViewMode SummarySlot1Mode
    {
      // The indexer key must match the property name, because ApplicationSettingsBase finds the
      // setting by that name and throws if the key is unknown.
      get { return ((SummaryViewMode)(this["SummarySlot1Mode"])); }
      set { this["SummarySlot1Mode"] = value; }
    }

    [UserScopedSettingAttribute()]
    [DefaultSettingValue("")]
    public string SummarySlot1AddIn
    {
      get { return ((string)(this["SummarySlot1AddIn"])); }
      set { this["SummarySlot1AddIn"] = value; }
    }

    [UserScopedSettingAttribute()]
    [DefaultSettingValue("SeverityByApplication")]
    public SummaryViewMode SummarySlot2Mode
    {
      get { return ((SummaryViewMode)(this["SummarySlot2Mode"])); }
      set { this["SummarySlot2Mode"] = value; }
    }

    [UserScopedSettingAttribute()]
    [DefaultSettingValue("")]
    public string SummarySlot2AddIn
    {
      get { return ((string)(this["SummarySlot2AddIn"])); }
      set { this["SummarySlot2AddIn"] = value; }
    }

    [UserScopedSettingAttribute()]
    [DefaultSettingValue("SessionsByApplication")]
    public SummaryViewMode SummarySlot3Mode
    {
      get { return ((SummaryViewMode)(this["SummarySlot3Mode"])); }
      set { this["SummarySlot3Mode"] = value; }
    }

    [UserScopedSettingAttribute()]
    [DefaultSettingValue("")]
    public string SummarySlot3AddIn
    {
      get { return ((string)(this["SummarySlot3AddIn"])); }
      set { this["SummarySlot3AddIn"] = value; }
    }

    [UserScopedSettingAttribute()]
    [DefaultSettingValue("Details")]
    public SessionDetailsView SessionDetailsMode
    {
      get { return ((SessionDetailsView)(this["SessionDetailsMode"])); }
      set { this["SessionDetailsMode"] = value; }
    }

    [UserScopedSettingAttribute()]
    [DefaultSettingValue("None")]
    public SessionsGridView SessionsGridView
    {
      get { return ((SessionsGridView)(this["SessionsGridView"])); }
      set { this["SessionsGridView"] = value; }
    }
  }
}
