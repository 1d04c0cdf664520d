using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Garvatec;
using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// Provides counts of sessions grouped by application across the entire session collection.
    /// </summary>
    /// <remarks>This collection doesn't monitor for changes via a ListChanged event, so if the application
    /// or product name on a session is changed after it's been created then the grouping will no
    /// longer particularly make sense.</remarks>
    internal class SessionsByApplication : INotifyPropertyChanged
    {
        /// <summary>
        /// Counts are maintained from outside by the collection; nothing here recomputes them from
        /// sessions.
        /// </summary>
        private int m_Sessions;
        private int m_CriticalSessions;
        private int m_ErrorSessions;
        private int m_WarningSessions;

        public event PropertyChangedEventHandler PropertyChanged;

        internal SessionsByApplication(string key, string product, string application)
        {
            Key = key;
            Product = product;
            Application = application;

            // With a null product or application the concatenation still succeeds, because null is
            // treated as empty, giving a leading or trailing space.
            Caption = product + " " + application;
            Label = Application;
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

        public string Product
        {
            get;
            private set;
        }

        public string Application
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
        public int CriticalSessions
        {
            get { return m_CriticalSessions; }
            set
            {
                if (Field<int>.SetValue(ref m_CriticalSessions, value, null))
                    OnPropertyChanged(new PropertyChangedEventArgs("CriticalSessions"));
            }
        }
        public int ErrorSessions
        {
            get { return m_ErrorSessions; }
            set
            {
                if (Field<int>.SetValue(ref m_ErrorSessions, value, null))
                    OnPropertyChanged(new PropertyChangedEventArgs("ErrorSessions"));
            }
        }
        public int WarningSessions
        {
            get { return m_WarningSessions; }
            set
            {
                if (Field<int>.SetValue(ref m_WarningSessions, value, null))
                    OnPropertyChanged(new PropertyChangedEventArgs("WarningSessions"));
            }
        }

        /// <summary>
        /// Determines if the specified session has warnings and matches the filter for this instance.
        /// </summary>
        public bool WarningMatch(ISessionSummary session)
        {
            // Each severity match needs at least one event of that kind, then the same product and
            // application test as Match.
            if (session.WarningCount == 0)
                return false;

            return Match(session);
        }

        /// <summary>
        /// Determines if the specified session has errors and matches the filter for this instance.
        /// </summary>
        public bool ErrorMatch(ISessionSummary session)
        {
            if (session.ErrorCount == 0)
                return false;

            return Match(session);
        }

        /// <summary>
        /// Determines if the specified session has critical events and matches the filter for this instance.
        /// </summary>
        public bool CriticalMatch(ISessionSummary session)
        {
            if (session.CriticalCount == 0)
                return false;

            return Match(session);
        }

        /// <summary>
        /// Determines if the specified session matches the filter for this instance.
        /// </summary>
        public bool Match(ISessionSummary session)
        {
            // This throws NullReferenceException when the session has a null Product or
            // Application.
            if (session.Product.Equals(Product, StringComparison.OrdinalIgnoreCase) == false)
                return false;

            if (session.Application.Equals(Application, StringComparison.OrdinalIgnoreCase) == false)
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
