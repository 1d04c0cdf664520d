using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Holds the user's preferences for the whole desktop program, so every view shares one set.
    /// </summary>
    public class UserPreferencesManager
    {
        private readonly UserDataPreferences m_Data = new UserDataPreferences();
        private readonly AnalystSettings m_Analyst = new AnalystSettings();

        /// <summary>
        /// How session data is shown (the time zone of the times).
        /// </summary>
        public UserDataPreferences Data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// The settings of the program as a whole.
        /// </summary>
        public AnalystSettings Analyst
        {
            get { return m_Analyst; }
        }
    }
}
