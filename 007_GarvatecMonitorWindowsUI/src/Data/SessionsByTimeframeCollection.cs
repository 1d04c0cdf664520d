using System;
using System.Collections.Generic;
using System.ComponentModel;

using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// A collection of session counts by timeframe for UI usage
    /// </summary>
    public class SessionsByTimeframeCollection : BindingList<SessionsByTimeframe>, IBindingListListener<ISessionSummary>, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionsByTimeframeCollection"/> class.
        /// </summary>
        /// <param name="sessions"></param>
        public SessionsByTimeframeCollection(SessionSummaryCollection sessions)
        {
            m_Sessions = sessions;

            UpdateWindows();
        }

        #endregion

        #region Public methods and properties

        /// <summary>
        /// Call whenever we can determine that time has passed and the windows need to be updated.
        /// Cheap if time hasn't actually passed
        /// </summary>
        public void UpdateWindows()
        {
            // m_Today starts as the default DateTime, so the first call always builds the windows;
            // later calls rebuild them only once the local date has changed.
            if(m_Today == DateTime.Today)
            {
                return;
            }

            m_Today = DateTime.Today;

            // List change events are suppressed while the windows are rebuilt, so bound controls
            // see one consistent list rather than each intermediate Add.
            RaiseListChangedEvents = false;

            // The collection is unregistered while it is rebuilt so the session source cannot call
            // Add or Remove against a half-built set of windows.
            m_Sessions.UnRegister(this);
            try
            {
                // Clearing the items drops every count; re-registering below is relied on to feed
                // the sessions in again and fill the new windows.
                ClearItems();

                // Open-ended windows end two days after today, so sessions stamped slightly into
                // the future still fall inside them.
                Add(new SessionsByTimeframe(DateTime.Today,
                                            DateTime.Today.AddDays(2),
                                            "Today",
                                            "For Today"));

                Add(new SessionsByTimeframe(DateTime.Today.AddDays(-1),
                                            DateTime.Today,
                                            "Yesterday",
                                            "For Yesterday"));

                // DayOfWeek counts Sunday as 0, so weeks begin on Sunday; on a Wednesday this
                // steps back 3 days.
                DateTime thisWeekBegin = DateTime.Today.AddDays((-1)*(int)DateTime.Today.DayOfWeek);
                DateTime lastWeekBegin = thisWeekBegin.AddDays(-7);

                Add(new SessionsByTimeframe(thisWeekBegin,
                                            DateTime.Today.AddDays(2),
                                            "This Week",
                                            "For This Week"));

                Add(new SessionsByTimeframe(lastWeekBegin,
                                            thisWeekBegin,
                                            "Last Week",
                                            "For Last Week"));

                // The month start uses DateTime.Now while the other windows use DateTime.Today;
                // both come from the local clock.
                DateTime thisMonthBegin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                DateTime lastMonthBegin = thisMonthBegin.AddMonths(-1);
                // Seven days including today begin six days back; on the 10th the last 7 days
                // start on the 4th and the previous 7 on the 28th of the month before.
                DateTime seven = DateTime.Today.AddDays(-6);
                DateTime sevenBegin = seven.AddDays(-7);

                Add(new SessionsByTimeframe(seven,
                                            DateTime.Today.AddDays(2),
                                            "Last 7 Days",
                                            "For the Last 7 Days"));

                Add(new SessionsByTimeframe(sevenBegin,
                                            seven,
                                            "Previous 7 Days",
                                            "For the Previous 7 Days"));

                Add(new SessionsByTimeframe(thisMonthBegin,
                                            DateTime.Today.AddDays(2),
                                            "This Month",
                                            "For This Month"));

                Add(new SessionsByTimeframe(lastMonthBegin,
                                            thisMonthBegin,
                                            "Last Month",
                                            "For Last Month"));

                Add(new SessionsByTimeframe(DateTimeOffset.MinValue,
                                            lastMonthBegin,
                                            "Older",
                                            "Before Last Month"));

                Add(new SessionsByTimeframe(DateTimeOffset.MinValue,
                                            DateTime.Today.AddDays(2),
                                            "All",
                                            "For All Time"));

                // Registration is inside the try so a failure while building windows leaves the
                // collection unregistered, while the finally still restores change events.
                m_Sessions.Register(this);
            }
            finally
            {
                RaiseListChangedEvents = true;
            }
        }

        #endregion

        #region IBindingListListener<ISessionSummary> Members

        void IBindingListListener<ISessionSummary>.BeginUpdate()
        {
            // Change events stay off until the matching EndUpdate, so the source's bulk changes
            // reach bound controls as a single reset.
            RaiseListChangedEvents = false;
            OnBeginUpdate();
        }

        void IBindingListListener<ISessionSummary>.EndUpdate()
        {
            OnEndUpdate();
            RaiseListChangedEvents = true;
            // Because individual change events were suppressed during the update, a full reset is
            // raised so bindings pick up every changed count.
            ResetBindings();
        }

        void IBindingListListener<ISessionSummary>.Reset()
        {
            // Forgetting each session's known severities means re-added sessions are counted again
            // as new, matching the zeroed timeframe counts.
            m_SessionMessageMetrics.Clear();

            foreach(var timeframe in this)
            {
                timeframe.Clear();
            }
        }

        void IBindingListListener<ISessionSummary>.Add(ISessionSummary item)
        {
            //let's see if this session has critical, errors, or warnings and if it's new
            bool newCritical = false;
            bool newError = false;
            bool newWarning = false;
            bool newSession = false;

            SessionMessageMetric metric;
            // A session already seen is not counted again; only the severities it gains since the
            // last call are added.
            if(!m_SessionMessageMetrics.TryGetValue(item.Id, out metric))
            {
                newSession = true;
                metric = new SessionMessageMetric(item.Id);
                m_SessionMessageMetrics.Add(metric.Id, metric);
            }

            metric.Update(item, out newCritical, out newError, out newWarning);

            //apply the metric to each matching timeframe
            foreach(var timeframe in this)
            {
                // The count goes to every window the session overlaps, so one session adds to
                // several timeframes such as Today, This Week and All.
                if(timeframe.WindowMatchPredicate(item))
                {
                    timeframe.Add(newSession, newCritical, newError, newWarning);
                }
            }
        }

        void IBindingListListener<ISessionSummary>.Remove(ISessionSummary item)
        {
            //if we know anything about this session...
            SessionMessageMetric metric;
            // Remove uses the last recorded severities and then drops the metric from the dictionary,
            // so a later Add of the same id is counted as a new session.
            if(m_SessionMessageMetrics.TryGetValue(item.Id, out metric))
            {
                //apply it's messages to each matching timeframe
                foreach(var timeframe in this)
                {
                    if(timeframe.WindowMatchPredicate(item))
                    {
                        timeframe.Remove(metric.HasCritical, metric.HasErrors, metric.HasWarnings);
                    }
                }

                m_SessionMessageMetrics.Remove(item.Id);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose of our members that require it and make sure we're unregistered from the sources
        /// </summary>
        public void Dispose()
        {
            //make absolutely sure we're disposed and unregister ourselves by conventional means as well.
            m_Sessions.UnRegister(this);
        }

        #endregion

        #region Public events

        /// <summary>
        /// Indicates an operation that will change the collection in a significant way is beginning, observers
        /// should not respond to intermediate changes.
        /// </summary>
        public event EventHandler BeginUpdate;

        /// <summary>
        /// Fires the <see cref="BeginUpdate" /> event.
        /// </summary>
        protected virtual void OnBeginUpdate()
        {
            var handler = BeginUpdate;
            if(handler != null)
            {
                // The event is raised on the collection, not on the source list, so observers
                // subscribe here without knowing about the session pool.
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Indicates an operation that changed the collection in a significant way has completed.
        /// </summary>
        public event EventHandler EndUpdate;

        /// <summary>
        /// Fires the <see cref="EndUpdate" /> event.
        /// </summary>
        protected virtual void OnEndUpdate()
        {
            var handler = EndUpdate;
            if(handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #endregion

        #region Private classes

        /// <summary>
        /// Summarizes which severities of messages a session has
        /// </summary>
        private class SessionMessageMetric
        {
            public SessionMessageMetric(Guid id)
            {
                Id = id;
            }

            public Guid Id { get; private set; }

            public bool HasCritical { get; set; }
            public bool HasErrors { get; set; }
            public bool HasWarnings { get; set; }

            public void Update(ISessionSummary session, out bool newCritical, out bool newError, out bool newWarning)
            {
                newCritical = false;
                newError = false;
                newWarning = false;

                // Each severity flag only moves from false to true, so a session is counted under
                // a severity at most once even if its counts later drop.
                if(HasCritical == false && session.CriticalCount > 0)
                {
                    HasCritical = true;
                    newCritical = true;
                }

                if(HasErrors == false && session.ErrorCount > 0)
                {
                    HasErrors = true;
                    newError = true;
                }

                if(HasWarnings == false && session.WarningCount > 0)
                {
                    HasWarnings = true;
                    newWarning = true;
                }
            }
        }
        #endregion

        #region private members

        //our metrics
        private readonly Dictionary<Guid, SessionMessageMetric> m_SessionMessageMetrics = new Dictionary<Guid, SessionMessageMetric>();

        //our session pool
        private readonly SessionSummaryCollection m_Sessions;

        //set to the current day so we can determine when we need to update the windows
        private DateTime m_Today;

        #endregion
    }
}
