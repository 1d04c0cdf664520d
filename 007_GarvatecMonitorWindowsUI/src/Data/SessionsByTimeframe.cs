using System;
using System.ComponentModel;
using System.Diagnostics;

using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// Represents session metrics for all of the sessions that happened in the given time window
    /// </summary>
    [DebuggerDisplay("{Label}: {WindowStart} - {WindowEnd}")]
    public class SessionsByTimeframe : INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionsByTimeframe"/> class.
        /// </summary>
        public SessionsByTimeframe(DateTimeOffset windowStart, DateTimeOffset windowEnd, string label,
                                   string listLabel)
        {
            // The list label is built from the base label plus a severity suffix, so the base must
            // be stored before CalculateLabel runs.
            Label = label;
            m_BaseListLabel = listLabel;
            WindowStart = windowStart;
            WindowEnd = windowEnd;

            // The severity filter still has its default value here, so the initial list label
            // carries whatever suffix that default maps to in CalculateLabel, usually none.
            CalculateLabel(); //calculate the initial list label
        }

        #endregion

        #region Public Methods and Properties

        #region Public fields and properties

        /// <summary>
        /// Brief summary of the handled category
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// When the time span for this category starts
        /// </summary>
        public DateTimeOffset WindowStart { get; set; }

        /// <summary>
        /// When the time span for this category ends
        /// </summary>
        public DateTimeOffset WindowEnd { get; set; }

        /// <summary>
        /// Must be public so that it's fields can be serialized
        /// </summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                // Field<T>.SetValue is used as a change test, so the event fires only when the
                // value actually differs; assigning the same value raises nothing.
                if(Field<bool>.SetValue(ref m_Visible, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Visible"));
                }
            }
        }

        /// <summary>
        /// How many sessions in this timespan
        /// </summary>
        public long Sessions
        {
            get { return m_SessionCount; }
            set
            {
                if(Field<long>.SetValue(ref m_SessionCount, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Sessions"));
                }
            }
        }

        /// <summary>
        /// How many sessions with critical messages are in this timespan
        /// </summary>
        public long CriticalSessions
        {
            get { return m_CriticalSessions; }
            set
            {
                if(Field<long>.SetValue(ref m_CriticalSessions, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("CriticalSessions"));
                }
            }
        }

        /// <summary>
        /// How many sessions with error messages are in this timespan
        /// </summary>
        public long ErrorSessions
        {
            get { return m_ErrorSessions; }
            set
            {
                if(Field<long>.SetValue(ref m_ErrorSessions, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("ErrorSessions"));
                }
            }
        }

        /// <summary>
        /// How many sessions with warning messages are in this timespan
        /// </summary>
        public long WarningSessions
        {
            get { return m_WarningSessions; }
            set
            {
                if(Field<long>.SetValue(ref m_WarningSessions, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("WarningSessions"));
                }
            }
        }

        /// <summary>
        /// What severity of session to filter on
        /// </summary>
        public LogMessageSeverity SeverityFilter
        {
            get { return m_SeverityFilter; }
            set
            {
                // A filter change alters the suffix of ListLabel, so the label is recalculated
                // after the filter event; ListLabel then raises its own change event if the text
                // differs.
                if(Field<LogMessageSeverity>.SetValue(ref m_SeverityFilter, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("SeverityFilter"));
                    CalculateLabel();
                }
            }
        }

        /// <summary>
        /// The label to use in the list that pops upon selection of this timeframe
        /// </summary>
        public string ListLabel
        {
            get { return m_ListLabel; }
            set
            {
                if(Field<string>.SetValue(ref m_ListLabel, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("ListLabel"));
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add session details to these metrics
        /// </summary>
        /// <param name="newSession">true if this is a completely new session</param>
        /// <param name="newCritical">true if the session has critical messages for the first time</param>
        /// <param name="newError">true if the session has errors for the first time</param>
        /// <param name="newWarning">true if the session has warnings for the first time</param>
        public void Add(bool newSession, bool newCritical, bool newError, bool newWarning)
        {
            // Each flag counts once per session and severity, so a session whose summary is
            // re-added later only adds to the severity counts that became true for the first time.
            if(newSession)
            {
                Sessions++;
            }

            if(newCritical)
            {
                CriticalSessions++;
            }

            if(newError)
            {
                ErrorSessions++;
            }

            if(newWarning)
            {
                WarningSessions++;
            }
        }

        /// <summary>
        /// Removes the values for this timeframe for the given session
        /// </summary>
        /// <param name="hasCritical">Set to true if this session has critical messages</param>
        /// <param name="hasError">Set to true if this session has error messages</param>
        /// <param name="hasWarning">Set to true if this session Has warning messages</param>
        public void Remove(bool hasCritical, bool hasError, bool hasWarning)
        {
            // Sessions is always decremented, with no check for zero, so calling Remove for a
            // session that was never added can drive the counts negative.
            Sessions--;

            if(hasCritical)
            {
                CriticalSessions--;
            }

            if(hasError)
            {
                ErrorSessions--;
            }

            if(hasWarning)
            {
                WarningSessions--;
            }
        }

        /// <summary>
        /// Clear the values to zero
        /// </summary>
        public void Clear()
        {
            // Each assignment goes through its property setter, so a change notification is raised
            // only for counts that were not already zero.
            Sessions = 0;
            CriticalSessions = 0;
            ErrorSessions = 0;
            WarningSessions = 0;
        }

        /// <summary>
        /// A session match predicate for this windows' criteria that filters by severity and this window
        /// </summary>
        public bool SessionMatchPredicate(ISessionSummary item)
        {
            // A filter other than Critical, Error or Warning falls through to the window check
            // alone, so every session in the window matches.
            switch(SeverityFilter)
            {
                case LogMessageSeverity.Critical:
                {
                    if(item.CriticalCount == 0)
                    {
                        return false;
                    }

                    break;
                }
                case LogMessageSeverity.Error:
                {
                    if(item.ErrorCount == 0)
                    {
                        return false;
                    }

                    break;
                }
                case LogMessageSeverity.Warning:
                {
                    if(item.WarningCount == 0)
                    {
                        return false;
                    }

                    break;
                }
                default:
                {
                    //we don't care
                    break;
                }
            }

            return WindowMatchPredicate(item);
        }

        /// <summary>
        /// A session match predicate for this windows' criteria that just specifies the window
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool WindowMatchPredicate(ISessionSummary item)
        {
            // Windows are inclusive at both ends and a session matches if it overlaps them at all;
            // a session spanning midnight counts in both Yesterday and Today.
            if(item.EndDateTime < WindowStart)
            {
                return false;
            }

            if(item.StartDateTime > WindowEnd)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region INotifyPropertyChanged members

        /// <summary>
        /// Allow interested parties to subscribe to notification of when properties change
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the delegate first keeps a subscriber that unsubscribes between the null
            // check and the call from causing a null reference.
            var handler = PropertyChanged;
            if(handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #endregion

        #region private methods

        /// <summary>
        /// Recalculate the label to use with this timeframe listing in the UI
        /// </summary>
        private void CalculateLabel()
        {
            switch(SeverityFilter)
            {
                case LogMessageSeverity.Critical:
                {
                    // For example a base label of "For Today" with a Critical filter gives "For
                    // Today with Critical Messages".
                    ListLabel = m_BaseListLabel + " with Critical Messages";
                    break;
                }
                case LogMessageSeverity.Error:
                {
                    ListLabel = m_BaseListLabel + " with Error Messages";
                    break;
                }
                case LogMessageSeverity.Warning:
                {
                    ListLabel = m_BaseListLabel + " with Warning Messages";
                    break;
                }
                default:
                {
                    ListLabel = m_BaseListLabel;
                    break;
                }
            }
        }

        #endregion

        #region private fields

        private readonly string m_BaseListLabel;
        private LogMessageSeverity m_SeverityFilter;

        //values to be counted, all zeroed by definition (not null)
        private long m_SessionCount = 0;
        private long m_CriticalSessions = 0;
        private long m_WarningSessions = 0;
        private long m_ErrorSessions = 0;
        private bool m_Visible;
        private string m_ListLabel;

        #endregion
    }
}
