/*
 * Keeps a live count of the sessions in a shared session collection whose Duration falls in a
 * half-open range, from RangeStart inclusive to RangeEnd exclusive. The constructor subscribes to
 * the collection's ListChanged event and builds the initial set with Recalculate. After that, each
 * list change is applied to a dictionary of matching sessions keyed by Id, and Count is reset from
 * the dictionary's size so that bound views receive PropertyChanged. Dispose detaches the handler;
 * until then the collection's event holds a reference to this instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// Provides counts of sessions grouped by duration range.
    /// </summary>
    internal class SessionsByDuration : INotifyPropertyChanged, IDisposable
    {
        private readonly SessionSummaryCollection m_Sessions;
        /// <summary>
        /// Holds the sessions currently in range, keyed by Id. Recalculate replaces the whole
        /// dictionary, and the change handler keeps it in step so that Count equals its size.
        /// </summary>
        private Dictionary<Guid, ISessionSummary> m_MatchingItems;

        private int m_Count;

        public event PropertyChangedEventHandler PropertyChanged;

        internal SessionsByDuration(ISessionSummaryCollection sessions, string caption, string label, TimeSpan rangeStart, TimeSpan rangeEnd)
        {
            // The cast requires the concrete SessionSummaryCollection, so any other
            // ISessionSummaryCollection implementation throws InvalidCastException here.
            // Subscribing happens before Recalculate, so the initial set reflects the list with
            // the handler already attached.
            m_Sessions = (SessionSummaryCollection)sessions;
            m_Sessions.ListChanged += Sessions_ListChanged;

            Caption = caption;
            Label = label;
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;

            Recalculate();
        }

        /// <summary>
        /// Caption to display for this range of durations.
        /// </summary>
        public string Caption
        {
            get;
            private set;
        }

        /// <summary>
        /// Human-sensible label to show this range of durations.
        /// </summary>
        public string Label
        {
            get;
            private set;
        }

        /// <summary>
        /// The exclusive end of the duration range.
        /// </summary>
        public TimeSpan RangeEnd
        {
            get;
            private set;
        }

        /// <summary>
        /// The inclusive start of the duration range.
        /// </summary>
        public TimeSpan RangeStart
        {
            get;
            private set;
        }

        /// <summary>
        /// The number of sessions in this duration.
        /// </summary>
        public int Count
        {
            get { return m_Count; }
            set
            {
                // PropertyChanged is raised only when SetValue reports that the stored value
                // changed, so assigning the same count again raises nothing.
                if (Field<int>.SetValue(ref m_Count, value, null))
                    OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            }
        }
        /// <summary>
        /// Determines if the specified session matches the filter for this instance.
        /// </summary>
        public bool Match(ISessionSummary session)
        {
            // The range is half-open. With RangeStart at 5 minutes and RangeEnd at 10 minutes, a
            // 5-minute session matches and a 10-minute one falls outside, so adjacent ranges that
            // share a boundary do not count a session twice.
            if(session.Duration < RangeStart)
                return false;

            if(session.Duration >= RangeEnd)
                return false;

            return true;
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler eventDelegate = PropertyChanged;
            if (eventDelegate != null)
                eventDelegate(this, e);
        }

        private void Sessions_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // NewIndex locates the added item in the list so it can be read back and
                    // tested.
                    ISessionSummary sessionAdded = m_Sessions[e.NewIndex];

                    if (Match(sessionAdded))
                    {
                        m_MatchingItems.Add(sessionAdded.Id, sessionAdded);
                        Count = m_MatchingItems.Count;
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    // A deleted item is no longer in the list, so its Id can only come from the
                    // event args. Plain ListChangedEventArgs without the item are ignored and
                    // leave the count unchanged.
                    ListChangedEventArgsItemDeleted<ISessionSummary> deleteArgs = e as ListChangedEventArgsItemDeleted<ISessionSummary>;
                    if (deleteArgs != null)
                    {
                        if (m_MatchingItems.Remove(deleteArgs.Item.Id))
                            Count = m_MatchingItems.Count; //a matching session was deleted, so the count drops.
                    }
                    break;
                case ListChangedType.Reset:
                    // A reset may replace the whole list, so the matching set is rebuilt from
                    // scratch.
                    Recalculate();
                    break;
                case ListChangedType.ItemChanged:
                    // A changed session can move into or out of range when its Duration changes. A
                    // session that still matches, or still does not, leaves the count as it is.
                    ISessionSummary sessionChanged = m_Sessions[e.NewIndex];

                    if(Match(sessionChanged))
                    {
                        if (m_MatchingItems.ContainsKey(sessionChanged.Id) == false)
                        {
                            //it changed and now matches, add it.
                            m_MatchingItems.Add(sessionChanged.Id, sessionChanged);
                            Count = m_MatchingItems.Count;
                        }
                    }
                    else
                    {
                        if (m_MatchingItems.Remove(sessionChanged.Id))
                            Count = m_MatchingItems.Count; //it changed and no longer matches, remove it.
                    }
                    break;
            }
        }

        private void Recalculate()
        {
            // Applies the same half-open test as Match to every session and keys the result by Id.
            m_MatchingItems = m_Sessions.Where(s => s.Duration >= RangeStart && s.Duration < RangeEnd).ToDictionary(i => i.Id);
            Count = m_MatchingItems.Count;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (m_Sessions != null)
                m_Sessions.ListChanged -= Sessions_ListChanged;
        }

        #endregion
    }
}
