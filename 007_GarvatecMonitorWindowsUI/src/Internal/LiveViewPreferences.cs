/*
 * Keeps the live session view's per-user display preferences through the .NET settings system,
 * stored under the UILiveSessionView type name.
 */
using System.Configuration;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// This extends the base ApplicationSettingsBase to give us direct access to our settings.
    /// </summary>
    internal class LiveViewPreferences : ApplicationSettingsBase
    {
        public LiveViewPreferences()
            : base(typeof(Garvatec.Windows.UI.UILiveSessionView).Name)
        {
        }

        [UserScopedSetting]
        [DefaultSettingValue("Details")]
        public SessionDetailsView SessionDetailsMode
        {
            get
            {
                // The indexer key must match the property name, which the settings base uses as
                // the setting name. The default string "Details" is converted to the enum when no
                // saved value exists.
                return (SessionDetailsView)this["SessionDetailsMode"];
            }
            set
            {
                this["SessionDetailsMode"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("None")]
        public SessionsGridView SessionsGridView
        {
            get
            {
                return (SessionsGridView)this["SessionsGridView"];
            }
            set
            {
                this["SessionsGridView"] = value;
            }
        }
    }
}
