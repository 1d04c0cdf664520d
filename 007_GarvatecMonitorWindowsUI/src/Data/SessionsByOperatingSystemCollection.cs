using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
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
    internal class SessionsByOperatingSystemCollection : BindingList<SessionsByOperatingSystem>, IBindingListListener<ISessionSummary>, IDisposable
    {
        private readonly SessionSummaryCollection m_Sessions;
        /// <summary>
        /// This decides whether groups are per family or per family-and-edition, and it is fixed
        /// for the collection's lifetime.
        /// </summary>
        private readonly bool m_IncludeEdition;

        private readonly Dictionary<string, SessionsByOperatingSystem> m_OperatingSystems=new Dictionary<string, SessionsByOperatingSystem>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Raised prior to when the data for this collection changes (not raised if you call Reset directly, however).
        /// </summary>
        public event EventHandler BeginUpdate;

        /// <summary>
        /// Raised after the data for this collection changes (not raised for Reset directly, however).
        /// </summary>
        public event EventHandler EndUpdate;

        public SessionsByOperatingSystemCollection(SessionSummaryCollection sessions, bool includeEdition)
        {
            m_IncludeEdition = includeEdition;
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

        void IBindingListListener<ISessionSummary>.Reset()
        {
            Clear();
            m_OperatingSystems.Clear();
        }

        void IBindingListListener<ISessionSummary>.Add(ISessionSummary item)
        {
            string key = GetKey(item);

            SessionsByOperatingSystem operatingSystem;
            if (m_OperatingSystems.TryGetValue(key, out operatingSystem) == false)
            {
                // Passing null as the edition when editions are excluded keeps each group's Match
                // to family-only, consistent with the family-only key.
                operatingSystem = new SessionsByOperatingSystem(key, item.OSFamilyName, m_IncludeEdition ? item.OSEditionName : null);
                m_OperatingSystems.Add(key, operatingSystem);
                Add(operatingSystem);
            }

            operatingSystem.Sessions++;
        }

        void IBindingListListener<ISessionSummary>.Remove(ISessionSummary item)
        {
            string key = GetKey(item);

            SessionsByOperatingSystem operatingSystem;
            if (m_OperatingSystems.TryGetValue(key, out operatingSystem))
            {
                // A group's count never stays at zero; removing the last session drops the group
                // from the list.
                if (operatingSystem.Sessions == 1)
                {
                    m_OperatingSystems.Remove(key);
                    Remove(operatingSystem);
                }
                else
                {
                    operatingSystem.Sessions--;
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
            if (m_IncludeEdition == false)
                return item.OSFamilyName;

            // NUL separates family from edition so different splits of the same text cannot
            // collide.
            return item.OSFamilyName + '\0' + item.OSEditionName;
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
