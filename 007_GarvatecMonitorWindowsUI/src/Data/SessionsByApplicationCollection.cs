using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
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
    internal class SessionsByApplicationCollection : BindingList<SessionsByApplication>, IBindingListListener<ISessionSummary>, IDisposable
    {
        private readonly SessionSummaryCollection m_Sessions;

        /// <summary>
        /// Keys compare case-insensitively, so "App" and "app" under the same product share one
        /// group, and the first-seen casing becomes the caption.
        /// </summary>
        private readonly Dictionary<string, SessionsByApplication> m_Applications=new Dictionary<string, SessionsByApplication>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Raised prior to when the data for this collection changes (not raised if you call Reset directly, however).
        /// </summary>
        public event EventHandler BeginUpdate;

        /// <summary>
        /// Raised after the data for this collection changes (not raised for Reset directly, however).
        /// </summary>
        public event EventHandler EndUpdate;

        public SessionsByApplicationCollection(SessionSummaryCollection sessions)
        {
            m_Sessions = sessions;

            m_Sessions.Register(this);
        }

        #region IBindingListListener<ISessionSummary> Members

        void IBindingListListener<ISessionSummary>.BeginUpdate()
        {
            OnBeginUpdate();
        }

        void IBindingListListener<ISessionSummary>.EndUpdate()
        {
            OnEndUpdate();
        }

        /// <summary>
        /// Clears both the bound list and the lookup together; leaving either populated would make
        /// Add reuse a group that is no longer shown.
        /// </summary>
        void IBindingListListener<ISessionSummary>.Reset()
        {
            Clear();
            m_Applications.Clear();
        }

        void IBindingListListener<ISessionSummary>.Add(ISessionSummary item)
        {
            string key=GetKey(item);

            SessionsByApplication application;
            if (m_Applications.TryGetValue(key, out application) == false)
            {
                application = new SessionsByApplication(key, item.Product, item.Application);
                m_Applications.Add(key, application);
                // Adding to the BindingList raises ListChanged, so a bound view sees the new group
                // before its Sessions count is incremented from zero.
                Add(application);
            }

            // A session counts once per severity, however many events of that severity it holds: 3
            // errors add 1 to ErrorSessions.
            application.Sessions++;

            if (item.CriticalCount > 0)
                application.CriticalSessions++;

            if (item.ErrorCount > 0)
                application.ErrorSessions++;

            if (item.WarningCount > 0)
                application.WarningSessions++;
        }

        void IBindingListListener<ISessionSummary>.Remove(ISessionSummary item)
        {
            string key = GetKey(item);

            SessionsByApplication application;
            if (m_Applications.TryGetValue(key, out application))
            {
                // The last session removes the whole group instead of going down to zero, so no
                // group is ever shown with a count of 0.
                if (application.Sessions == 1)
                {
                    m_Applications.Remove(key);
                    Remove(application);
                }
                else
                {
                    application.Sessions--;

                    // The decrements must test the same conditions as Add, or the severity tallies
                    // drift from the session count.
                    if (item.CriticalCount > 0)
                        application.CriticalSessions--;

                    if (item.ErrorCount > 0)
                        application.ErrorSessions--;

                    if (item.WarningCount > 0)
                        application.WarningSessions--;
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            m_Sessions.UnRegister(this);
        }

        #endregion

        private string GetKey(ISessionSummary item)
        {
            // A NUL separator keeps pairs distinct that plain concatenation would merge, e.g.
            // "AB"+"C" versus "A"+"BC".
            return item.Product + '\0' + item.Application;
        }

        /// <summary>
        /// Raises BeginUpdate.
        /// </summary>
        protected virtual void OnBeginUpdate()
        {
            EventHandler handler = BeginUpdate;

            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Raises EndUpdate.
        /// </summary>
        protected virtual void OnEndUpdate()
        {
            EventHandler handler = EndUpdate;

            if (handler != null)
                handler(this, new EventArgs());
        }
    }
}
