using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Used to synchronize time selection across multiple views.
    /// </summary>
    public class SyncViewManager
    {
        /// <summary>
        /// Views are notified in attach order. A view attached twice is notified twice, and each
        /// DetachView removes only one occurrence.
        /// </summary>
        private List<ISyncView> m_views = new List<ISyncView>();

        /// <summary>
        /// Controls whether any time commits will be actually processed.
        /// </summary>
        private bool m_Processing;

        /// <summary>
        /// Attach to a view.
        /// </summary>
        /// <param name="view"></param>
        public void AttachView(ISyncView view)
        {
            if (view != null)
            {
                m_views.Add(view);
            }
        }

        /// <summary>
        /// Call when view is being closed
        /// </summary>
        public void DetachView(ISyncView view)
        {
            if (view != null)
            {
                try
                {
                    // Remove returns false for a view that was never attached, so nothing happens
                    // in that case.
                    m_views.Remove(view);
                }
                catch
                {
                    Trace.TraceError("Cannot detach view {0}", view.Name);
                }
            }
        }

        /// <summary>
        /// Called when a view has time selected.
        /// </summary>
        /// <param name="sender">The view that triggered the change.</param>
        /// <param name="selectedTime">The time that was selected.</param>
        public void TimeSelected(ISyncView sender, DateTimeOffset selectedTime)
        {
            // A view that applies a selection may report it back to this manager; this guard drops
            // those re-entrant calls instead of looping.
            if (m_Processing)
            {
                return;
            }

            try
            {
                m_Processing = true;
                Trace.TraceInformation("Time Selection Changed\r\nReceived Time Change event from {0} to select time {1}", sender.Name, selectedTime);
                foreach (ISyncView view in m_views)
                {
                    try
                    {
                        // The view that raised the change is skipped because it already shows the
                        // selection.
                        if (ReferenceEquals(view, sender) == false)
                        {
                            view.TimeSelected(selectedTime);
                        }
                    }
                    catch (Exception ex)
                    {
                        // One failing view is logged and the rest are still updated.
                        Trace.TraceError("Cannot select time for view {0}: {1}", view.Name, ex);
                    }
                }
            }
            finally
            {
                // Resetting in finally keeps a failure from blocking all later selections.
                m_Processing = false;
            }
        }

        /// <summary>
        /// Called when a view has time range selected.
        /// </summary>
        /// <param name="sender">The view that triggered the change.</param>
        /// <param name="selectedStartTime">The start of the time range selected.</param>
        /// <param name="selectedEndTime">The end of the time range selected.</param>
        public void TimeRangeSelected(ISyncView sender, DateTimeOffset selectedStartTime, DateTimeOffset selectedEndTime)
        {
            // The same re-entry guard as TimeSelected. Both methods share the flag, so a range
            // change started from a time change is also dropped.
            if (m_Processing)
            {
                return;
            }

            try
            {
                m_Processing = true;
                foreach (ISyncView view in m_views)
                {
                    try
                    {
                        if (ReferenceEquals(view, sender) == false)
                        {
                            view.TimeRangeSelected(selectedStartTime, selectedEndTime);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("Cannot select time range for view {0}: {1}", view.Name, ex);
                    }
                }
            }
            finally
            {
                m_Processing = false;
            }
        }
    }
}
