using System;

namespace Garvatec
{
    /// <summary>
    /// Reports the progress of one piece of work to the stack it belongs to. Disposing it (or setting
    /// <see cref="Complete"/>) ends the piece of work.
    /// </summary>
    public class ProgressMonitor : IDisposable
    {
        private readonly ProgressMonitorStack m_Stack;
        private bool m_Complete;

        internal ProgressMonitor(ProgressMonitorStack stack, object owner, string statusMessage, int maximumSteps)
        {
            m_Stack = stack;
            Owner = owner;
            StatusMessage = statusMessage;
            MaximumSteps = maximumSteps;
        }

        /// <summary>
        /// The object doing the work (may be null).
        /// </summary>
        public object Owner { get; private set; }

        /// <summary>
        /// The latest status.
        /// </summary>
        public string StatusMessage { get; private set; }

        /// <summary>
        /// The number of steps done.
        /// </summary>
        public int CompletedSteps { get; private set; }

        /// <summary>
        /// The number of steps in all; 0 when unknown.
        /// </summary>
        public int MaximumSteps { get; private set; }

        /// <summary>
        /// Whether the work is over; setting it true ends the piece of work.
        /// </summary>
        public bool Complete
        {
            get { return m_Complete; }
            set
            {
                if (value && !m_Complete)
                {
                    m_Complete = true;
                    m_Stack.MonitorCompleted(this);
                }
            }
        }

        /// <summary>
        /// Reports a new status, keeping the step counts.
        /// </summary>
        public void Update(string statusMessage)
        {
            Update(statusMessage, CompletedSteps, MaximumSteps);
        }

        /// <summary>
        /// Reports a new status and the number of steps done.
        /// </summary>
        public void Update(string statusMessage, int completedSteps)
        {
            Update(statusMessage, completedSteps, MaximumSteps);
        }

        /// <summary>
        /// Reports a new status, the number of steps done and the number in all.
        /// </summary>
        public void Update(string statusMessage, int completedSteps, int maximumSteps)
        {
            StatusMessage = statusMessage;
            CompletedSteps = completedSteps;
            MaximumSteps = maximumSteps;
            m_Stack.MonitorUpdated(this);
        }

        /// <summary>
        /// Ends the piece of work.
        /// </summary>
        public void Dispose()
        {
            Complete = true;
        }
    }
}
