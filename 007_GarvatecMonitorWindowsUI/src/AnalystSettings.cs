using System.Configuration;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// The user's settings of the desktop program as a whole.
    /// </summary>
    public class AnalystSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// True to show a desktop alert when new sessions arrive.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool ShowNewSessionDesktopAlert
        {
            get { return (bool)this["ShowNewSessionDesktopAlert"]; }
            set { this["ShowNewSessionDesktopAlert"] = value; }
        }

        /// <summary>
        /// True to let programs on other computers send this one their live sessions.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool EnableLiveSessionServer
        {
            get { return (bool)this["EnableLiveSessionServer"]; }
            set { this["EnableLiveSessionServer"] = value; }
        }
    }
}
