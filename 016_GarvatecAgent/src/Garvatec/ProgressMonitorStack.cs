using System;
using System.Collections.Generic;

namespace Garvatec
{
    /// <summary>
    /// The progress monitors of one task, nested as the work nests: each piece of work opens a monitor with
    /// <see cref="NewMonitor(object, string, int)"/> and disposes it when done. Every update is passed on through
    /// <see cref="Updated"/>; when the outermost monitor ends, <see cref="Completed"/> is raised.
    /// </summary>
    public class ProgressMonitorStack : IDisposable
    {
        private readonly object m_Lock = new object();
        private readonly List<ProgressMonitor> m_Monitors = new List<ProgressMonitor>();

        /// <summary>
        /// Creates an empty stack for a task.
        /// </summary>
        public ProgressMonitorStack(string title)
        {
            Title = title;
        }

        /// <summary>
        /// Raised when a monitor reports progress.
        /// </summary>
        public event EventHandler<ProgressMonitorStackEventArgs> Updated;

        /// <summary>
        /// Raised when the outermost monitor ends.
        /// </summary>
        public event EventHandler<ProgressMonitorStackEventArgs> Completed;

        /// <summary>
        /// Raised when the task is cancelled.
        /// </summary>
        public event EventHandler<ProgressMonitorStackEventArgs> Canceled;

        /// <summary>
        /// The title of the task.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// The status of the innermost open monitor, or the title when none is open.
        /// </summary>
        public string StatusMessage
        {
            get
            {
                lock (m_Lock)
                {
                    return (m_Monitors.Count == 0) ? Title : m_Monitors[m_Monitors.Count - 1].StatusMessage;
                }
            }
        }

        /// <summary>
        /// Whether the task has been asked to stop; long work checks it between steps.
        /// </summary>
        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Opens a monitor for a piece of work whose number of steps is unknown.
        /// </summary>
        public ProgressMonitor NewMonitor(object owner, string statusMessage)
        {
            return NewMonitor(owner, statusMessage, 0);
        }

        /// <summary>
        /// Opens a monitor for a piece of work of a number of steps (0 when unknown).
        /// </summary>
        public ProgressMonitor NewMonitor(object owner, string statusMessage, int maximumSteps)
        {
            var monitor = new ProgressMonitor(this, owner, statusMessage, maximumSteps);
            lock (m_Lock)
            {
                m_Monitors.Add(monitor);
            }
            MonitorUpdated(monitor);
            return monitor;
        }

        /// <summary>
        /// Asks the task to stop and raises <see cref="Canceled"/>.
        /// </summary>
        public void Cancel()
        {
            if (IsCanceled)
            {
                return;
            }
            IsCanceled = true;
            Raise(Canceled, new ProgressMonitorStackEventArgs(StatusMessage, 0, 0));
        }

        /// <summary>
        /// Ends every open monitor.
        /// </summary>
        public void Dispose()
        {
            ProgressMonitor[] open;
            lock (m_Lock)
            {
                open = m_Monitors.ToArray();
            }
            for (int index = open.Length - 1; index >= 0; index--)
            {
                open[index].Complete = true;
            }
        }

        internal void MonitorUpdated(ProgressMonitor monitor)
        {
            Raise(Updated, new ProgressMonitorStackEventArgs(monitor.StatusMessage, monitor.CompletedSteps, monitor.MaximumSteps));
        }

        internal void MonitorCompleted(ProgressMonitor monitor)
        {
            bool outermost;
            lock (m_Lock)
            {
                int index = m_Monitors.IndexOf(monitor);
                if (index < 0)
                {
                    return;
                }
                outermost = (index == 0);
                m_Monitors.RemoveAt(index);
            }

            if (outermost)
            {
                Raise(Completed, new ProgressMonitorStackEventArgs(monitor.StatusMessage, monitor.MaximumSteps, monitor.MaximumSteps));
            }
            else
            {
                Raise(Updated, new ProgressMonitorStackEventArgs(StatusMessage, monitor.MaximumSteps, monitor.MaximumSteps));
            }
        }

        private void Raise(EventHandler<ProgressMonitorStackEventArgs> handler, ProgressMonitorStackEventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
