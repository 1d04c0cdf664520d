using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Garvatec.Monitor;
using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// Provides counts of sessions grouped by operating system across the entire session collection.
    /// </summary>
    /// <remarks>This collection doesn't monitor for changes via a ListChanged event, so if the operating system
    /// family or edition name on a session is changed after it's been created then the grouping will no
    /// longer particularly make sense.</remarks>
    internal class SessionsByOperatingSystem : INotifyPropertyChanged
    {
        private int m_Sessions;

        public event PropertyChangedEventHandler PropertyChanged;

        internal SessionsByOperatingSystem(string key, string osFamilyName, string osEditionName)
        {
            Key = key;
            OSFamilyName = osFamilyName;
            OSEditionName = osEditionName;

            // A null or empty edition, as the collection passes when editions are excluded, gives
            // a family-only caption and grouping.
            if (string.IsNullOrEmpty(OSEditionName))
                Caption = OSFamilyName;
            else
                Caption = OSFamilyName+" "+OSEditionName;

            Label = OSFamilyName;
        }

        /// <summary>
        /// Caption to display for this range of results
        /// </summary>
        public string Caption
        {
            get;
            private set;
        }

        /// <summary>
        /// Human-sensible label to show this range of results.
        /// </summary>
        public string Label
        {
            get;
            private set;
        }

        public string Key
        {
            get;
            private set;
        }

        public string OSFamilyName
        {
            get;
            private set;
        }

        public string OSEditionName
        {
            get;
            private set;
        }

        public int Sessions
        {
            get { return m_Sessions; }
            set
            {
                if (Field<int>.SetValue(ref m_Sessions, value, null))
                    OnPropertyChanged(new PropertyChangedEventArgs("Sessions"));
            }
        }

        /// <summary>
        /// Determines if the specified session matches the filter for this instance.
        /// </summary>
        public bool Match(ISessionSummary session)
        {
            // This throws when the session's OSFamilyName is null.
            if (session.OSFamilyName.Equals(OSFamilyName, StringComparison.OrdinalIgnoreCase) == false)
                return false;

            // With no edition set, any edition of the family matches; otherwise the edition must
            // also match, ignoring case.
            if (string.IsNullOrEmpty(OSEditionName) == false    //did we not want any edition name?
                && session.OSEditionName.Equals(OSEditionName, StringComparison.OrdinalIgnoreCase) == false)  //is this the edition we want?
                return false;

            return true;
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler eventDelegate = PropertyChanged;
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

    }
}
