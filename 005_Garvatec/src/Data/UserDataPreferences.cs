using System;
using System.ComponentModel;

namespace Garvatec.Data
{
    /// <summary>
    /// How the user wants session data shown (the time zone of the times shown).
    /// </summary>
    public class UserDataPreferences : INotifyPropertyChanged
    {
        private TimeZonePreference m_DisplayTimeOption = TimeZonePreference.DisplayClientTimeZone;
        private TimeZoneInfo m_DisplayTimeZone;

        /// <summary>
        /// Raised when a preference changes value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Which time zone times are shown in.
        /// </summary>
        public TimeZonePreference DisplayTimeOption
        {
            get { return m_DisplayTimeOption; }
            set
            {
                if (m_DisplayTimeOption == value)
                    return;

                m_DisplayTimeOption = value;
                OnPropertyChanged("DisplayTimeOption");
            }
        }

        /// <summary>
        /// The time zone times are shown in when <see cref="DisplayTimeOption"/> is
        /// <see cref="TimeZonePreference.ExplicitTimeZone"/>; null otherwise.
        /// </summary>
        public TimeZoneInfo DisplayTimeZone
        {
            get { return m_DisplayTimeZone; }
            set
            {
                if (Equals(m_DisplayTimeZone, value))
                    return;

                m_DisplayTimeZone = value;
                OnPropertyChanged("DisplayTimeZone");
            }
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the named property.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
